/*
 * Opens a modal WPF window chosen by a view-type string, after giving it a data context and an
 * owner. Each known type maps to one window class, and most of them take the caller's data
 * context. The settings view instead always gets a freshly loaded MainSettings with auto-save
 * switched off. After creation, a shared tail sets the owner to the active window and applies any
 * non-null context. It then initializes the view model when a context exists and blocks in
 * ShowDialog.
 */
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Vokabel.Desktop.Windows.Editor.Import;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library;
using System.Linq;

namespace com.minera.Mvvm.Vokabel.Desktop.Services.View
{
    using System.Windows;

    using com.minera.Mvvm.Vokabel.Desktop.Windows.About;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Settings;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Editor.DocumentProperties;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.FlashCard;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Anagram;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Hangman;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.MultipleChoice;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.NormalQuiz;
    using com.minera.Mvvm.Wpf.Utilities;
    using System.Diagnostics;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.QuizResult;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Editor.OpenExample;

    /// <summary>
    /// Keeps no state, so every call creates a new window instance.
    /// </summary>
    class ViewOpenerService : IViewOpener
    {
        /// <summary>
        /// Unpacks OpenViewData and delegates, so both entry points share one code path.
        /// </summary>
        public void OpenView(OpenViewData viewData)
        {
            OpenView(viewData.ViewType, viewData.DataContext, viewData.ObjectId);
        }

        /// <summary>
        /// The view type is compared by string equality, so an unlisted or null type falls through
        /// to the final else and throws.
        /// </summary>
        public void OpenView(string viewtype, object datacontext, object objectid)
        {
            Window w = null;

            if (viewtype == ViewTypes.AboutView)
            {
                w = new AboutWindow();
            }
            else if (viewtype == ViewTypes.SettingsView)
            {
                w = new SettingsWindow();

                // Settings are read from storage and auto-save is turned off before the window
                // sees them; the caller's datacontext is replaced by this object.
                MainSettings settings = new MainSettings();
                settings.ReadSettings();
                settings.AllowAutoSave = false;

                datacontext = settings;
            }
            else if (viewtype == ViewTypes.QuizSettingsView)
            {
                // No context is set here; a non-null caller context is applied after the chain.
                w = new QuizSettingsWindow();
            }
            else if (viewtype == ViewTypes.DocumentProperites)
            {
                w = new DocumentPropertiesWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.ImportView)
            {
                w = new ImportWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.TextImportWizardView)
            {
                w = new TextImportWizardWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.SpeechSettings)
            {
                w = new SpeechSettingsWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.OpenExampleView)
            {
                w = new OpenExampleWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.Quiz_Normal)
            {
                w = new NormalQuizWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.Quiz_Flashcard)
            {
                w = new FlashCardWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.Quiz_Hangman)
            {
                w = new HangmanQuizWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.Quiz_Anagram)
            {
                w = new AnagramQuizWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.Quiz_Alternatives)
            {
                w = new MultipleChoiceQuizWindow();
                w.DataContext = datacontext;
            }
            else if (viewtype == ViewTypes.Quiz_Result)
            {
                w = new QuizResultWindow();
                w.DataContext = datacontext;
            }
            else
            {
                // Breaks into an attached debugger first, so the bad type can be inspected before
                // the exception unwinds.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }

                throw new System.Exception("Unknown view type: " + viewtype);
            }

            // With no active window the owner is null and the dialog has no owner.
            w.Owner = GetActiveWindow();

            // If there is already a datacontext set, use that instead.
            if (w.DataContext != datacontext && datacontext != null)
            {
                // Runs for a non-null datacontext that differs from the window's current one. A
                // null argument therefore leaves any context the window created itself in place.
                w.DataContext = datacontext;
            }

            if (w.DataContext != null)
            {
                // Skipped when neither the caller nor the window supplied a context.
                w.InitViewModel();
            }

            // Blocks until the user closes the dialog.
            w.ShowDialog();
        }

        private Window GetActiveWindow()
        {
            // SingleOrDefault returns null when no window is active and throws if more than one
            // reports IsActive.
            return Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
        }
    }
}
