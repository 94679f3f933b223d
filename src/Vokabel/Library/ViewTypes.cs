/*
 * Holds the text keys that identify views, one constant per view. Each value repeats its
 * constant's name. A key is matched as text, so the value, not the constant's name, must agree
 * with what the view is registered under.
 */
namespace com.minera.Mvvm.Vokabel.Library
{
    /// <summary>
    /// The names of the views that IViewOpener opens.
    /// </summary>
    public static class ViewTypes
    {
        public const string EditorView = "EditorView";
        public const string AboutView = "AboutView";
        public const string SettingsView = "SettingsView";
        public const string QuizSettingsView = "QuizSettingsView";
        public const string SpeechSettings = "SpeechSettings";
        public const string DocumentProperites = "DocumentProperites";
        public const string ImportView = "ImportView";
        public const string TextImportWizardView = "TextImportWizardView";
        public const string OpenExampleView = "OpenExampleView";
        /// <summary>
        /// The five quiz keys cover four quiz kinds and one shared result view.
        /// </summary>
        public const string Quiz_Normal = "Quiz_Normal";
        public const string Quiz_Flashcard = "Quiz_Flashcard";
        public const string Quiz_Hangman = "Quiz_Hangman";
        public const string Quiz_Anagram = "Quiz_Anagram";
        public const string Quiz_Alternatives = "Quiz_Alternatives";
        public const string Quiz_Result = "Quiz_Result";
    }
}
