using com.minera.Mvvm.Common;
using com.minera.Mvvm.Services.Clipboard;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.Dispatcher;
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Services.Media;
using com.minera.Mvvm.Services.Process;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Services.Text;
using com.minera.Mvvm.Services.Version;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.Converters.Services.Process;
using com.minera.Mvvm.Vokabel.Desktop.Converters.Services.Text;
using com.minera.Mvvm.Vokabel.Desktop.Services.Media;
using com.minera.Mvvm.Vokabel.Desktop.Services.Speech;
using com.minera.Mvvm.Vokabel.Desktop.Services.View;
using com.minera.Mvvm.Vokabel.Desktop.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.Windows.Editor;
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Services.Speech;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using com.minera.Mvvm.Wpf.Services.Clipboard;
using com.minera.Mvvm.Wpf.Services.Dialog;
using com.minera.Mvvm.Wpf.Services.Dispatcher;
using com.minera.Mvvm.Wpf.Services.File;
using com.minera.Mvvm.Wpf.Services.Settings;
using System;
using System.IO;
using System.Windows;
using VokabelLibrary.Utilities;

namespace com.minera.Mvvm.Vokabel.Desktop
{
    /// <summary>
    /// The program's start: sets up the platform, the settings and every service, then opens the
    /// editor.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The roaming settings and the recent files, under the current user's registry key.
        /// </summary>
        private const string RegistryPath = "Software\\Minera\\Vokabel";

        /// <summary>
        /// Order matters: the platform and the settings come first, because the settings classes
        /// and view models read them when they are made.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Platform.CurrentPlatformType = Platform.PlatformType.WindowsDesktop;
            LocalizationHelper.Instance = new LocalizationHelperDesktop();

            #region Services

            SettingsTypeResolver settingsTypeResolver = new SettingsTypeResolver();
            settingsTypeResolver.Init(RegistryPath,
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Vokabel", "settings.txt"));
            IoC.Register<ISettingsTypeResolver>(settingsTypeResolver);

            IoC.Register<IDispatcherService>(new DispatcherService());
            IoC.Register<IDialogManager>(new DialogManagerService());
            IoC.Register<IFileDialogManager>(new FileDialogManagerService());
            IoC.Register<IFileManager>(new FileManagerService());
            IoC.Register<IClipboardManager>(new ClipboardManagerService());
            IoC.Register<ISoundPlayerService>(new SoundPlayerService());
            IoC.Register<ISpeechService>(new SpeechService());
            IoC.Register<IUriLauncherService>(new UriLauncherService());
            IoC.Register<IDateTimeFormatter>(new DateTimeFormatter());
            IoC.Register<IViewOpener>(new ViewOpenerService());
            IoC.Register<SharedObjects>(new SharedObjects());
            IoC.Register<ApplicationVersion>(new ApplicationVersion());

            #endregion

            #region Settings

            // Registered before reading, so a save during the read finds the shared instance.
            MainSettings mainSettings = new MainSettings();
            IoC.Register<MainSettings>(mainSettings);
            mainSettings.ReadSettingsAndSetLanguage();

            SpeechSettings speechSettings = new SpeechSettings();
            speechSettings.ReadSettings();
            IoC.Register<SpeechSettings>(speechSettings);

            // The shared quiz settings store each change at once (the quiz direction chosen on the
            // ribbon); the dialogs work on their own copies.
            QuizSettings quizSettings = new QuizSettings();
            quizSettings.ReadSettings();
            quizSettings.AutoSaveSettings = true;
            IoC.Register<QuizSettings>(quizSettings);

            IoC.Register<QuizSummaryHistoryManager>(new QuizSummaryHistoryManager());

            #endregion

            // A file named on the command line is opened by the editor once it has loaded.
            if (e.Args.Length > 0)
            {
                Properties["ArbitraryArgName"] = e.Args[0];
            }

            SoftwareVersionChecker versionChecker = new SoftwareVersionChecker();
            IoC.Register<SoftwareVersionChecker>(versionChecker);
            versionChecker.Init();

            EditorWindow editor = new EditorWindow();
            MainWindow = editor;
            editor.Show();
        }
    }
}
