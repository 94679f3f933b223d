/*
 * Turns one localized string with an angle-bracket tag into three bindable parts: the text before
 * the link, the link text and the text after it. PreText, LinkText and PostText are recomputed on
 * every read, and change notifications for all three are raised when TextId or the active UI
 * language changes. CommandLaunchLink reads the tag between the first brackets and opens the
 * homepage, a mail address, a web URI or the settings view.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Process;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using System;
using System.Text;

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public class TextLinkManager : BaseViewModel
    {
        /// <summary>
        /// Contains three string separated by "<>".
        /// The first is marked as a link and is launched when tapped.
        /// </summary>
        int _TextId;

        public TextLinkManager(int textId)
        {
            _TextId = textId;

            // The handler is attached to the shared Strings instance, so bindings re-read all
            // three parts after a language switch.
            Strings.Instance.OnActiveLanguageChanged += (sender, e) =>
            {
                RaisePropertyChanged(() => PreText);
                RaisePropertyChanged(() => LinkText);
                RaisePropertyChanged(() => PostText);
            };
        }

        public int TextId
        {
            get
            {
                return _TextId;
            }

            set
            {
                // The parts are notified only when the id really changes.
                if (Set(ref _TextId,  value))
                {
                    RaisePropertyChanged(() => PreText);
                    RaisePropertyChanged(() => LinkText);
                    RaisePropertyChanged(() => PostText);
                }
            }
        }

        public string PreText
        {
            get
            {
                return GetCleanedTipsPart(0);
            }
        }

        public string LinkText
        {
            get
            {
                return GetCleanedTipsPart(1);
            }
        }

        public string PostText
        {
            get
            {
                return GetCleanedTipsPart(2);
            }
        }

        /// <summary>
        /// Remove everything at the beginning with "}" and the "}" in itself.
        /// </summary>
        private string GetCleanedTipsPart(int pos)
        {
            // Text before the first '}' is dropped. "tip}Visit" gives "Visit", and a part without
            // '}' is returned whole.
            string s = GetTipsPart(pos);

            string[] ss = s.Split("}".ToCharArray());

            if (ss.Length <= 1)
            {
                return ss[0];
            }

            // With more than one '}', only the piece between the first and second one is kept, so
            // "a}b}c" gives "b".
            return ss[1];
        }

        private string GetTipsPart(int pos)
        {
            string s;

            // The designer gets a fixed sample, because localized strings are not loaded there.
            if (IsInDesignMode)
            {
                s = @"Visit<minera-web>Sample Studio</>now!";
            }
            else
            {
                s = Strings.Instance.GetString(_TextId); 
            }

            // Splits on each '<' and each '>' character. The design sample gives "Visit",
            // "minera-web", "Sample Studio", "/", "now!".
            string[] ss = s.Split("<>".ToCharArray());

            // Even indexes skip the tag pieces. Positions 0, 1 and 2 map to 4, 2 and 4 in the
            // sample ("Visit", "Sample Studio", "now!"), and index 4 there is "now!".
            pos *= 2;

            if (pos < ss.Length)
            {
                return ss[pos];
            }
            else
            {
                // A string with fewer pieces yields empty parts, so a plain text with no tag shows
                // only as PreText.
                return "";
            }
        }

        private RelayCommand _CommandLaunchLink;
        public RelayCommand CommandLaunchLink
        {
            get
            {
                // Created on the first read and then reused, so bindings always see the same
                // command.
                return _CommandLaunchLink = _CommandLaunchLink ?? new RelayCommand(ExecuteCommandLaunchLink);
            }
        }

        private void ExecuteCommandLaunchLink()
        {
            string link = "";

            // Index 1 is the tag inside the first angle brackets, such as "minera-web" in the
            // design sample.
            string[] ss = Strings.Instance.GetString(_TextId).Split("<>".ToCharArray());

            // Without brackets, link stays empty and no branch below matches, so the command does
            // nothing.
            if (ss.Length > 1)
            {
                link = ss[1];
            }

            // The tags are compared exactly and case-sensitively, and the first match launches and
            // returns.
            if(link == "minera-web")
            {
                IoC.Resolve<IUriLauncherService>().LaunchUri(Strings.Instance.About_Homepage_Url);

                return;
            }

            if (link == "minera-email")
            {
                IoC.Resolve<IUriLauncherService>().LaunchUri("mailto:" + Strings.Instance.About_Support_Email);

                return;
            }

            // Any other tag that starts with an http or https scheme is opened as a URI as it
            // stands.
            if (link.StartsWith("http://") || link.StartsWith("https://"))
            {
                IoC.Resolve<IUriLauncherService>().LaunchUri(link);

                return;
            }

            if (link == "settings")
            {
                // The settings view is opened with the MainSettings instance from the IoC
                // container.
                IoC.Resolve<IViewOpener>().OpenView(ViewTypes.SettingsView, IoC.Resolve<MainSettings>() , null);

                return;
            }
        }
    }
}
