/*
 * Supplies the English texts for the editor window's ribbon, word list, search box, update notice,
 * tips and panels, each reachable by an integer id. Every text has three linked pieces: a private
 * id constant, a read-only property that passes that constant to GetString, and an entry that
 * AddEditorTexts puts into the dictionary it is given. A text only resolves once AddEditorTexts
 * has filled the dictionary that GetString reads from. Adding a text therefore takes all three
 * pieces, with the same constant used in the property and in the dictionary entry.
 */
using System.Collections.Generic;

namespace com.minera.Mvvm.Vokabel.Library.Resources
{
  /// <summary>
  /// The texts of the editor window: ribbon, word list, search box and panels. Ids 1000-1299.
  /// </summary>
  public partial class Strings
  {
    /// <summary>
    /// The ids run without gaps from 1000 to 1068, giving 69 constants, so the next free id in this
    /// range is 1069. Each value must be unique, because it becomes a dictionary key in
    /// AddEditorTexts. Because these are const fields, each value is compiled into every use in
    /// this class, so the property and the dictionary entry stay in step when a value changes.
    /// </summary>
    private const int IdEditor_Ribbon_TabHome = 1000;
    private const int IdEditor_Ribbon_TabEdit = 1001;
    private const int IdEditor_Ribbon_TabWords = 1002;
    private const int IdEditor_Ribbon_TabTools = 1003;
    /// <summary>
    /// Ids 1004 to 1015 are the twelve group captions; the ids after them are the commands inside
    /// those groups.
    /// </summary>
    private const int IdEditor_Ribbon_GroupFile = 1004;
    private const int IdEditor_Ribbon_GroupQuiz = 1005;
    private const int IdEditor_Ribbon_GroupQuizOptions = 1006;
    private const int IdEditor_Ribbon_GroupClipboard = 1007;
    private const int IdEditor_Ribbon_GroupEdit = 1008;
    private const int IdEditor_Ribbon_GroupArrange = 1009;
    private const int IdEditor_Ribbon_GroupStars = 1010;
    private const int IdEditor_Ribbon_GroupSelection = 1011;
    private const int IdEditor_Ribbon_GroupSearch = 1012;
    private const int IdEditor_Ribbon_GroupLookUp = 1013;
    private const int IdEditor_Ribbon_GroupSpeech = 1014;
    private const int IdEditor_Ribbon_GroupSettings = 1015;
    /// <summary>
    /// Ids 1016 to 1026 are the file commands, from the file entry itself through to exit.
    /// </summary>
    private const int IdEditor_Ribbon_File = 1016;
    private const int IdEditor_Ribbon_New = 1017;
    private const int IdEditor_Ribbon_Open = 1018;
    private const int IdEditor_Ribbon_RecentFiles = 1019;
    private const int IdEditor_Ribbon_OpenExample = 1020;
    private const int IdEditor_Ribbon_Save = 1021;
    private const int IdEditor_Ribbon_SaveAs = 1022;
    private const int IdEditor_Ribbon_SendEmail = 1023;
    private const int IdEditor_Ribbon_ImportFiles = 1024;
    private const int IdEditor_Ribbon_Properties = 1025;
    private const int IdEditor_Ribbon_Exit = 1026;
    /// <summary>
    /// Ids 1027 to 1034 cover the quiz commands: six quiz kinds, then direction and quiz settings.
    /// </summary>
    private const int IdEditor_Ribbon_QuizNormal = 1027;
    private const int IdEditor_Ribbon_QuizLearning = 1028;
    private const int IdEditor_Ribbon_QuizFlashcard = 1029;
    private const int IdEditor_Ribbon_QuizHangman = 1030;
    private const int IdEditor_Ribbon_QuizAnagram = 1031;
    private const int IdEditor_Ribbon_QuizMultipleChoice = 1032;
    private const int IdEditor_Ribbon_QuizDirection = 1033;
    private const int IdEditor_Ribbon_QuizSettings = 1034;
    /// <summary>
    /// Ids 1035 to 1042 are the clipboard, column copy and paste, clipboard text import and
    /// undo/redo commands.
    /// </summary>
    private const int IdEditor_Ribbon_Copy = 1035;
    private const int IdEditor_Ribbon_Cut = 1036;
    private const int IdEditor_Ribbon_Paste = 1037;
    private const int IdEditor_Ribbon_CopyColumn = 1038;
    private const int IdEditor_Ribbon_PasteColumn = 1039;
    private const int IdEditor_Ribbon_TextImport = 1040;
    private const int IdEditor_Ribbon_Undo = 1041;
    private const int IdEditor_Ribbon_Redo = 1042;
    private const int IdEditor_Ribbon_AddWord = 1043;
    private const int IdEditor_Ribbon_Delete = 1044;
    private const int IdEditor_Ribbon_MoveUp = 1045;
    private const int IdEditor_Ribbon_MoveDown = 1046;
    private const int IdEditor_Ribbon_Swap = 1047;
    private const int IdEditor_Ribbon_SetStars = 1048;
    private const int IdEditor_Ribbon_ClearStars = 1049;
    private const int IdEditor_Ribbon_ToggleStars = 1050;
    private const int IdEditor_Ribbon_SelectedColumn = 1051;
    /// <summary>
    /// Start and stop form a pair of ids with separate texts, one for each state of the selection
    /// mode.
    /// </summary>
    private const int IdEditor_Ribbon_SelectionModeStart = 1052;
    private const int IdEditor_Ribbon_SelectionModeStop = 1053;
    private const int IdEditor_Ribbon_Find = 1054;
    private const int IdEditor_Ribbon_LookUpSearch = 1055;
    private const int IdEditor_Ribbon_LookUpTranslate = 1056;
    private const int IdEditor_Ribbon_LookUpService = 1057;
    private const int IdEditor_Ribbon_Speak = 1058;
    private const int IdEditor_Ribbon_SpeechSettings = 1059;
    private const int IdEditor_Ribbon_Settings = 1060;
    private const int IdEditor_Ribbon_About = 1061;
    /// <summary>
    /// From here on the ids belong to the word list, search box, update notice, tips and panel
    /// rather than the ribbon.
    /// </summary>
    private const int IdEditor_List_Comment = 1062;
    private const int IdEditor_List_NewWord = 1063;
    private const int IdEditor_Search_Label = 1064;
    private const int IdEditor_Search_Next = 1065;
    private const int IdEditor_Update_Download = 1066;
    private const int IdEditor_Tips_Next = 1067;
    private const int IdEditor_Panel_Close = 1068;

