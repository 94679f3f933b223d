/*
 * Backs the About dialog. It exposes the localized strings through T, commands that close the
 * dialog, open the homepage and start an email, a formatted version string, a lazily built list of
 * translators per language, and two link managers for about texts. Closing only raises the
 * OnViewModelClose callback that the view attaches.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using System;
using System.Collections.Generic;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.AboutBox
{
    public class AboutBoxViewModel : BaseViewModel, Interfaces.IViewModelCloseEvent
    {
        /// <summary>
        /// Set by the view. Close invokes it and does nothing when it is null.
        /// </summary>
        public Action OnViewModelClose { get; set; }

        public Strings T { get { return Strings.Instance; } }

        #region Lifetime

        private void Close()
        {
            if (OnViewModelClose != null)
            {
                OnViewModelClose();
            }
        }


        #endregion

        RelayCommand _CommandOk;

        public RelayCommand CommandOk
        {
            get
            {
                return _CommandOk ?? (_CommandOk = new RelayCommand(ExecuteCommandOk));
            }
        }

        private void ExecuteCommandOk()
        {
            Close();
        }

        RelayCommand _CommandLaunchHomepage;

        public RelayCommand CommandLaunchHomepage
        {
            get
            {
                return _CommandLaunchHomepage ?? (_CommandLaunchHomepage = new RelayCommand(ExecuteCommandLaunchHomepage));
            }
        }

        private void ExecuteCommandLaunchHomepage()
        {
            // Resolves the URI launcher from the container on each call and opens the localized
            // homepage address.
            com.minera.Mvvm.Utilities.IoC.Resolve<Mvvm.Services.Process.IUriLauncherService>().LaunchUri(T.About_Homepage_Url);
        }

        RelayCommand _CommandLaunchEmail;

        public RelayCommand CommandLaunchEmail
        {
            get
            {
                return _CommandLaunchEmail ?? (_CommandLaunchEmail = new RelayCommand(ExecuteCommandLaunchEmail));
            }
        }

        private void ExecuteCommandLaunchEmail()
        {
            // Uses the same launcher, but asks it to start an email to the localized support
            // address.
            com.minera.Mvvm.Utilities.IoC.Resolve<Mvvm.Services.Process.IUriLauncherService>().LaunchEmail(T.About_Support_Email);
        }

        /// <summary>
        /// Fills the localized About_VersionInfo format with the version. In design mode a fixed
        /// sample version avoids resolving the container.
        /// </summary>
        public string VersionString
        {
            get
            {
                string text = T.About_VersionInfo;
                string version = null;

                if (IsInDesignMode)
                {
                    version = "12.34.56.78";
                }
                else
                {
                    version = com.minera.Mvvm.Utilities.IoC.Resolve<Mvvm.Services.Version.ApplicationVersion>().ToString();
                }

                return string.Format(text, version);
            }
        }

        #region Translators


        public class TranslatorInfo
        {
            private string _LanguageCode;

            public string LanguageCode
            {
                get { return _LanguageCode; }
                set { _LanguageCode = value; }
            }

            private string _Translator;

            public string Translator
            {
                get { return _Translator; }
                set { _Translator = value; }
            }

            public TranslatorInfo(string languageCode, string translator)
            {

                LanguageCode = languageCode;
                Translator = translator;
            }
        }

        List<TranslatorInfo> _Translators;

        public List<TranslatorInfo> Translators
        {
            get
            {
                // Built once on first read from every entry in Strings.LangagueSets, with one
                // TranslatorInfo per language set.
                if (_Translators == null)
                {
                    _Translators = new List<TranslatorInfo>();
                    foreach (Strings.LangagueSet set in Strings.LangagueSets)
                    {
                        // Maps the set's language code to a display language name through
                        // LanguageCodeData.
                        string language = Vokabel.Library.Models.Speech.LanguageCodeData.FindLanguageCodeData(set.LanguageCode).Language;
                        // Reads entry 301 of that set's string table as the translator text.
                        string translator = set.Strings[301];

                        _Translators.Add(new TranslatorInfo(language, translator));
                    }
                }

                return _Translators; }

            private set { Set(ref _Translators, value); }
        }


        #endregion
        
        private TextLinkManager _FluentLink;

        public TextLinkManager FluentLink
        {
            // Created on first read and reused; each link manager is tied to one string key.
            get { return _FluentLink ?? (_FluentLink = new TextLinkManager(Strings.Key.About_Fluent_Link)); }
        }

        private TextLinkManager _TranslatingInfo;

        public TextLinkManager TranslatingInfo
        {
            get { return _TranslatingInfo ?? (_TranslatingInfo = new TextLinkManager(Strings.Key.About_Translating_Info)); }
        }

    }
}
