/*
 * Holds the interface texts as arrays indexed by int id, one array per language set, plus a
 * singleton that tracks which set is active. The English set is assembled once at type
 * initialization: a dictionary of literal texts and the window texts that AddWindowTexts adds is
 * flattened by ToArray into an array in which every id without a text holds an empty string.
 * Properties and callers read texts through GetString, which indexes the active set and never
 * throws for an out-of-range id. SetActiveLanguageSet and SetSystemLanguage choose a set through
 * FindSetPosition. Activate then stores the position, passes a code to the platform helper when
 * one exists, and raises OnActiveLanguageChanged only when the position actually changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace com.minera.Mvvm.Vokabel.Library.Resources
{
  /// <summary>
  /// The texts of the user interface. Every text has an int id and is looked up in the active
  /// language set, so a language switch changes all texts at once. Only English is built in.
  /// </summary>
  /// <remarks>
  /// Some ids are fixed by callers that pass them as literals (86, 235-239, 299, 301, 314, 365);
  /// the ids behind the properties and constants start at 400 so they stay clear of those.
  /// </remarks>
  public partial class Strings
  {
    /// <summary>
    /// One language: its code for LanguageCodeData lookups, the culture code stored in the
    /// settings, and the texts indexed by text id (an unused id holds an empty string).
    /// </summary>
    public class LangagueSet
    {
      public string LanguageCode { get; set; }

      /// <summary>
      /// FindSetPosition compares this case-insensitively, first as a whole and then by the part
      /// before the first '-' or '_'. SetActiveLanguageSet passes this value, not the caller's
      /// code, to the platform helper.
      /// </summary>
      public string LanguageCultureCode { get; set; }

      /// <summary>
      /// GetString indexes this array directly by text id. ToArray sizes it to the highest id plus
      /// one, so its length depends on the largest id, not on the number of texts.
      /// </summary>
      public string[] Strings { get; set; }
    }

    /// <summary>
    /// Result of asking for a language by culture code.
    /// </summary>
    public enum LanguageSupportResult
    {
      /// <summary>A language set matches the code, exactly or by its neutral part.</summary>
      Supported,

      /// <summary>No language set matches the code, so only the automatic choice is possible.</summary>
      ErrorAutoOnly
    }

    /// <summary>
    /// Text ids that are passed around as ints rather than read through a property.
    /// </summary>
    public static class Key
    {
      /// <summary>Link text crediting the ribbon library (TextLinkManager format).</summary>
      public const int About_Fluent_Link = 414;

      /// <summary>Invitation to help translating (TextLinkManager format).</summary>
      public const int About_Translating_Info = 415;
    }

    // Titles of the start view's file action groups and items.
    public const int _stringId_ActiveView_Menu = 600;
    /// <summary>
    /// Unlike most ids, these are public, so code outside this class can pass them to GetString.
    /// They lie above the property blocks, which end at 549, and below the window ids, which start
    /// at 1000.
    /// </summary>
    public const int _stringId_ActiveView_CreateMenu = 601;
    public const int _stringId_ActiveView_OpenMenu = 602;
    public const int _stringId_ActiveView_OpenExampleMenu = 603;
    public const int _stringId_ActiveView_RecentFilesMenu = 604;

    /// <summary>Recent file entry; {0} is the file name.</summary>
    public const int _stringId_ActiveView_FileTypeOpenFile = 605;

    /// <summary>
    /// Lies in the range of ids that callers pass as literals. No property here reads it, so its
    /// text is reached only through GetString with the number itself.
    /// </summary>
    private const int IdTranslatorCredit = 301;

    /// <summary>
    /// Built once when the type initializes. It is declared before Instance, and static
    /// initializers in one file run in text order, so the sets exist before Instance does. Index 0
    /// is also the set SetSystemLanguage falls back to.
    /// </summary>
    public static LangagueSet[] LangagueSets { get; } = new LangagueSet[] { CreateEnglishSet() };

    /// <summary>
    /// The only instance, because the constructor is private; all properties and language switching
    /// go through it.
    /// </summary>
    public static Strings Instance { get; } = new Strings();

    /// <summary>
    /// Starts at 0, so the first set is active before any Set call. GetString indexes LangagueSets
    /// with it, so it must stay a valid index; both callers of Activate pass only a found position
    /// or 0.
    /// </summary>
    private int _ActiveSetPosition;

    private Strings()
    {
    }

    /// <summary>
    /// Raised after the active language set has changed to a different one.
    /// </summary>
    public event EventHandler OnActiveLanguageChanged;

    #region Language selection

    /// <summary>
    /// Returns the text with the given id from the active set, or an empty string for an unknown
    /// id.
    /// </summary>
    public string GetString(int textId)
    {
      // The active array is read once, so the bounds check and the lookup below use the same set.
      string[] texts = LangagueSets[_ActiveSetPosition].Strings;

      // An id below 0 or past the highest id returns an empty string instead of throwing. An id
      // inside the range that has no text is also empty, so a caller cannot tell a missing text
      // from an unknown id. Example: if the highest id were 900, the array would have 901 entries,
      // and GetString(901) would return an empty string.
      if (textId < 0 || textId >= texts.Length)
      {
        return "";
      }

      return texts[textId];
    }

    /// <summary>
    /// 0-based index of the active set in LangagueSets.
    /// </summary>
    public int GetActiveLanguageSetPosition()
    {
      // After SetSystemLanguage this is the matched set or 0. It does not record whether the set
      // was chosen automatically or by code.
      return _ActiveSetPosition;
    }

    /// <summary>
    /// Empty means automatic, which is always possible; any other code needs a matching set.
    /// </summary>
    public LanguageSupportResult CheckLanguageSupport(string languageCultureCode)
    {
      // A null or empty code means the automatic choice and is always supported. Any other code is
      // supported when FindSetPosition finds a set. With the English set, "en-GB" is Supported
      // through its neutral part "en", while "de-DE" gives ErrorAutoOnly.
      if (string.IsNullOrEmpty(languageCultureCode) || FindSetPosition(languageCultureCode) >= 0)
      {
        return LanguageSupportResult.Supported;
      }

      // This method only checks a code; it never activates a set.
      return LanguageSupportResult.ErrorAutoOnly;
    }

    /// <summary>
    /// Activates the set matching the code; an empty code means automatic, that is the system
    /// language. For an unknown code nothing changes and ErrorAutoOnly is returned.
    /// </summary>
    public LanguageSupportResult SetActiveLanguageSet(string languageCultureCode)
    {
      // A null or empty code switches to the system language and always reports Supported, even
      // when none of the preferred languages matched and the first set was taken instead.
      if (string.IsNullOrEmpty(languageCultureCode))
      {
        SetSystemLanguage();

        return LanguageSupportResult.Supported;
      }

      int position = FindSetPosition(languageCultureCode);

      // An unknown code returns here, before Activate, so the active set, the platform language
      // and the event all stay as they were.
      if (position < 0)
      {
        return LanguageSupportResult.ErrorAutoOnly;
      }

      // Passes the set's own culture code, not the caller's: asking for "en-US" activates the "en"
      // set and hands "en" to the platform helper. Activate also runs when this set is already
      // active; the platform is then told again, but no event is raised.
      Activate(position, LangagueSets[position].LanguageCultureCode);

      return LanguageSupportResult.Supported;
    }

    /// <summary>
    /// Activates the first set that matches the user's preferred languages (from the platform
    /// helper when one is assigned, else the current UI culture), or the first set if none does.
    /// </summary>
    public void SetSystemLanguage()
    {
      // Without a platform helper, only the name of the current UI culture is tried. For the
      // invariant culture that name is empty, FindSetPosition rejects it, and the first set is
      // used.
      string[] preferred = LocalizationHelper.Instance != null
        ? LocalizationHelper.Instance.GetUserPreferredLanguages()
        : new string[] { CultureInfo.CurrentUICulture.Name };

      // Starts at -1, so a null or empty list of preferences ends with no match.
      int position = -1;

      // A null array from the helper is treated as empty. Codes are tried in the order given and
      // the first match wins: a user preferring "fr-FR" and then "en-US" gets the "en" set when no
      // French set exists. Each try overwrites position, so after a full loop without a match it
      // is -1 again.
      foreach (string code in preferred ?? new string[0])
      {
        position = FindSetPosition(code);

        if (position >= 0)
        {
          // Stopping here keeps later, less preferred codes from replacing the match.
          break;
        }
      }

      // An empty code tells the platform to follow the system language again.
      Activate(Math.Max(position, 0), "");
    }

    /// <summary>
    /// Passes platformCode to the platform helper and raises OnActiveLanguageChanged if the
    /// position differs from the active one.
    /// </summary>
    private void Activate(int position, string platformCode)
    {
      // Compared before the assignment, because the old position is gone after it; only this value
      // decides whether the event is raised.
      bool changed = position != _ActiveSetPosition;

      _ActiveSetPosition = position;

      // The helper is told the code on every call, whether or not the set changed. Example: going
      // from code "en" to automatic keeps position 0, so no event is raised, but the platform
      // still receives the empty code.
      if (LocalizationHelper.Instance != null)
      {
        LocalizationHelper.Instance.SetLanguage(platformCode);
      }

      if (changed)
      {
        // Raised after both the position and the platform language are updated, so handlers that
        // read texts get the new set. The null-conditional call skips the raise when there are no
        // subscribers.
        OnActiveLanguageChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Index of the set whose culture code equals the code, else of the first set with the same
    /// neutral part (e.g. "en-US" matches "en"), else -1.
    /// </summary>
    private static int FindSetPosition(string languageCultureCode)
    {
      // A null or empty code never matches, which also keeps NeutralPart from ever getting a null
      // input code.
      if (string.IsNullOrEmpty(languageCultureCode))
      {
        return -1;
      }

      // First pass compares the whole code, ignoring case, so "EN" matches a set coded "en". It
      // checks every set before any neutral comparison, so a set coded exactly "en-GB" would win
      // over an earlier set coded "en".
      for (int i = 0; i < LangagueSets.Length; i++)
      {
        if (string.Equals(LangagueSets[i].LanguageCultureCode, languageCultureCode, StringComparison.OrdinalIgnoreCase))
        {
          // The first exact match is returned; a later set with the same code is never reached.
          return i;
        }
      }

      // Second pass compares only the part before the first '-' or '_' on both sides, so "en_GB"
      // reduces to "en". The first set in array order with that part wins, which means sets that
      // share a neutral part are ranked by their position.
      string neutral = NeutralPart(languageCultureCode);

      for (int i = 0; i < LangagueSets.Length; i++)
      {
        if (string.Equals(NeutralPart(LangagueSets[i].LanguageCultureCode), neutral, StringComparison.OrdinalIgnoreCase))
        {
          return i;
        }
      }

      // -1 means no match. CheckLanguageSupport and SetActiveLanguageSet test for a negative
      // value, and SetSystemLanguage clamps it to 0.
      return -1;
    }

    private static string NeutralPart(string cultureCode)
    {
      // Splits at either separator and keeps the first piece. A code with neither separator, such
      // as "en", is returned whole; "pt-BR" gives "pt".
      return cultureCode.Split('-', '_')[0];
    }

    #endregion

    #region Text properties

    // General
    private const int IdAppName = 400;
    /// <summary>
    /// Property ids start at 400 and come in blocks per topic. A gap between blocks, such as 409,
    /// only costs an empty entry in the array, but any new id must stay clear of the other blocks
    /// and of the literal ids below 400.
    /// </summary>
    private const int IdGeneralButtonCancel = 401;
    private const int IdGeneralButtonNo = 402;
    private const int IdGeneralButtonOK = 403;
    private const int IdGeneralButtonYes = 404;
    private const int IdDialog_Button_NoThanks = 405;
    private const int IdDialog_Button_Yes = 406;
    private const int IdDialog_SuggestReviewBody = 407;
    private const int IdDialog_SuggestReviewHeading = 408;

    /// <summary>
    /// Every property is a fresh GetString call on the active set, so its value follows a language
    /// switch.
    /// </summary>
    public string AppName { get { return GetString(IdAppName); } }
    public string GeneralButtonCancel { get { return GetString(IdGeneralButtonCancel); } }
    public string GeneralButtonNo { get { return GetString(IdGeneralButtonNo); } }
    public string GeneralButtonOK { get { return GetString(IdGeneralButtonOK); } }
    public string GeneralButtonYes { get { return GetString(IdGeneralButtonYes); } }
    public string Dialog_Button_NoThanks { get { return GetString(IdDialog_Button_NoThanks); } }
    public string Dialog_Button_Yes { get { return GetString(IdDialog_Button_Yes); } }
    public string Dialog_SuggestReviewBody { get { return GetString(IdDialog_SuggestReviewBody); } }
    public string Dialog_SuggestReviewHeading { get { return GetString(IdDialog_SuggestReviewHeading); } }

    // About and support
    private const int IdAbout_Homepage_Url = 410;
    private const int IdAbout_Support_Email = 411;
    private const int IdAbout_VersionInfo = 412;
    private const int IdSupport_InstallLanguagePackLink = 413;

    public string About_Homepage_Url { get { return GetString(IdAbout_Homepage_Url); } }

    /// <summary>Plain address, without "mailto:".</summary>
    public string About_Support_Email { get { return GetString(IdAbout_Support_Email); } }

    /// <summary>{0}: application version.</summary>
    public string About_VersionInfo { get { return GetString(IdAbout_VersionInfo); } }

    /// <summary>Page explaining how to install more speech voices.</summary>
    public string Support_InstallLanguagePackLink { get { return GetString(IdSupport_InstallLanguagePackLink); } }

    // Document and editor
    private const int IdEditorWindowTitleWithFile = 420;
    /// <summary>
    /// Ids 420-456 run without gaps; a new editor text fits between 457 and 459, below the quiz
    /// settings block at 460.
    /// </summary>
    private const int IdDefaultFileFormat = 421;
    private const int IdDefaultSetting_Language0 = 422;
    private const int IdDefaultSetting_Language1 = 423;
    private const int IdExtensionVokabelGls = 424;
    private const int IdExtensionTxt = 425;
    private const int IdEditor_BusyMode_Idle = 426;
    private const int IdEditor_BusyMode_Reading = 427;
    private const int IdEditor_BusyMode_Saving = 428;
    private const int IdEditor_Dialog_File_Open_Title = 429;
    private const int IdEditor_Dialog_File_Open_OpenButton = 430;
    private const int IdEditor_Dialog_File_Open_ErrorTitle = 431;
    private const int IdEditor_Dialog_File_Open_ErrorMessage = 432;
    private const int IdEditor_Dialog_File_Save_Title = 433;
    private const int IdEditor_Dialog_File_Save_SaveButton = 434;
    private const int IdEditor_Dialog_File_Save_ErrorTitle = 435;
    private const int IdEditor_Dialog_File_Save_ErrorMessage = 436;
    private const int IdEditor_Dialog_File_Save_ErrorMessageAndContinue = 437;
    private const int IdEditor_Dialog_File_Type_All = 438;
    private const int IdEditor_Dialog_File_Type_TextFile = 439;
    private const int IdEditor_Dialog_File_Type_VokabelFile = 440;
    private const int IdEditor_Dialog_Question_Save_Title = 441;
    private const int IdEditor_Dialog_Question_Save = 442;
    private const int IdEditor_StatusBar_Edit_OneItem = 443;
    private const int IdEditor_StatusBar_Edit_SeveralItems = 444;
    private const int IdEditor_StatusBar_Selection_Single = 445;
    private const int IdEditor_StatusBar_Selection_Several = 446;
    private const int IdSharePropertyTitle = 447;
    private const int IdSharePropertyTitleWithComment = 448;
    private const int IdSharePropertyDescriptionLine1Author = 449;
    private const int IdEditor_SendEmail_Header = 450;
    private const int IdEditor_SendEmail_Body = 451;
    private const int IdKeyboard_Ctrl = 452;
    private const int IdKeyboard_Shift = 453;
    private const int IdKeyboard_Alt = 454;
    private const int IdKeyboard_Delete = 455;
    private const int IdKeyboard_Enter = 456;

    /// <summary>{0}: short file name.</summary>
    public string EditorWindowTitleWithFile { get { return GetString(IdEditorWindowTitleWithFile); } }

    /// <summary>File name without extension; {0}, {1}: the two languages, {2}: date.</summary>
    public string DefaultFileFormat { get { return GetString(IdDefaultFileFormat); } }

    public string DefaultSetting_Language0 { get { return GetString(IdDefaultSetting_Language0); } }
    public string DefaultSetting_Language1 { get { return GetString(IdDefaultSetting_Language1); } }

    /// <summary>Without the leading dot.</summary>
    public string ExtensionVokabelGls { get { return GetString(IdExtensionVokabelGls); } }

    /// <summary>Without the leading dot.</summary>
    public string ExtensionTxt { get { return GetString(IdExtensionTxt); } }

    public string Editor_BusyMode_Idle { get { return GetString(IdEditor_BusyMode_Idle); } }
    public string Editor_BusyMode_Reading { get { return GetString(IdEditor_BusyMode_Reading); } }
    public string Editor_BusyMode_Saving { get { return GetString(IdEditor_BusyMode_Saving); } }
    public string Editor_Dialog_File_Open_Title { get { return GetString(IdEditor_Dialog_File_Open_Title); } }
    public string Editor_Dialog_File_Open_OpenButton { get { return GetString(IdEditor_Dialog_File_Open_OpenButton); } }
    public string Editor_Dialog_File_Open_ErrorTitle { get { return GetString(IdEditor_Dialog_File_Open_ErrorTitle); } }

    /// <summary>{0}: file name, {1}: error message.</summary>
    public string Editor_Dialog_File_Open_ErrorMessage { get { return GetString(IdEditor_Dialog_File_Open_ErrorMessage); } }

    public string Editor_Dialog_File_Save_Title { get { return GetString(IdEditor_Dialog_File_Save_Title); } }
    public string Editor_Dialog_File_Save_SaveButton { get { return GetString(IdEditor_Dialog_File_Save_SaveButton); } }
    public string Editor_Dialog_File_Save_ErrorTitle { get { return GetString(IdEditor_Dialog_File_Save_ErrorTitle); } }

    /// <summary>{0}: file name, {1}: error message.</summary>
    public string Editor_Dialog_File_Save_ErrorMessage { get { return GetString(IdEditor_Dialog_File_Save_ErrorMessage); } }

    /// <summary>{0}: file name, {1}: error message; a yes/no question whether to try again.</summary>
    public string Editor_Dialog_File_Save_ErrorMessageAndContinue { get { return GetString(IdEditor_Dialog_File_Save_ErrorMessageAndContinue); } }

    public string Editor_Dialog_File_Type_All { get { return GetString(IdEditor_Dialog_File_Type_All); } }
    public string Editor_Dialog_File_Type_TextFile { get { return GetString(IdEditor_Dialog_File_Type_TextFile); } }
    public string Editor_Dialog_File_Type_VokabelFile { get { return GetString(IdEditor_Dialog_File_Type_VokabelFile); } }
    public string Editor_Dialog_Question_Save_Title { get { return GetString(IdEditor_Dialog_Question_Save_Title); } }
    public string Editor_Dialog_Question_Save { get { return GetString(IdEditor_Dialog_Question_Save); } }
    public string Editor_StatusBar_Edit_OneItem { get { return GetString(IdEditor_StatusBar_Edit_OneItem); } }

    /// <summary>{0}: number of words.</summary>
    public string Editor_StatusBar_Edit_SeveralItems { get { return GetString(IdEditor_StatusBar_Edit_SeveralItems); } }

    /// <summary>One word selected; {0}: number of words.</summary>
    public string Editor_StatusBar_Selection_Single { get { return GetString(IdEditor_StatusBar_Selection_Single); } }

    /// <summary>{0}: number of selected words, {1}: number of words.</summary>
    public string Editor_StatusBar_Selection_Several { get { return GetString(IdEditor_StatusBar_Selection_Several); } }

    /// <summary>{0}, {1}: the two languages.</summary>
    public string SharePropertyTitle { get { return GetString(IdSharePropertyTitle); } }

    /// <summary>{0}, {1}: the two languages, {2}: comment.</summary>
    public string SharePropertyTitleWithComment { get { return GetString(IdSharePropertyTitleWithComment); } }

    /// <summary>{0}: author.</summary>
    public string SharePropertyDescriptionLine1Author { get { return GetString(IdSharePropertyDescriptionLine1Author); } }

    /// <summary>{0}: file name without extension.</summary>
    public string Editor_SendEmail_Header { get { return GetString(IdEditor_SendEmail_Header); } }

    /// <summary>{0}: file name without extension.</summary>
    public string Editor_SendEmail_Body { get { return GetString(IdEditor_SendEmail_Body); } }

    /// <summary>
    /// Key names are texts, so each set can spell them its own way; the English set writes Delete
    /// as "Del".
    /// </summary>
    public string Keyboard_Ctrl { get { return GetString(IdKeyboard_Ctrl); } }
    public string Keyboard_Shift { get { return GetString(IdKeyboard_Shift); } }
    public string Keyboard_Alt { get { return GetString(IdKeyboard_Alt); } }
    public string Keyboard_Delete { get { return GetString(IdKeyboard_Delete); } }
    public string Keyboard_Enter { get { return GetString(IdKeyboard_Enter); } }

    // Quiz settings
    private const int IdQuizSettings_Correction_CharacterCheck_All = 460;
    /// <summary>
    /// Block 460-483. Each option group takes consecutive ids in the order its options are listed.
    /// </summary>
    private const int IdQuizSettings_Correction_CharacterCheck_LetterAndSpaces = 461;
    private const int IdQuizSettings_Correction_CharacterCheck_OnlyLetters = 462;
    private const int IdQuizSettings_Correction_SeveralAnswers_OneIsEnough = 463;
    private const int IdQuizSettings_Correction_SeveralAnswers_OneIsEnoughShowAnswer = 464;
    private const int IdQuizSettings_Correction_SeveralAnswers_AllAnswersRequired = 465;
    private const int IdQuizSettings_Quiz_Flags_Never = 466;
    private const int IdQuizSettings_Quiz_Flags_XPercent = 467;
    private const int IdQuizSettings_Quiz_Flags_Always = 468;
    private const int IdQuizSettings_Quiz_MultipleQuestions_ShowNormal = 469;
    private const int IdQuizSettings_Quiz_MultipleQuestions_ShowShuffled = 470;
    private const int IdQuizSettings_Quiz_MultipleQuestions_ShowOne = 471;
    private const int IdQuizSettings_Quiz_Order_Straight = 472;
    private const int IdQuizSettings_Quiz_Order_Random = 473;
    private const int IdQuizSettings_Quiz_Order_Backward = 474;
    private const int IdQuizSettings_Quiz_Requiz_Never = 475;
    private const int IdQuizSettings_Quiz_Requiz_AskImmediately = 476;
    private const int IdQuizSettings_Quiz_Requiz_AfterEachQuiz = 477;
    private const int IdQuizSettings_Quiz_Requiz_AfterEachQuiz_Max1 = 478;
    private const int IdQuizSettings_Quiz_Requiz_AfterEachQuiz_Max2 = 479;
    private const int IdQuizSettings_Quiz_Requiz_AfterEachQuiz_Max3 = 480;
    private const int IdQuizSettings_Speech_SpeechMode_None = 481;
    private const int IdQuizSettings_Speech_SpeechMode_Question = 482;
    private const int IdQuizSettings_Speech_SpeechMode_Answer = 483;

    public string QuizSettings_Correction_CharacterCheck_All { get { return GetString(IdQuizSettings_Correction_CharacterCheck_All); } }
    public string QuizSettings_Correction_CharacterCheck_LetterAndSpaces { get { return GetString(IdQuizSettings_Correction_CharacterCheck_LetterAndSpaces); } }
    public string QuizSettings_Correction_CharacterCheck_OnlyLetters { get { return GetString(IdQuizSettings_Correction_CharacterCheck_OnlyLetters); } }
    public string QuizSettings_Correction_SeveralAnswers_OneIsEnough { get { return GetString(IdQuizSettings_Correction_SeveralAnswers_OneIsEnough); } }
    public string QuizSettings_Correction_SeveralAnswers_OneIsEnoughShowAnswer { get { return GetString(IdQuizSettings_Correction_SeveralAnswers_OneIsEnoughShowAnswer); } }
    public string QuizSettings_Correction_SeveralAnswers_AllAnswersRequired { get { return GetString(IdQuizSettings_Correction_SeveralAnswers_AllAnswersRequired); } }
    public string QuizSettings_Quiz_Flags_Never { get { return GetString(IdQuizSettings_Quiz_Flags_Never); } }

    /// <summary>{0}: percentage of flagged words to include.</summary>
    public string QuizSettings_Quiz_Flags_XPercent { get { return GetString(IdQuizSettings_Quiz_Flags_XPercent); } }

    public string QuizSettings_Quiz_Flags_Always { get { return GetString(IdQuizSettings_Quiz_Flags_Always); } }
    public string QuizSettings_Quiz_MultipleQuestions_ShowNormal { get { return GetString(IdQuizSettings_Quiz_MultipleQuestions_ShowNormal); } }
    public string QuizSettings_Quiz_MultipleQuestions_ShowShuffled { get { return GetString(IdQuizSettings_Quiz_MultipleQuestions_ShowShuffled); } }
    public string QuizSettings_Quiz_MultipleQuestions_ShowOne { get { return GetString(IdQuizSettings_Quiz_MultipleQuestions_ShowOne); } }
    public string QuizSettings_Quiz_Order_Straight { get { return GetString(IdQuizSettings_Quiz_Order_Straight); } }
    public string QuizSettings_Quiz_Order_Random { get { return GetString(IdQuizSettings_Quiz_Order_Random); } }
    public string QuizSettings_Quiz_Order_Backward { get { return GetString(IdQuizSettings_Quiz_Order_Backward); } }
    public string QuizSettings_Quiz_Requiz_Never { get { return GetString(IdQuizSettings_Quiz_Requiz_Never); } }
    public string QuizSettings_Quiz_Requiz_AskImmediately { get { return GetString(IdQuizSettings_Quiz_Requiz_AskImmediately); } }
    public string QuizSettings_Quiz_Requiz_AfterEachQuiz { get { return GetString(IdQuizSettings_Quiz_Requiz_AfterEachQuiz); } }
    public string QuizSettings_Quiz_Requiz_AfterEachQuiz_Max1 { get { return GetString(IdQuizSettings_Quiz_Requiz_AfterEachQuiz_Max1); } }
    public string QuizSettings_Quiz_Requiz_AfterEachQuiz_Max2 { get { return GetString(IdQuizSettings_Quiz_Requiz_AfterEachQuiz_Max2); } }
    public string QuizSettings_Quiz_Requiz_AfterEachQuiz_Max3 { get { return GetString(IdQuizSettings_Quiz_Requiz_AfterEachQuiz_Max3); } }
    public string QuizSettings_Speech_SpeechMode_None { get { return GetString(IdQuizSettings_Speech_SpeechMode_None); } }
    public string QuizSettings_Speech_SpeechMode_Question { get { return GetString(IdQuizSettings_Speech_SpeechMode_Question); } }
    public string QuizSettings_Speech_SpeechMode_Answer { get { return GetString(IdQuizSettings_Speech_SpeechMode_Answer); } }

    // Quiz and scores
    private const int IdQuiz_Status_Progress = 500;
    /// <summary>
    /// Block 500-516 covers quiz progress, answer dialogs and the start view scores.
    /// </summary>
    private const int IdQuiz_Status_Progress_Requiz = 501;
    private const int IdQuiz_Status_Progress_Requiz_Infinite = 502;
    private const int IdQuiz_General_Multiple_Answer_Status_No_Answers = 503;
    private const int IdQuiz_General_Multiple_Answer_Status_Some_Answers_One_Left = 504;
    private const int IdQuiz_General_Multiple_Answer_Status_Some_Answers_Several_Left = 505;
    private const int IdQuiz_General_Dialog_Wrong_Title = 506;
    private const int IdQuiz_General_Dialog_Wrong_Message = 507;
    private const int IdQuiz_General_Dialog_Right_But_Synonyms_Title = 508;
    private const int IdQuiz_General_Dialog_Right_But_Synonyms_Message = 509;
    private const int IdQuiz_Quit_Dialog_Warning_Title = 510;
    private const int IdQuiz_Quit_Dialog_Warning_Message = 511;
    private const int IdStart_ScorePanel_LastWeek = 512;
    private const int IdStart_ScorePanel_LastMonth = 513;
    private const int IdStart_ScorePanel_LastScoreNone = 514;
    private const int IdStart_ScorePanel_LastScoreOne = 515;
    private const int IdStart_ScorePanel_LastScoreMultiple = 516;

    /// <summary>{0}: word position, {1}: word count, {2}: quiz, {3}: quiz count, {4}: requiz part or empty.</summary>
    public string Quiz_Status_Progress { get { return GetString(IdQuiz_Status_Progress); } }

    /// <summary>Fills {4} of Quiz_Status_Progress; {0}: requiz, {1}: requiz count.</summary>
    public string Quiz_Status_Progress_Requiz { get { return GetString(IdQuiz_Status_Progress_Requiz); } }

    /// <summary>Fills {4} of Quiz_Status_Progress when requizzing has no limit; {0}: requiz.</summary>
    public string Quiz_Status_Progress_Requiz_Infinite { get { return GetString(IdQuiz_Status_Progress_Requiz_Infinite); } }

    /// <summary>The three answer status texts get {0}: total answers, {1}: answers left.</summary>
    public string Quiz_General_Multiple_Answer_Status_No_Answers { get { return GetString(IdQuiz_General_Multiple_Answer_Status_No_Answers); } }
    /// <summary>
    /// The English texts show that the placeholder numbers, not their order, decide what goes
    /// where. One_Left does not use {1}, and Several_Left puts {1} before {0}: with 3 answers in
    /// total and 2 left it reads "2 of 3 answers left."
    /// </summary>
    public string Quiz_General_Multiple_Answer_Status_Some_Answers_One_Left { get { return GetString(IdQuiz_General_Multiple_Answer_Status_Some_Answers_One_Left); } }
    public string Quiz_General_Multiple_Answer_Status_Some_Answers_Several_Left { get { return GetString(IdQuiz_General_Multiple_Answer_Status_Some_Answers_Several_Left); } }

    public string Quiz_General_Dialog_Wrong_Title { get { return GetString(IdQuiz_General_Dialog_Wrong_Title); } }

    /// <summary>{0}: the right answer(s).</summary>
    public string Quiz_General_Dialog_Wrong_Message { get { return GetString(IdQuiz_General_Dialog_Wrong_Message); } }

    public string Quiz_General_Dialog_Right_But_Synonyms_Title { get { return GetString(IdQuiz_General_Dialog_Right_But_Synonyms_Title); } }

    /// <summary>{0}: all right answers, one per line.</summary>
    public string Quiz_General_Dialog_Right_But_Synonyms_Message { get { return GetString(IdQuiz_General_Dialog_Right_But_Synonyms_Message); } }

    public string Quiz_Quit_Dialog_Warning_Title { get { return GetString(IdQuiz_Quit_Dialog_Warning_Title); } }
    public string Quiz_Quit_Dialog_Warning_Message { get { return GetString(IdQuiz_Quit_Dialog_Warning_Message); } }

    /// <summary>The score texts are joined with a space after LastWeek or LastMonth.</summary>
    public string Start_ScorePanel_LastWeek { get { return GetString(IdStart_ScorePanel_LastWeek); } }
    /// <summary>
    /// In English the combined text reads, for example, "Last week: 3 stars": LastWeek, a space,
    /// and LastScoreMultiple with {0} set to 3.
    /// </summary>
    public string Start_ScorePanel_LastMonth { get { return GetString(IdStart_ScorePanel_LastMonth); } }
    public string Start_ScorePanel_LastScoreNone { get { return GetString(IdStart_ScorePanel_LastScoreNone); } }
    public string Start_ScorePanel_LastScoreOne { get { return GetString(IdStart_ScorePanel_LastScoreOne); } }

    /// <summary>{0}: number of stars.</summary>
    public string Start_ScorePanel_LastScoreMultiple { get { return GetString(IdStart_ScorePanel_LastScoreMultiple); } }

    // Settings
    private const int IdSettingsLanguageAuto = 520;
    /// <summary>
    /// Block 520-532 covers the settings window, the update check options and the language list.
    /// </summary>
    private const int IdSettingsDialogClearRecentTitle = 521;
    private const int IdSettingsDialogClearRecentMessage = 522;
    private const int IdSettings_UpdateCheck_Never = 523;
    private const int IdSettings_UpdateCheck_OncePerDay = 524;
    private const int IdSettings_UpdateCheck_OncePerWeek = 525;
    private const int IdSettings_UpdateCheck_OncePerMonth = 526;
    private const int IdSoftwareUpdateCheck_Command_Check = 527;
    private const int IdSoftwareUpdateCheck_Status_Checking = 528;
    private const int IdSoftwareUpdateCheck_Status_UpToDate = 529;
    private const int IdSoftwareUpdateCheck_Status_UpdateFound = 530;
    private const int IdSoftwareUpdateCheck_Status_CheckFailed = 531;
    /// <summary>
    /// Unlike the other ids, this one's English text is one long string that
    /// CreateEnglishLanguageCodes builds, not a literal.
    /// </summary>
    private const int IdLanguageCodes = 532;

    public string SettingsLanguageAuto { get { return GetString(IdSettingsLanguageAuto); } }
    public string SettingsDialogClearRecentTitle { get { return GetString(IdSettingsDialogClearRecentTitle); } }
    public string SettingsDialogClearRecentMessage { get { return GetString(IdSettingsDialogClearRecentMessage); } }
    public string Settings_UpdateCheck_Never { get { return GetString(IdSettings_UpdateCheck_Never); } }
    public string Settings_UpdateCheck_OncePerDay { get { return GetString(IdSettings_UpdateCheck_OncePerDay); } }
    public string Settings_UpdateCheck_OncePerWeek { get { return GetString(IdSettings_UpdateCheck_OncePerWeek); } }
    public string Settings_UpdateCheck_OncePerMonth { get { return GetString(IdSettings_UpdateCheck_OncePerMonth); } }
    public string SoftwareUpdateCheck_Command_Check { get { return GetString(IdSoftwareUpdateCheck_Command_Check); } }
    public string SoftwareUpdateCheck_Status_Checking { get { return GetString(IdSoftwareUpdateCheck_Status_Checking); } }
    public string SoftwareUpdateCheck_Status_UpToDate { get { return GetString(IdSoftwareUpdateCheck_Status_UpToDate); } }
    public string SoftwareUpdateCheck_Status_UpdateFound { get { return GetString(IdSoftwareUpdateCheck_Status_UpdateFound); } }
    public string SoftwareUpdateCheck_Status_CheckFailed { get { return GetString(IdSoftwareUpdateCheck_Status_CheckFailed); } }

    /// <summary>
    /// Language names by code, parsed by LanguageCodeData: entries separated by ';', code and name
    /// by the first ','.
    /// </summary>
    public string LanguageCodes { get { return GetString(IdLanguageCodes); } }

    // Speech
    private const int IdSpeechSetting_VoiceFormat = 540;
    private const int IdSpeechSettings_DefaultSampleText = 541;
    private const int IdSpeechSettings_NoVoice = 542;
    /// <summary>
    /// Block 540-549. The seven speed texts run from slowest to fastest.
    /// </summary>
    private const int IdSpeechSettings_Speed_ExstremeSlow = 543;
    private const int IdSpeechSettings_Speed_VerySlow = 544;
    private const int IdSpeechSettings_Speed_Slow = 545;
    private const int IdSpeechSettings_Speed_Normal = 546;
    private const int IdSpeechSettings_Speed_Fast = 547;
    private const int IdSpeechSettings_Speed_VeryFast = 548;
    private const int IdSpeechSettings_Speed_ExstremelyFast = 549;

    /// <summary>{0}: language, {1}: voice name.</summary>
    public string SpeechSetting_VoiceFormat { get { return GetString(IdSpeechSetting_VoiceFormat); } }

    public string SpeechSettings_DefaultSampleText { get { return GetString(IdSpeechSettings_DefaultSampleText); } }
    public string SpeechSettings_NoVoice { get { return GetString(IdSpeechSettings_NoVoice); } }
    public string SpeechSettings_Speed_ExstremeSlow { get { return GetString(IdSpeechSettings_Speed_ExstremeSlow); } }
    public string SpeechSettings_Speed_VerySlow { get { return GetString(IdSpeechSettings_Speed_VerySlow); } }
    public string SpeechSettings_Speed_Slow { get { return GetString(IdSpeechSettings_Speed_Slow); } }
    public string SpeechSettings_Speed_Normal { get { return GetString(IdSpeechSettings_Speed_Normal); } }
    public string SpeechSettings_Speed_Fast { get { return GetString(IdSpeechSettings_Speed_Fast); } }
    public string SpeechSettings_Speed_VeryFast { get { return GetString(IdSpeechSettings_Speed_VeryFast); } }
    public string SpeechSettings_Speed_ExstremelyFast { get { return GetString(IdSpeechSettings_Speed_ExstremelyFast); } }

    #endregion

    #region English

    /// <summary>
    /// Link texts (tips, Key.*) use the TextLinkManager format "before&lt;tag&gt;link&lt;/&gt;after",
    /// where the tag is "minera-web", "minera-email", "settings" or an http(s) address.
    /// </summary>
    private static LangagueSet CreateEnglishSet()
    {
      // A dictionary is built first so each text can be written next to its id in any order. The
      // collection initializer calls Add, so a repeated id throws ArgumentException during type
      // initialization, and the Strings type then cannot be used at all.
      Dictionary<int, string> texts = new Dictionary<int, string>
      {
        // Ids fixed by callers
        { 86, "Loading..." },
        { 235, "Tip: You can turn these tips off in the <settings>settings</>." },
        { 236, "Tip: Live tiles can show words from your lists on the start screen. Turn them on in the <settings>settings</>." },
        { 299, "Tip: Hold the mouse over a button to see its keyboard shortcut." },
        { 314, "Tip: Spell checking can be turned on for each language in the <settings>settings</>." },
        { 237, "Tip: Questions or ideas? <minera-email>Send us an e-mail</>." },
        { 238, "Tip: Visit <minera-web>our homepage</> for news and more word lists." },
        { 365, "Tip: A word can have several answers. The quiz settings decide whether one of them is enough." },
        { 239, "Tip: Words you answer wrong can be asked again at the end of the quiz." },
        { IdTranslatorCredit, "The Vokabel team" },

        // General
        { IdAppName, "Vokabel" },
        { IdGeneralButtonCancel, "Cancel" },
        { IdGeneralButtonNo, "No" },
        { IdGeneralButtonOK, "OK" },
        { IdGeneralButtonYes, "Yes" },
        { IdDialog_Button_NoThanks, "No, thanks" },
        { IdDialog_Button_Yes, "Yes" },
        { IdDialog_SuggestReviewBody, "Do you like Vokabel? A short review in the Store helps other learners find it." },
        { IdDialog_SuggestReviewHeading, "Write a review?" },

        // About and support
        { IdAbout_Homepage_Url, "http://www.vokabel.example/" },
        { IdAbout_Support_Email, "support@vokabel.example" },
        { IdAbout_VersionInfo, "Version {0}" },
        { IdSupport_InstallLanguagePackLink, "http://www.vokabel.example/help/voices" },
        { Key.About_Fluent_Link, "The ribbon is built with the <http://www.vokabel.example/credits/fluent>Fluent ribbon library</>." },
        { Key.About_Translating_Info, "Would you like Vokabel in your language? <minera-email>Write to us</> and help translate it." },

        // Start view
        { _stringId_ActiveView_Menu, "Start" },
        { _stringId_ActiveView_CreateMenu, "New word list" },
        { _stringId_ActiveView_OpenMenu, "Open word list" },
        { _stringId_ActiveView_OpenExampleMenu, "Open an example list" },
        { _stringId_ActiveView_RecentFilesMenu, "Recent files" },
        { _stringId_ActiveView_FileTypeOpenFile, "Open {0}" },

        // Counts
        { StringId.LibraryNoBooksFoundCount, "No word lists found" },
        { StringId.LibraryOneBookFoundCount, "1 word list found" },
        { StringId.LibraryBooksFoundCount, "{0} word lists found" },
        { StringId.BookNoWordsFoundCount, "No words found" },
        { StringId.BookOneWordFoundCount, "1 word found" },
        { StringId.BookWordsFoundCount, "{0} words found" },

        // Document and editor
        { IdEditorWindowTitleWithFile, "{0} - Vokabel" },
        { IdDefaultFileFormat, "{0}-{1} {2}" },
        { IdDefaultSetting_Language0, "English" },
        { IdDefaultSetting_Language1, "German" },
        { IdExtensionVokabelGls, "gls" },
        { IdExtensionTxt, "txt" },
        { IdEditor_BusyMode_Idle, "Ready" },
        { IdEditor_BusyMode_Reading, "Opening file..." },
        { IdEditor_BusyMode_Saving, "Saving file..." },
        { IdEditor_Dialog_File_Open_Title, "Open word list" },
        { IdEditor_Dialog_File_Open_OpenButton, "Open" },
        { IdEditor_Dialog_File_Open_ErrorTitle, "Could not open file" },
        { IdEditor_Dialog_File_Open_ErrorMessage, "The file \"{0}\" could not be opened.\n\n{1}" },
        { IdEditor_Dialog_File_Save_Title, "Save word list" },
        { IdEditor_Dialog_File_Save_SaveButton, "Save" },
        { IdEditor_Dialog_File_Save_ErrorTitle, "Could not save file" },
        { IdEditor_Dialog_File_Save_ErrorMessage, "The file \"{0}\" could not be saved.\n\n{1}" },
        { IdEditor_Dialog_File_Save_ErrorMessageAndContinue, "The file \"{0}\" could not be saved.\n\n{1}\n\nDo you want to try again?" },
        { IdEditor_Dialog_File_Type_All, "All files" },
        { IdEditor_Dialog_File_Type_TextFile, "Text file" },
        { IdEditor_Dialog_File_Type_VokabelFile, "Vokabel word list" },
        { IdEditor_Dialog_Question_Save_Title, "Save changes?" },
        { IdEditor_Dialog_Question_Save, "The word list has changes that are not saved. Do you want to save them?" },
        { IdEditor_StatusBar_Edit_OneItem, "1 word" },
        { IdEditor_StatusBar_Edit_SeveralItems, "{0} words" },
        { IdEditor_StatusBar_Selection_Single, "1 of {0} words selected" },
        { IdEditor_StatusBar_Selection_Several, "{0} of {1} words selected" },
        { IdSharePropertyTitle, "Word list {0} - {1}" },
        { IdSharePropertyTitleWithComment, "Word list {0} - {1}: {2}" },
        { IdSharePropertyDescriptionLine1Author, "By {0}" },
        { IdEditor_SendEmail_Header, "Word list: {0}" },
        { IdEditor_SendEmail_Body, "The word list \"{0}\" is attached. Open it with Vokabel." },
        { IdKeyboard_Ctrl, "Ctrl" },
        { IdKeyboard_Shift, "Shift" },
        { IdKeyboard_Alt, "Alt" },
        { IdKeyboard_Delete, "Del" },
        { IdKeyboard_Enter, "Enter" },

        // Quiz settings
        { IdQuizSettings_Correction_CharacterCheck_All, "Check all characters" },
        { IdQuizSettings_Correction_CharacterCheck_LetterAndSpaces, "Check letters and spaces only" },
        { IdQuizSettings_Correction_CharacterCheck_OnlyLetters, "Check letters only" },
        { IdQuizSettings_Correction_SeveralAnswers_OneIsEnough, "One answer is enough" },
        { IdQuizSettings_Correction_SeveralAnswers_OneIsEnoughShowAnswer, "One answer is enough, then show the others" },
        { IdQuizSettings_Correction_SeveralAnswers_AllAnswersRequired, "All answers are needed" },
        { IdQuizSettings_Quiz_Flags_Never, "No flagged words" },
        { IdQuizSettings_Quiz_Flags_XPercent, "{0}% of the flagged words" },
        { IdQuizSettings_Quiz_Flags_Always, "All flagged words" },
        { IdQuizSettings_Quiz_MultipleQuestions_ShowNormal, "Show all questions in order" },
        { IdQuizSettings_Quiz_MultipleQuestions_ShowShuffled, "Show all questions shuffled" },
        { IdQuizSettings_Quiz_MultipleQuestions_ShowOne, "Show one question only" },
        { IdQuizSettings_Quiz_Order_Straight, "In list order" },
        { IdQuizSettings_Quiz_Order_Random, "Random order" },
        { IdQuizSettings_Quiz_Order_Backward, "Reverse order" },
        { IdQuizSettings_Quiz_Requiz_Never, "Never ask again" },
        { IdQuizSettings_Quiz_Requiz_AskImmediately, "Ask again right away" },
        { IdQuizSettings_Quiz_Requiz_AfterEachQuiz, "After each quiz, until all are right" },
        { IdQuizSettings_Quiz_Requiz_AfterEachQuiz_Max1, "After each quiz, at most once" },
        { IdQuizSettings_Quiz_Requiz_AfterEachQuiz_Max2, "After each quiz, at most twice" },
        { IdQuizSettings_Quiz_Requiz_AfterEachQuiz_Max3, "After each quiz, at most three times" },
        { IdQuizSettings_Speech_SpeechMode_None, "Off" },
        { IdQuizSettings_Speech_SpeechMode_Question, "Read the question aloud" },
        { IdQuizSettings_Speech_SpeechMode_Answer, "Read the answer aloud" },

        // Quiz and scores
        { IdQuiz_Status_Progress, "Word {0} of {1}, quiz {2} of {3}{4}" },
        { IdQuiz_Status_Progress_Requiz, ", repetition {0} of {1}" },
        { IdQuiz_Status_Progress_Requiz_Infinite, ", repetition {0}" },
        { IdQuiz_General_Multiple_Answer_Status_No_Answers, "This word has {0} answers." },
        { IdQuiz_General_Multiple_Answer_Status_Some_Answers_One_Left, "One of {0} answers left." },
        { IdQuiz_General_Multiple_Answer_Status_Some_Answers_Several_Left, "{1} of {0} answers left." },
        { IdQuiz_General_Dialog_Wrong_Title, "Wrong" },
        { IdQuiz_General_Dialog_Wrong_Message, "The right answer is: {0}" },
        { IdQuiz_General_Dialog_Right_But_Synonyms_Title, "Right" },
        { IdQuiz_General_Dialog_Right_But_Synonyms_Message, "Right! All answers are:\n{0}" },
        { IdQuiz_Quit_Dialog_Warning_Title, "Quit quiz?" },
        { IdQuiz_Quit_Dialog_Warning_Message, "The quiz is not finished yet. Do you want to quit anyway?" },
        { IdStart_ScorePanel_LastWeek, "Last week:" },
        { IdStart_ScorePanel_LastMonth, "Last month:" },
        { IdStart_ScorePanel_LastScoreNone, "no stars" },
        { IdStart_ScorePanel_LastScoreOne, "1 star" },
        { IdStart_ScorePanel_LastScoreMultiple, "{0} stars" },

        // Settings
        { IdSettingsLanguageAuto, "Automatic (system language)" },
        { IdSettingsDialogClearRecentTitle, "Clear recent files" },
        { IdSettingsDialogClearRecentMessage, "Do you want to clear the list of recent files?" },
        { IdSettings_UpdateCheck_Never, "Never" },
        { IdSettings_UpdateCheck_OncePerDay, "Once a day" },
        { IdSettings_UpdateCheck_OncePerWeek, "Once a week" },
        { IdSettings_UpdateCheck_OncePerMonth, "Once a month" },
        { IdSoftwareUpdateCheck_Command_Check, "Check for updates" },
        { IdSoftwareUpdateCheck_Status_Checking, "Checking for updates..." },
        { IdSoftwareUpdateCheck_Status_UpToDate, "Vokabel is up to date" },
        { IdSoftwareUpdateCheck_Status_UpdateFound, "A new version is available" },
        { IdSoftwareUpdateCheck_Status_CheckFailed, "The update check failed" },
        { IdLanguageCodes, CreateEnglishLanguageCodes() },

        // Speech
        { IdSpeechSetting_VoiceFormat, "{0} - {1}" },
        { IdSpeechSettings_DefaultSampleText, "This is how the selected voice sounds." },
        { IdSpeechSettings_NoVoice, "No voice" },
        { IdSpeechSettings_Speed_ExstremeSlow, "Extremely slow" },
        { IdSpeechSettings_Speed_VerySlow, "Very slow" },
        { IdSpeechSettings_Speed_Slow, "Slow" },
        { IdSpeechSettings_Speed_Normal, "Normal" },
        { IdSpeechSettings_Speed_Fast, "Fast" },
        { IdSpeechSettings_Speed_VeryFast, "Very fast" },
        { IdSpeechSettings_Speed_ExstremelyFast, "Extremely fast" },
      };

      // Runs after the literal texts, so the window texts go into the same dictionary under the
      // same uniqueness rule. Only the window text methods that have a body add anything.
      AddWindowTexts(texts);

      // LanguageCode and LanguageCultureCode are both "en", so FindSetPosition matches this set
      // for any code whose neutral part is "en".
      return new LangagueSet
      {
        LanguageCode = "en",
        LanguageCultureCode = "en",
        Strings = ToArray(texts)
      };
    }

    /// <summary>
    /// Text of LanguageCodes, e.g. "en,English;en-GB,English (United Kingdom)".
    /// </summary>
    private static string CreateEnglishLanguageCodes()
    {
      // Each entry is "code,name", and entries are joined with ';'. No name here contains ',' or
      // ';', so the first ',' of each entry always separates the code from the name.
      return string.Join(";", new string[]
      {
        "af,Afrikaans", "ar,Arabic", "ar-EG,Arabic (Egypt)", "ar-SA,Arabic (Saudi Arabia)",
        "bg,Bulgarian", "ca,Catalan", "cs,Czech", "da,Danish",
        "de,German", "de-AT,German (Austria)", "de-CH,German (Switzerland)", "de-DE,German (Germany)",
        "el,Greek", "en,English", "en-AU,English (Australia)", "en-CA,English (Canada)",
        "en-GB,English (United Kingdom)", "en-IE,English (Ireland)", "en-IN,English (India)", "en-US,English (United States)",
        "es,Spanish", "es-ES,Spanish (Spain)", "es-MX,Spanish (Mexico)", "et,Estonian",
        "fi,Finnish", "fr,French", "fr-CA,French (Canada)", "fr-CH,French (Switzerland)", "fr-FR,French (France)",
        "he,Hebrew", "hi,Hindi", "hr,Croatian", "hu,Hungarian", "id,Indonesian", "is,Icelandic",
        "it,Italian", "ja,Japanese", "ko,Korean", "lt,Lithuanian", "lv,Latvian", "nb,Norwegian (Bokmål)",
        "nl,Dutch", "nl-BE,Dutch (Belgium)", "nl-NL,Dutch (Netherlands)", "pl,Polish",
        "pt,Portuguese", "pt-BR,Portuguese (Brazil)", "pt-PT,Portuguese (Portugal)", "ro,Romanian",
        "ru,Russian", "sk,Slovak", "sl,Slovenian", "sr,Serbian", "sv,Swedish", "sv-SE,Swedish (Sweden)",
        "th,Thai", "tr,Turkish", "uk,Ukrainian", "vi,Vietnamese",
        "zh,Chinese", "zh-CN,Chinese (China)", "zh-HK,Chinese (Hong Kong)", "zh-TW,Chinese (Taiwan)"
      });
    }

    /// <summary>
    /// Places each text at its id; the ids in between get empty strings.
    /// </summary>
    private static string[] ToArray(Dictionary<int, string> texts)
    {
      // Starts at 0, so an empty dictionary gives an empty array, and every GetString call then
      // returns an empty string.
      int length = 0;

      foreach (int id in texts.Keys)
      {
        // The length becomes the highest id plus one; keys 1 and 3 give length 4. A negative id
        // never raises the length, and because the fill loop starts at 0, such a text is left out.
        length = Math.Max(length, id + 1);
      }

      // The size follows the highest id, not the number of texts, so a single very large id
      // enlarges the array of the whole set.
      string[] array = new string[length];

      // Every slot is assigned, and a slot without a text gets an empty string instead of staying
      // null. Keys 1 and 3 give an empty string, text 1, an empty string, text 3.
      for (int i = 0; i < length; i++)
      {
        string text;
        array[i] = texts.TryGetValue(i, out text) ? text : "";
      }

      return array;
    }

    #endregion
  }
}