    /// <summary>
    /// Each property reads its text on every access by passing its id constant to GetString;
    /// nothing is cached here, so the value returned depends entirely on GetString and on what
    /// AddEditorTexts put into the dictionary. Each property has only a getter, so callers cannot
    /// replace a text through it.
    /// </summary>
    public string Editor_Ribbon_TabHome { get { return GetString(IdEditor_Ribbon_TabHome); } }
    public string Editor_Ribbon_TabEdit { get { return GetString(IdEditor_Ribbon_TabEdit); } }
    public string Editor_Ribbon_TabWords { get { return GetString(IdEditor_Ribbon_TabWords); } }
    public string Editor_Ribbon_TabTools { get { return GetString(IdEditor_Ribbon_TabTools); } }
    public string Editor_Ribbon_GroupFile { get { return GetString(IdEditor_Ribbon_GroupFile); } }
    public string Editor_Ribbon_GroupQuiz { get { return GetString(IdEditor_Ribbon_GroupQuiz); } }
    public string Editor_Ribbon_GroupQuizOptions { get { return GetString(IdEditor_Ribbon_GroupQuizOptions); } }
    public string Editor_Ribbon_GroupClipboard { get { return GetString(IdEditor_Ribbon_GroupClipboard); } }
    public string Editor_Ribbon_GroupEdit { get { return GetString(IdEditor_Ribbon_GroupEdit); } }
    public string Editor_Ribbon_GroupArrange { get { return GetString(IdEditor_Ribbon_GroupArrange); } }
    public string Editor_Ribbon_GroupStars { get { return GetString(IdEditor_Ribbon_GroupStars); } }
    public string Editor_Ribbon_GroupSelection { get { return GetString(IdEditor_Ribbon_GroupSelection); } }
    public string Editor_Ribbon_GroupSearch { get { return GetString(IdEditor_Ribbon_GroupSearch); } }
    public string Editor_Ribbon_GroupLookUp { get { return GetString(IdEditor_Ribbon_GroupLookUp); } }
    public string Editor_Ribbon_GroupSpeech { get { return GetString(IdEditor_Ribbon_GroupSpeech); } }
    public string Editor_Ribbon_GroupSettings { get { return GetString(IdEditor_Ribbon_GroupSettings); } }
    /// <summary>
    /// This property and Editor_Ribbon_GroupFile use different ids, but both resolve to the same
    /// word "File" in AddEditorTexts.
    /// </summary>
    public string Editor_Ribbon_File { get { return GetString(IdEditor_Ribbon_File); } }
    public string Editor_Ribbon_New { get { return GetString(IdEditor_Ribbon_New); } }
    public string Editor_Ribbon_Open { get { return GetString(IdEditor_Ribbon_Open); } }
    public string Editor_Ribbon_RecentFiles { get { return GetString(IdEditor_Ribbon_RecentFiles); } }
    public string Editor_Ribbon_OpenExample { get { return GetString(IdEditor_Ribbon_OpenExample); } }
    public string Editor_Ribbon_Save { get { return GetString(IdEditor_Ribbon_Save); } }
    public string Editor_Ribbon_SaveAs { get { return GetString(IdEditor_Ribbon_SaveAs); } }
    public string Editor_Ribbon_SendEmail { get { return GetString(IdEditor_Ribbon_SendEmail); } }
    public string Editor_Ribbon_ImportFiles { get { return GetString(IdEditor_Ribbon_ImportFiles); } }
    public string Editor_Ribbon_Properties { get { return GetString(IdEditor_Ribbon_Properties); } }
    public string Editor_Ribbon_Exit { get { return GetString(IdEditor_Ribbon_Exit); } }
    public string Editor_Ribbon_QuizNormal { get { return GetString(IdEditor_Ribbon_QuizNormal); } }
    public string Editor_Ribbon_QuizLearning { get { return GetString(IdEditor_Ribbon_QuizLearning); } }
    public string Editor_Ribbon_QuizFlashcard { get { return GetString(IdEditor_Ribbon_QuizFlashcard); } }
    public string Editor_Ribbon_QuizHangman { get { return GetString(IdEditor_Ribbon_QuizHangman); } }
    public string Editor_Ribbon_QuizAnagram { get { return GetString(IdEditor_Ribbon_QuizAnagram); } }
    public string Editor_Ribbon_QuizMultipleChoice { get { return GetString(IdEditor_Ribbon_QuizMultipleChoice); } }
    public string Editor_Ribbon_QuizDirection { get { return GetString(IdEditor_Ribbon_QuizDirection); } }
    public string Editor_Ribbon_QuizSettings { get { return GetString(IdEditor_Ribbon_QuizSettings); } }
    public string Editor_Ribbon_Copy { get { return GetString(IdEditor_Ribbon_Copy); } }
    public string Editor_Ribbon_Cut { get { return GetString(IdEditor_Ribbon_Cut); } }
    public string Editor_Ribbon_Paste { get { return GetString(IdEditor_Ribbon_Paste); } }
    public string Editor_Ribbon_CopyColumn { get { return GetString(IdEditor_Ribbon_CopyColumn); } }
    public string Editor_Ribbon_PasteColumn { get { return GetString(IdEditor_Ribbon_PasteColumn); } }
    public string Editor_Ribbon_TextImport { get { return GetString(IdEditor_Ribbon_TextImport); } }
    public string Editor_Ribbon_Undo { get { return GetString(IdEditor_Ribbon_Undo); } }
    public string Editor_Ribbon_Redo { get { return GetString(IdEditor_Ribbon_Redo); } }
    public string Editor_Ribbon_AddWord { get { return GetString(IdEditor_Ribbon_AddWord); } }
    public string Editor_Ribbon_Delete { get { return GetString(IdEditor_Ribbon_Delete); } }
    public string Editor_Ribbon_MoveUp { get { return GetString(IdEditor_Ribbon_MoveUp); } }
    public string Editor_Ribbon_MoveDown { get { return GetString(IdEditor_Ribbon_MoveDown); } }
    public string Editor_Ribbon_Swap { get { return GetString(IdEditor_Ribbon_Swap); } }
    public string Editor_Ribbon_SetStars { get { return GetString(IdEditor_Ribbon_SetStars); } }
    public string Editor_Ribbon_ClearStars { get { return GetString(IdEditor_Ribbon_ClearStars); } }
    public string Editor_Ribbon_ToggleStars { get { return GetString(IdEditor_Ribbon_ToggleStars); } }
    public string Editor_Ribbon_SelectedColumn { get { return GetString(IdEditor_Ribbon_SelectedColumn); } }
    /// <summary>
    /// The getters for the selection mode pair return two different texts, "Selection mode" and
    /// "Edit mode", so a caller picks one property or the other for the current state.
    /// </summary>
    public string Editor_Ribbon_SelectionModeStart { get { return GetString(IdEditor_Ribbon_SelectionModeStart); } }
    public string Editor_Ribbon_SelectionModeStop { get { return GetString(IdEditor_Ribbon_SelectionModeStop); } }
    public string Editor_Ribbon_Find { get { return GetString(IdEditor_Ribbon_Find); } }
    public string Editor_Ribbon_LookUpSearch { get { return GetString(IdEditor_Ribbon_LookUpSearch); } }
    public string Editor_Ribbon_LookUpTranslate { get { return GetString(IdEditor_Ribbon_LookUpTranslate); } }
    public string Editor_Ribbon_LookUpService { get { return GetString(IdEditor_Ribbon_LookUpService); } }
    public string Editor_Ribbon_Speak { get { return GetString(IdEditor_Ribbon_Speak); } }
    public string Editor_Ribbon_SpeechSettings { get { return GetString(IdEditor_Ribbon_SpeechSettings); } }
    public string Editor_Ribbon_Settings { get { return GetString(IdEditor_Ribbon_Settings); } }
    public string Editor_Ribbon_About { get { return GetString(IdEditor_Ribbon_About); } }
    /// <summary>
    /// The remaining properties follow the same pattern for the non-ribbon ids 1062 to 1068.
    /// </summary>
    public string Editor_List_Comment { get { return GetString(IdEditor_List_Comment); } }
    public string Editor_List_NewWord { get { return GetString(IdEditor_List_NewWord); } }
    public string Editor_Search_Label { get { return GetString(IdEditor_Search_Label); } }
    public string Editor_Search_Next { get { return GetString(IdEditor_Search_Next); } }
    public string Editor_Update_Download { get { return GetString(IdEditor_Update_Download); } }
    public string Editor_Tips_Next { get { return GetString(IdEditor_Tips_Next); } }
    public string Editor_Panel_Close { get { return GetString(IdEditor_Panel_Close); } }

