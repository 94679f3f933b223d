/*
 * Keeps a fixed list of web services for looking up a word, either search engines or translators,
 * and stores the user's pick in the roaming settings. The constructor chooses the settings key
 * from the service type, reads the saved id and marks the matching entry as selected, falling back
 * to the first entry. Each service holds a reference back to its manager, so its select command
 * calls SelectService, which saves the new id and refreshes every IsSelected flag. LaunchUrl
 * builds the address for a text and hands it to the URI launcher service.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Utilities.Uri;
using System;
using System.Collections.ObjectModel;

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public class OnlineLookUpServiceManager : BaseViewModel
    {
        #region Fields

            /// <summary>
            /// Roaming-settings key for the saved choice. It also decides which list Services
            /// builds, so it must be set before Services is first read.
            /// </summary>
            private String KeySelectedLookUpService;

            /// <summary>
            /// Index into Services of the selected entry; SelectedService reads through it.
            /// </summary>
            private int SelectedServicePos = 0;

        #endregion

        #region Constructors

            public OnlineLookUpServiceManager(ServiceType type)
            {
                switch (type)
                {
                    case ServiceType.Search:
                        KeySelectedLookUpService = KeySelectedLookUpServiceSearch;
                        break;

                    case ServiceType.Translate:
                        KeySelectedLookUpService = KeySelectedLookUpServiceTranslate;
                        break;
                }

                // Reads the saved service id, or null when nothing has been stored yet.
                string id = com.minera.Mvvm.Utilities.IoC.Resolve<ISettingsTypeResolver>().RoamingSettings.ValueAsString(KeySelectedLookUpService, null);

                // With no saved id, or an id not in the list, the first service stays selected;
                // for the search list that is Google.
                SelectedServicePos = 0;
                for (int i = 0; i < this.Services.Count; i++)
                {
                    if (Services[i].Id == id)
                    {
                        SelectedServicePos = i;
                        break;
                    }
                }

                UpdateSelection();
            }

            /// <summary>
            /// Sets IsSelected on exactly the entry at SelectedServicePos and clears it on all
            /// others, so bound views show one selection.
            /// </summary>
            protected void UpdateSelection()
            {
                for (int i = 0; i < this.Services.Count; i++)
                {
                    Services[i].IsSelected = (i == SelectedServicePos);
                }
            }

            /// <summary>
            /// Matches by reference, not by id. A service that is not in this manager's list
            /// changes nothing and is not saved.
            /// </summary>
            protected void SelectService(OnlineLookUpService service)
            {
                for (int i = 0; i < this.Services.Count; i++)
                {
                    if (Services[i] == service)
                    {
                        SelectedServicePos = i;
                        com.minera.Mvvm.Utilities.IoC.Resolve<ISettingsTypeResolver>().RoamingSettings[KeySelectedLookUpService] = service.Id;
                        UpdateSelection();
                        break;
                    }
                }
            }

        #endregion

        #region Properties

            public OnlineLookUpService SelectedService
            {
                get { return Services[SelectedServicePos]; }
            }

            ObservableCollection<OnlineLookUpService> _Services;

            public ObservableCollection<OnlineLookUpService> Services
            {
                get
                {
                    if (_Services == null)
                    {
                        _Services = new ObservableCollection<OnlineLookUpService>();

                        // Built once on first read: four search services when the key is the
                        // search key, otherwise three translation services.
                        if (KeySelectedLookUpService == KeySelectedLookUpServiceSearch)
                        {
                            _Services.Add(new OnlineLookUpService("Google", "Google", "https://www.google.com/search", "q", this));
                            _Services.Add(new OnlineLookUpService("Bing", "Bing", "http://www.bing.com/search", "q", this));
                            _Services.Add(new OnlineLookUpService("Wikipedia", "Wikipedia", "http://www.wikipedia.org/wiki/", null, this));
                            _Services.Add(new OnlineLookUpService("Wiktionary", "Wiktionary", "http://www.wiktionary.org/wiki/", null, this));
                        }
                        else
                        {
                            _Services.Add(new OnlineLookUpService("GoogleTranslate", "Google Translate", "https://translate.google.com/", "text", this));
                            _Services.Add(new OnlineLookUpService("BingTranslate", "Bing Translate", "http://www.bing.com/translator/", "text", this));
                            _Services.Add(new OnlineLookUpService("Tyda", "Tyda", "http://tyda.se/search/", null, this));
                        }
                    }

                    return _Services;
                }

                set
                {
                    Set(ref _Services, value);
                }
            }

            #endregion

        public enum ServiceType
        {
            Search,
            Translate
        }

        private const String KeySelectedLookUpServiceSearch = "SelectedLookUpServiceSearch";

        private const String KeySelectedLookUpServiceTranslate = "SelectedLookUpServiceTranslate";

        /// <summary>
        /// One look-up target: an id stored in settings, a display name, a base address, and an
        /// optional query-parameter name that decides how CreateUrl adds the text.
        /// </summary>
        public class OnlineLookUpService : BaseViewModel
        {
            OnlineLookUpServiceManager Manager;

            public String Id { get; private set; }

            public String Name { get; private set; }

            public String BaseUrl { get; private set; }

            public String SearchQueryName { get; private set; }

            public OnlineLookUpService(string id, string name, string baseurl, String searchQueryName, OnlineLookUpServiceManager manager)
            {
                Id = id;
                Name = name;
                BaseUrl = baseurl;
                SearchQueryName = searchQueryName;

                Manager = manager;
            }


            RelayCommand _CommandSelect;

            public RelayCommand CommandSelect
            {
                get
                {
                    return _CommandSelect ?? (_CommandSelect = new RelayCommand(ExecuteCommandSelect));
                }
            }

            private void ExecuteCommandSelect()
            {
                Manager.SelectService(this);
            }


            bool _IsSelected;

            public bool IsSelected
            {
                get { return _IsSelected; }
                set { Set(ref _IsSelected, value); }
            }

            /// <summary>
            /// With a query name, the text becomes that parameter of the builder's address, for
            /// example q for Google. Without one, the text is escaped and appended to the base
            /// address, so Wiktionary with "ice cream" gives the wiki address followed by
            /// ice%20cream.
            /// </summary>
            public String CreateUrl(String text)
            {
                UriQueryBuilder b = new UriQueryBuilder(BaseUrl);

                if (SearchQueryName != null)
                {
                    b.Parameters.Add(SearchQueryName, text);
                }

                String s = b.FormattedUri;

                if (SearchQueryName == null)
                {
                    s += System.Uri.EscapeDataString(text);
                }

                return s;
            }

            public void LaunchUrl(String text)
            {
                // Null, empty or whitespace-only text launches nothing.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    com.minera.Mvvm.Utilities.IoC.Resolve<com.minera.Mvvm.Services.Process.IUriLauncherService>().LaunchUri(CreateUrl(text));
                } 
            }
        }
    }
}