    /// <summary>
    /// Fills the given dictionary with one English entry for every id constant above, 69 entries in
    /// all, in id order. Dictionary.Add throws ArgumentException when a key is already present.
    /// Calling this twice on the same dictionary, or giving two constants the same value, therefore
    /// fails at the first repeated id. A null dictionary fails with NullReferenceException on the
    /// first Add. The method is static and touches only its argument, so it needs no Strings
    /// instance.
    /// </summary>
    static partial void AddEditorTexts(Dictionary<int, string> texts)
    {
      // Traced example: after this line texts[1000] is "Home", so Editor_Ribbon_TabHome returns
      // "Home" as long as GetString reads from this dictionary.
      texts.Add(IdEditor_Ribbon_TabHome, "Home");
      texts.Add(IdEditor_Ribbon_TabEdit, "Edit");
      texts.Add(IdEditor_Ribbon_TabWords, "Words");
      texts.Add(IdEditor_Ribbon_TabTools, "Tools");
      texts.Add(IdEditor_Ribbon_GroupFile, "File");
      texts.Add(IdEditor_Ribbon_GroupQuiz, "Quiz");
      texts.Add(IdEditor_Ribbon_GroupQuizOptions, "Quiz options");
      texts.Add(IdEditor_Ribbon_GroupClipboard, "Clipboard");
      // The text "Edit" repeats the one for IdEditor_Ribbon_TabEdit. Duplicate values are allowed;
      // only the keys have to differ.
      texts.Add(IdEditor_Ribbon_GroupEdit, "Edit");
      texts.Add(IdEditor_Ribbon_GroupArrange, "Arrange");
      texts.Add(IdEditor_Ribbon_GroupStars, "Stars");
      texts.Add(IdEditor_Ribbon_GroupSelection, "Selection");
      // The search group caption is "Find", the same text as the Find command added further down.
      texts.Add(IdEditor_Ribbon_GroupSearch, "Find");
      texts.Add(IdEditor_Ribbon_GroupLookUp, "Look up online");
      texts.Add(IdEditor_Ribbon_GroupSpeech, "Speech");
      texts.Add(IdEditor_Ribbon_GroupSettings, "Settings");
      texts.Add(IdEditor_Ribbon_File, "File");
      texts.Add(IdEditor_Ribbon_New, "New");
      // The trailing three dots are part of the stored text itself and are not added by any
      // formatting here.
      texts.Add(IdEditor_Ribbon_Open, "Open...");
      texts.Add(IdEditor_Ribbon_RecentFiles, "Recent files");
      texts.Add(IdEditor_Ribbon_OpenExample, "Open an example...");
      texts.Add(IdEditor_Ribbon_Save, "Save");
      texts.Add(IdEditor_Ribbon_SaveAs, "Save as...");
      texts.Add(IdEditor_Ribbon_SendEmail, "Send by e-mail...");
      texts.Add(IdEditor_Ribbon_ImportFiles, "Import words from files...");
      texts.Add(IdEditor_Ribbon_Properties, "Properties...");
      texts.Add(IdEditor_Ribbon_Exit, "Exit");
      // The normal quiz command shares the text "Quiz" with the quiz group caption added above.
      texts.Add(IdEditor_Ribbon_QuizNormal, "Quiz");
      texts.Add(IdEditor_Ribbon_QuizLearning, "Learning mode");
      texts.Add(IdEditor_Ribbon_QuizFlashcard, "Flash cards");
      texts.Add(IdEditor_Ribbon_QuizHangman, "Hangman");
      texts.Add(IdEditor_Ribbon_QuizAnagram, "Anagram");
      texts.Add(IdEditor_Ribbon_QuizMultipleChoice, "Multiple choice");
      texts.Add(IdEditor_Ribbon_QuizDirection, "Direction");
      texts.Add(IdEditor_Ribbon_QuizSettings, "Quiz settings...");
      texts.Add(IdEditor_Ribbon_Copy, "Copy");
      texts.Add(IdEditor_Ribbon_Cut, "Cut");
      texts.Add(IdEditor_Ribbon_Paste, "Paste");
      texts.Add(IdEditor_Ribbon_CopyColumn, "Copy column");
      texts.Add(IdEditor_Ribbon_PasteColumn, "Paste into column");
      texts.Add(IdEditor_Ribbon_TextImport, "Import text from clipboard...");
      texts.Add(IdEditor_Ribbon_Undo, "Undo");
      texts.Add(IdEditor_Ribbon_Redo, "Redo");
      texts.Add(IdEditor_Ribbon_AddWord, "New word");
      texts.Add(IdEditor_Ribbon_Delete, "Delete");
      texts.Add(IdEditor_Ribbon_MoveUp, "Move up");
      texts.Add(IdEditor_Ribbon_MoveDown, "Move down");
      // Holds the text for the swap command; the text names languages even though the constant
      // names only the swap.
      texts.Add(IdEditor_Ribbon_Swap, "Swap languages");
      texts.Add(IdEditor_Ribbon_SetStars, "Set stars");
      texts.Add(IdEditor_Ribbon_ClearStars, "Clear stars");
      texts.Add(IdEditor_Ribbon_ToggleStars, "Toggle stars");
      texts.Add(IdEditor_Ribbon_SelectedColumn, "Selected column");
      // The start id gets "Selection mode" and the stop id gets "Edit mode", matching the paired
      // properties.
      texts.Add(IdEditor_Ribbon_SelectionModeStart, "Selection mode");
      texts.Add(IdEditor_Ribbon_SelectionModeStop, "Edit mode");
      texts.Add(IdEditor_Ribbon_Find, "Find");
      texts.Add(IdEditor_Ribbon_LookUpSearch, "Search online");
      texts.Add(IdEditor_Ribbon_LookUpTranslate, "Translate online");
      texts.Add(IdEditor_Ribbon_LookUpService, "Service");
      texts.Add(IdEditor_Ribbon_Speak, "Speak");
      texts.Add(IdEditor_Ribbon_SpeechSettings, "Speech settings");
      texts.Add(IdEditor_Ribbon_Settings, "Settings...");
      texts.Add(IdEditor_Ribbon_About, "About...");
      // The last seven entries hold the texts for the word list, search box, update notice, tips
      // and panel, in the same order as their ids.
      texts.Add(IdEditor_List_Comment, "Comment");
      texts.Add(IdEditor_List_NewWord, "Type here to add a word");
      // The colon belongs to the stored label text, so no code adds one.
      texts.Add(IdEditor_Search_Label, "Find:");
      texts.Add(IdEditor_Search_Next, "Find next");
      texts.Add(IdEditor_Update_Download, "Download");
      texts.Add(IdEditor_Tips_Next, "Next tip");
      // This is the final entry, for id 1068. A new editor text needs its own constant, property
      // and a matching Add here with an unused id.
      texts.Add(IdEditor_Panel_Close, "Close");
    }
  }
}
