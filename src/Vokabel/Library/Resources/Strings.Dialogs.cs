/*
 * Adds the dialog texts to the partial Strings class as three parallel lists. The first list holds
 * private int ids. The second has one read-only property per id that asks GetString for its text.
 * The third is AddDialogTexts, which puts an English text under every id into the dictionary it
 * receives. The three lists follow the same group order, and each id is used exactly once in each
 * list. The ids run without gaps from 1500 to 1597, well apart from the 700 to 705 ids of
 * StringId.
 */
using System.Collections.Generic;

namespace com.minera.Mvvm.Vokabel.Library.Resources
{
  /// <summary>
  /// Texts of the dialogs: the settings, quiz settings, voice settings, word list properties, about,
  /// file import, text import and example list windows. Ids 1500-1799.
  /// </summary>
  public partial class Strings
  {
    // Settings
    private const int IdSettings_Title = 1500;
    /// <summary>
    /// These are the settings window ids, 1500 to 1505. Every group continues the numbering of the
    /// group before it. An id inserted inside a group would therefore collide with the first id of
    /// the next group. A new id goes after 1597, or all later ids must move.
    /// </summary>
    private const int IdSettings_Language = 1501;
    private const int IdSettings_UpdateCheck = 1502;
    private const int IdSettings_OpenLastUsedFile = 1503;
    private const int IdSettings_ShowTips = 1504;
    private const int IdSettings_ShowSynonymButton = 1505;

    // Quiz settings
    private const int IdQuizSettings_Title = 1506;
    /// <summary>
    /// These are the quiz settings ids, 1506 to 1526. The Group_ ids (Quiz, Correction, Result,
    /// Speech) sit between the field ids and share their running numbers. Their texts are headings
    /// rather than field labels.
    /// </summary>
    private const int IdQuizSettings_Group_Quiz = 1507;
    private const int IdQuizSettings_Direction = 1508;
    private const int IdQuizSettings_QuizCount = 1509;
    private const int IdQuizSettings_QuestionCount = 1510;
    private const int IdQuizSettings_Order = 1511;
    private const int IdQuizSettings_Flags = 1512;
    private const int IdQuizSettings_Requiz = 1513;
    private const int IdQuizSettings_MultipleQuestions = 1514;
    private const int IdQuizSettings_Group_Correction = 1515;
    private const int IdQuizSettings_CheckCharacters = 1516;
    private const int IdQuizSettings_SeveralAnswers = 1517;
    private const int IdQuizSettings_CheckCase = 1518;
    private const int IdQuizSettings_ShowAnswerIfWrong = 1519;
    private const int IdQuizSettings_SoundIfRight = 1520;
    private const int IdQuizSettings_SoundIfWrong = 1521;
    private const int IdQuizSettings_Group_Result = 1522;
    private const int IdQuizSettings_FlagIfRight = 1523;
    private const int IdQuizSettings_UnflagIfWrong = 1524;
    private const int IdQuizSettings_Group_Speech = 1525;
    private const int IdQuizSettings_SpeechBrackets = 1526;

    // Speech settings
    private const int IdSpeechSettings_Title = 1527;
    /// <summary>
    /// These are the voice settings ids, 1527 to 1534. The prefix says SpeechSettings while the
    /// English title says voice. The const name, not the text, is what the property and the Add
    /// call key on.
    /// </summary>
    private const int IdSpeechSettings_Language = 1528;
    private const int IdSpeechSettings_Voice = 1529;
    private const int IdSpeechSettings_InstallVoicesLink = 1530;
    private const int IdSpeechSettings_Speed = 1531;
    private const int IdSpeechSettings_Volume = 1532;
    private const int IdSpeechSettings_SampleText = 1533;
    private const int IdSpeechSettings_Test = 1534;

    // Document properties
    private const int IdDocumentProperties_Title = 1535;
    /// <summary>
    /// These are the word list properties ids, 1535 to 1540. Language0 and Language1 count the two
    /// languages from zero, while their texts say first and second.
    /// </summary>
    private const int IdDocumentProperties_Author = 1536;
    private const int IdDocumentProperties_Comment = 1537;
    private const int IdDocumentProperties_Language0 = 1538;
    private const int IdDocumentProperties_Language1 = 1539;
    private const int IdDocumentProperties_Voice = 1540;

    // About
    private const int IdAbout_Title = 1541;
    /// <summary>
    /// These are the about window ids, 1541 and 1542, the smallest group in the file.
    /// </summary>
    private const int IdAbout_Translators = 1542;

    // Import of files
    private const int IdImport_Title = 1543;
    /// <summary>
    /// These are the file import ids, 1543 to 1555. Import_Start and TextImport_Finish (1584) are
    /// different ids, so the two can carry different texts even though both read Import in English.
    /// </summary>
    private const int IdImport_Hint = 1544;
    private const int IdImport_AddFiles = 1545;
    private const int IdImport_RemoveFile = 1546;
    private const int IdImport_Start = 1547;
    private const int IdImport_Reading = 1548;
    private const int IdImport_ResultTitle = 1549;
    private const int IdImport_FilesRead = 1550;
    private const int IdImport_FilesFailed = 1551;
    private const int IdImport_WordCount = 1552;
    private const int IdImport_AddWordsQuestion = 1553;
    private const int IdImport_RemoveStars = 1554;
    private const int IdImport_AddWords = 1555;

    // Text import wizard
    private const int IdTextImport_Title = 1556;
    /// <summary>
    /// These are the text import ids, 1556 to 1584, the largest group with 29 ids. The Mode_ ids
    /// name the three layouts, the Separator_ ids name the separator choices, and the Column_ ids
    /// are short headings. QuestionColumn, AnswerColumn and the Row ids label number inputs.
    /// </summary>
    private const int IdTextImport_Orientation = 1557;
    private const int IdTextImport_Mode_Column = 1558;
    private const int IdTextImport_Mode_Alternating = 1559;
    private const int IdTextImport_Mode_Group = 1560;
    private const int IdTextImport_Separator = 1561;
    private const int IdTextImport_Separator_Tab = 1562;
    private const int IdTextImport_Separator_Semicolon = 1563;
    private const int IdTextImport_Separator_Comma = 1564;
    private const int IdTextImport_Separator_Hyphen = 1565;
    private const int IdTextImport_Separator_Space = 1566;
    private const int IdTextImport_Separator_Custom = 1567;
    private const int IdTextImport_QuestionColumn = 1568;
    private const int IdTextImport_AnswerColumn = 1569;
    private const int IdTextImport_FirstQuestionRow = 1570;
    private const int IdTextImport_FirstAnswerRow = 1571;
    private const int IdTextImport_SecondQuestionRow = 1572;
    private const int IdTextImport_LastQuestionRow = 1573;
    private const int IdTextImport_Lines = 1574;
    private const int IdTextImport_Samples = 1575;
    private const int IdTextImport_Column_Row = 1576;
    private const int IdTextImport_Column_Use = 1577;
    private const int IdTextImport_Column_Text = 1578;
    private const int IdTextImport_Column_Question = 1579;
    private const int IdTextImport_Column_Answer = 1580;
    private const int IdTextImport_Line_QuestionAndAnswer = 1581;
    private const int IdTextImport_Previous = 1582;
    private const int IdTextImport_Next = 1583;
    private const int IdTextImport_Finish = 1584;

    // Example word lists
    private const int IdOpenExample_Title = 1585;
    /// <summary>
    /// These are the example list ids, 1585 to 1597. 1597 is the highest id in this file, so 1598
    /// is the next number after the file's range. The Status_ ids are the loading, failure, update
    /// and book loading messages.
    /// </summary>
    private const int IdOpenExample_Search = 1586;
    private const int IdOpenExample_Status_Loading = 1587;
    private const int IdOpenExample_Status_Failed = 1588;
    private const int IdOpenExample_Status_UpdateNeeded = 1589;
    private const int IdOpenExample_Status_LoadingBook = 1590;
    private const int IdOpenExample_SelectBook = 1591;
    /// <summary>
    /// The two language column ids are separate from DocumentProperties_Language0 and Language1,
    /// although the English wording matches apart from the colon.
    /// </summary>
    private const int IdOpenExample_Column_Language0 = 1592;
    private const int IdOpenExample_Column_Language1 = 1593;
    private const int IdOpenExample_Column_Author = 1594;
    private const int IdOpenExample_Column_Comment = 1595;
    private const int IdOpenExample_Column_Words = 1596;
    private const int IdOpenExample_Open = 1597;

    /// <summary>
    /// Each property calls GetString with its id on every read and keeps no copy, so it returns
    /// whatever GetString gives at that moment. A property's name is its const's name without the
    /// Id prefix. If a line is copied and its id is left unchanged, the property shows another text
    /// and raises no error.
    /// </summary>
    public string Settings_Title { get { return GetString(IdSettings_Title); } }
    public string Settings_Language { get { return GetString(IdSettings_Language); } }
    public string Settings_UpdateCheck { get { return GetString(IdSettings_UpdateCheck); } }
    public string Settings_OpenLastUsedFile { get { return GetString(IdSettings_OpenLastUsedFile); } }
    public string Settings_ShowTips { get { return GetString(IdSettings_ShowTips); } }
    public string Settings_ShowSynonymButton { get { return GetString(IdSettings_ShowSynonymButton); } }

    /// <summary>
    /// These are the quiz settings texts, in the same order as their ids; the Group_ properties
    /// return the headings.
    /// </summary>
    public string QuizSettings_Title { get { return GetString(IdQuizSettings_Title); } }
    public string QuizSettings_Group_Quiz { get { return GetString(IdQuizSettings_Group_Quiz); } }
    public string QuizSettings_Direction { get { return GetString(IdQuizSettings_Direction); } }
    public string QuizSettings_QuizCount { get { return GetString(IdQuizSettings_QuizCount); } }
    public string QuizSettings_QuestionCount { get { return GetString(IdQuizSettings_QuestionCount); } }
    public string QuizSettings_Order { get { return GetString(IdQuizSettings_Order); } }
    public string QuizSettings_Flags { get { return GetString(IdQuizSettings_Flags); } }
    public string QuizSettings_Requiz { get { return GetString(IdQuizSettings_Requiz); } }
    public string QuizSettings_MultipleQuestions { get { return GetString(IdQuizSettings_MultipleQuestions); } }
    public string QuizSettings_Group_Correction { get { return GetString(IdQuizSettings_Group_Correction); } }
    public string QuizSettings_CheckCharacters { get { return GetString(IdQuizSettings_CheckCharacters); } }
    public string QuizSettings_SeveralAnswers { get { return GetString(IdQuizSettings_SeveralAnswers); } }
    public string QuizSettings_CheckCase { get { return GetString(IdQuizSettings_CheckCase); } }
    public string QuizSettings_ShowAnswerIfWrong { get { return GetString(IdQuizSettings_ShowAnswerIfWrong); } }
    public string QuizSettings_SoundIfRight { get { return GetString(IdQuizSettings_SoundIfRight); } }
    public string QuizSettings_SoundIfWrong { get { return GetString(IdQuizSettings_SoundIfWrong); } }
    public string QuizSettings_Group_Result { get { return GetString(IdQuizSettings_Group_Result); } }
    public string QuizSettings_FlagIfRight { get { return GetString(IdQuizSettings_FlagIfRight); } }
    public string QuizSettings_UnflagIfWrong { get { return GetString(IdQuizSettings_UnflagIfWrong); } }
    public string QuizSettings_Group_Speech { get { return GetString(IdQuizSettings_Group_Speech); } }
    public string QuizSettings_SpeechBrackets { get { return GetString(IdQuizSettings_SpeechBrackets); } }

    /// <summary>
    /// These are the voice settings texts. Each getter passes only its own constant, so reordering
    /// these lines changes nothing.
    /// </summary>
    public string SpeechSettings_Title { get { return GetString(IdSpeechSettings_Title); } }
    public string SpeechSettings_Language { get { return GetString(IdSpeechSettings_Language); } }
    public string SpeechSettings_Voice { get { return GetString(IdSpeechSettings_Voice); } }
    public string SpeechSettings_InstallVoicesLink { get { return GetString(IdSpeechSettings_InstallVoicesLink); } }
    public string SpeechSettings_Speed { get { return GetString(IdSpeechSettings_Speed); } }
    public string SpeechSettings_Volume { get { return GetString(IdSpeechSettings_Volume); } }
    public string SpeechSettings_SampleText { get { return GetString(IdSpeechSettings_SampleText); } }
    public string SpeechSettings_Test { get { return GetString(IdSpeechSettings_Test); } }

    /// <summary>
    /// These are the word list properties texts, ids 1535 to 1540.
    /// </summary>
    public string DocumentProperties_Title { get { return GetString(IdDocumentProperties_Title); } }
    public string DocumentProperties_Author { get { return GetString(IdDocumentProperties_Author); } }
    public string DocumentProperties_Comment { get { return GetString(IdDocumentProperties_Comment); } }
    public string DocumentProperties_Language0 { get { return GetString(IdDocumentProperties_Language0); } }
    public string DocumentProperties_Language1 { get { return GetString(IdDocumentProperties_Language1); } }
    public string DocumentProperties_Voice { get { return GetString(IdDocumentProperties_Voice); } }

    /// <summary>
    /// These are the about texts, ids 1541 and 1542.
    /// </summary>
    public string About_Title { get { return GetString(IdAbout_Title); } }
    public string About_Translators { get { return GetString(IdAbout_Translators); } }

    /// <summary>
    /// These are the file import texts. Import_Title and Import_ResultTitle are two titles with
    /// their own ids, 1543 and 1549.
    /// </summary>
    public string Import_Title { get { return GetString(IdImport_Title); } }
    public string Import_Hint { get { return GetString(IdImport_Hint); } }
    public string Import_AddFiles { get { return GetString(IdImport_AddFiles); } }
    public string Import_RemoveFile { get { return GetString(IdImport_RemoveFile); } }
    public string Import_Start { get { return GetString(IdImport_Start); } }
    public string Import_Reading { get { return GetString(IdImport_Reading); } }
    public string Import_ResultTitle { get { return GetString(IdImport_ResultTitle); } }
    public string Import_FilesRead { get { return GetString(IdImport_FilesRead); } }
    public string Import_FilesFailed { get { return GetString(IdImport_FilesFailed); } }
    public string Import_WordCount { get { return GetString(IdImport_WordCount); } }
    public string Import_AddWordsQuestion { get { return GetString(IdImport_AddWordsQuestion); } }
    public string Import_RemoveStars { get { return GetString(IdImport_RemoveStars); } }
    public string Import_AddWords { get { return GetString(IdImport_AddWords); } }

    /// <summary>
    /// These are the text import texts: 29 properties for the 29 ids 1556 to 1584.
    /// </summary>
    public string TextImport_Title { get { return GetString(IdTextImport_Title); } }
    public string TextImport_Orientation { get { return GetString(IdTextImport_Orientation); } }
    public string TextImport_Mode_Column { get { return GetString(IdTextImport_Mode_Column); } }
    public string TextImport_Mode_Alternating { get { return GetString(IdTextImport_Mode_Alternating); } }
    public string TextImport_Mode_Group { get { return GetString(IdTextImport_Mode_Group); } }
    public string TextImport_Separator { get { return GetString(IdTextImport_Separator); } }
    public string TextImport_Separator_Tab { get { return GetString(IdTextImport_Separator_Tab); } }
    public string TextImport_Separator_Semicolon { get { return GetString(IdTextImport_Separator_Semicolon); } }
    public string TextImport_Separator_Comma { get { return GetString(IdTextImport_Separator_Comma); } }
    public string TextImport_Separator_Hyphen { get { return GetString(IdTextImport_Separator_Hyphen); } }
    public string TextImport_Separator_Space { get { return GetString(IdTextImport_Separator_Space); } }
    public string TextImport_Separator_Custom { get { return GetString(IdTextImport_Separator_Custom); } }
    public string TextImport_QuestionColumn { get { return GetString(IdTextImport_QuestionColumn); } }
    public string TextImport_AnswerColumn { get { return GetString(IdTextImport_AnswerColumn); } }
    public string TextImport_FirstQuestionRow { get { return GetString(IdTextImport_FirstQuestionRow); } }
    public string TextImport_FirstAnswerRow { get { return GetString(IdTextImport_FirstAnswerRow); } }
    public string TextImport_SecondQuestionRow { get { return GetString(IdTextImport_SecondQuestionRow); } }
    public string TextImport_LastQuestionRow { get { return GetString(IdTextImport_LastQuestionRow); } }
    public string TextImport_Lines { get { return GetString(IdTextImport_Lines); } }
    public string TextImport_Samples { get { return GetString(IdTextImport_Samples); } }
    public string TextImport_Column_Row { get { return GetString(IdTextImport_Column_Row); } }
    public string TextImport_Column_Use { get { return GetString(IdTextImport_Column_Use); } }
    public string TextImport_Column_Text { get { return GetString(IdTextImport_Column_Text); } }
    public string TextImport_Column_Question { get { return GetString(IdTextImport_Column_Question); } }
    public string TextImport_Column_Answer { get { return GetString(IdTextImport_Column_Answer); } }
    public string TextImport_Line_QuestionAndAnswer { get { return GetString(IdTextImport_Line_QuestionAndAnswer); } }
    public string TextImport_Previous { get { return GetString(IdTextImport_Previous); } }
    public string TextImport_Next { get { return GetString(IdTextImport_Next); } }
    public string TextImport_Finish { get { return GetString(IdTextImport_Finish); } }

    /// <summary>
    /// These are the example list texts, ids 1585 to 1597.
    /// </summary>
    public string OpenExample_Title { get { return GetString(IdOpenExample_Title); } }
    public string OpenExample_Search { get { return GetString(IdOpenExample_Search); } }
    public string OpenExample_Status_Loading { get { return GetString(IdOpenExample_Status_Loading); } }
    public string OpenExample_Status_Failed { get { return GetString(IdOpenExample_Status_Failed); } }
    public string OpenExample_Status_UpdateNeeded { get { return GetString(IdOpenExample_Status_UpdateNeeded); } }
    public string OpenExample_Status_LoadingBook { get { return GetString(IdOpenExample_Status_LoadingBook); } }
    public string OpenExample_SelectBook { get { return GetString(IdOpenExample_SelectBook); } }
    public string OpenExample_Column_Language0 { get { return GetString(IdOpenExample_Column_Language0); } }
    public string OpenExample_Column_Language1 { get { return GetString(IdOpenExample_Column_Language1); } }
    public string OpenExample_Column_Author { get { return GetString(IdOpenExample_Column_Author); } }
    public string OpenExample_Column_Comment { get { return GetString(IdOpenExample_Column_Comment); } }
    public string OpenExample_Column_Words { get { return GetString(IdOpenExample_Column_Words); } }
    /// <summary>
    /// This is the last property. Every const above has exactly one property, 98 in all.
    /// </summary>
    public string OpenExample_Open { get { return GetString(IdOpenExample_Open); } }

    /// <summary>
    /// Puts every id of this file into texts, paired with its English text. Dictionary.Add throws
    /// ArgumentException when the key is already present. So the same id added twice, either here
    /// or earlier by other code filling the same dictionary, ends this method at that call and
    /// leaves the later texts out. An id whose Add line is missing has no entry in the dictionary
    /// at all.
    /// </summary>
    static partial void AddDialogTexts(Dictionary<int, string> texts)
    {
      // Settings
      texts.Add(IdSettings_Title, "Settings");
      // Texts of fields that take a value end with a colon, as Language and UpdateCheck do. Option
      // texts such as OpenLastUsedFile and ShowTips have no colon.
      texts.Add(IdSettings_Language, "Language of the program:");
      texts.Add(IdSettings_UpdateCheck, "Look for a new version:");
      texts.Add(IdSettings_OpenLastUsedFile, "Open the last used word list on start");
      texts.Add(IdSettings_ShowTips, "Show tips on start");
      texts.Add(IdSettings_ShowSynonymButton, "Show the button for adding synonyms");

      // Quiz settings
      texts.Add(IdQuizSettings_Title, "Quiz settings");
      // The group headings Quiz, Correction, After the quiz and Speech have no colon, unlike the
      // field labels around them.
      texts.Add(IdQuizSettings_Group_Quiz, "Quiz");
      texts.Add(IdQuizSettings_Direction, "Direction:");
      texts.Add(IdQuizSettings_QuizCount, "Number of quizzes:");
      texts.Add(IdQuizSettings_QuestionCount, "Words per quiz:");
      texts.Add(IdQuizSettings_Order, "Order of the words:");
      texts.Add(IdQuizSettings_Flags, "Flagged words:");
      texts.Add(IdQuizSettings_Requiz, "Words answered wrong:");
      texts.Add(IdQuizSettings_MultipleQuestions, "Words with several questions:");
      texts.Add(IdQuizSettings_Group_Correction, "Correction");
      texts.Add(IdQuizSettings_CheckCharacters, "Characters to check:");
      texts.Add(IdQuizSettings_SeveralAnswers, "Words with several answers:");
      texts.Add(IdQuizSettings_CheckCase, "Tell upper and lower case apart");
      texts.Add(IdQuizSettings_ShowAnswerIfWrong, "Show the right answer after a wrong one");
      texts.Add(IdQuizSettings_SoundIfRight, "Play a sound for a right answer");
      texts.Add(IdQuizSettings_SoundIfWrong, "Play a sound for a wrong answer");
      texts.Add(IdQuizSettings_Group_Result, "After the quiz");
      texts.Add(IdQuizSettings_FlagIfRight, "Flag the words that were only answered right");
      texts.Add(IdQuizSettings_UnflagIfWrong, "Remove the flag from words answered wrong");
      texts.Add(IdQuizSettings_Group_Speech, "Speech");
      texts.Add(IdQuizSettings_SpeechBrackets, "Also read the text in brackets");

      // Speech settings
      texts.Add(IdSpeechSettings_Title, "Voice settings");
      // The Test id carries the text Play; the text, not the name of the id, is what a caller
      // receives.
      texts.Add(IdSpeechSettings_Language, "Language:");
      texts.Add(IdSpeechSettings_Voice, "Voice:");
      texts.Add(IdSpeechSettings_InstallVoicesLink, "How do I install more voices?");
      texts.Add(IdSpeechSettings_Speed, "Speed:");
      texts.Add(IdSpeechSettings_Volume, "Volume:");
      texts.Add(IdSpeechSettings_SampleText, "Text to try the voice with:");
      texts.Add(IdSpeechSettings_Test, "Play");

      // Document properties
      texts.Add(IdDocumentProperties_Title, "Word list properties");
      // Voice ends with three dots instead of a colon, unlike the other texts of this group.
      texts.Add(IdDocumentProperties_Author, "Author:");
      texts.Add(IdDocumentProperties_Comment, "Comment:");
      texts.Add(IdDocumentProperties_Language0, "First language:");
      texts.Add(IdDocumentProperties_Language1, "Second language:");
      texts.Add(IdDocumentProperties_Voice, "Voice...");

      // About
      texts.Add(IdAbout_Title, "About Vokabel");
      // The about title holds its whole wording in one text and has no placeholder to fill.
      texts.Add(IdAbout_Translators, "Translations");

      // Import of files
      texts.Add(IdImport_Title, "Import words from files");
      // None of the import texts has a {0} placeholder like the StringId count texts, so no number
      // is formatted into them.
      texts.Add(IdImport_Hint, "Add word lists or text files, or drag them onto the list below.");
      texts.Add(IdImport_AddFiles, "Add files...");
      texts.Add(IdImport_RemoveFile, "Remove");
      texts.Add(IdImport_Start, "Import");
      texts.Add(IdImport_Reading, "Reading the files...");
      texts.Add(IdImport_ResultTitle, "Import finished");
      texts.Add(IdImport_FilesRead, "Files read:");
      texts.Add(IdImport_FilesFailed, "Files that could not be read:");
      texts.Add(IdImport_WordCount, "Words found:");
      texts.Add(IdImport_AddWordsQuestion, "Add the words found to the word list?");
      texts.Add(IdImport_RemoveStars, "Remove the flags from the added words");
      texts.Add(IdImport_AddWords, "Add words");

      // Text import wizard
      texts.Add(IdTextImport_Title, "Import text");
      texts.Add(IdTextImport_Orientation, "How are the words laid out in the text?");
      // The three mode texts each describe a whole layout, so they are much longer than the other
      // labels of the wizard.
      texts.Add(IdTextImport_Mode_Column, "In columns: question and answer on the same line, split by a separator");
      texts.Add(IdTextImport_Mode_Alternating, "In rows: a line with the question, then a line with the answer");
      texts.Add(IdTextImport_Mode_Group, "In blocks: first all the questions, then all the answers");
      texts.Add(IdTextImport_Separator, "Separator:");
      texts.Add(IdTextImport_Separator_Tab, "Tab");
      // The semicolon, comma and hyphen texts show their character in brackets with a space on
      // each side; tab and space are named only in words.
      texts.Add(IdTextImport_Separator_Semicolon, "Semicolon ( ; )");
      texts.Add(IdTextImport_Separator_Comma, "Comma ( , )");
      texts.Add(IdTextImport_Separator_Hyphen, "Hyphen ( - )");
      texts.Add(IdTextImport_Separator_Space, "Space");
      texts.Add(IdTextImport_Separator_Custom, "Other:");
      texts.Add(IdTextImport_QuestionColumn, "Column of the question:");
      texts.Add(IdTextImport_AnswerColumn, "Column of the answer:");
      texts.Add(IdTextImport_FirstQuestionRow, "Line of the first question:");
      texts.Add(IdTextImport_FirstAnswerRow, "Line of the first answer:");
      texts.Add(IdTextImport_SecondQuestionRow, "Line of the second question:");
      texts.Add(IdTextImport_LastQuestionRow, "Line of the last question:");
      texts.Add(IdTextImport_Lines, "Text");
      texts.Add(IdTextImport_Samples, "Words to import");
      texts.Add(IdTextImport_Column_Row, "Line");
      texts.Add(IdTextImport_Column_Use, "Used as");
      texts.Add(IdTextImport_Column_Text, "Text");
      texts.Add(IdTextImport_Column_Question, "Question");
      texts.Add(IdTextImport_Column_Answer, "Answer");
      texts.Add(IdTextImport_Line_QuestionAndAnswer, "Question and answer");
      // The arrows of the back and next texts are part of the texts themselves.
      texts.Add(IdTextImport_Previous, "< Back");
      texts.Add(IdTextImport_Next, "Next >");
      texts.Add(IdTextImport_Finish, "Import");

      // Example word lists
      texts.Add(IdOpenExample_Title, "Open an example word list");
      texts.Add(IdOpenExample_Search, "Search:");
      // The status texts and the SelectBook text end in a full stop or three dots, unlike the
      // column headings that follow.
      texts.Add(IdOpenExample_Status_Loading, "Loading the list of examples...");
      texts.Add(IdOpenExample_Status_Failed, "The list of examples could not be loaded. Check the connection to the internet.");
      texts.Add(IdOpenExample_Status_UpdateNeeded, "The examples need a newer version of Vokabel.");
      texts.Add(IdOpenExample_Status_LoadingBook, "Loading the word list...");
      texts.Add(IdOpenExample_SelectBook, "Select a word list to see its words.");
      texts.Add(IdOpenExample_Column_Language0, "First language");
      texts.Add(IdOpenExample_Column_Language1, "Second language");
      texts.Add(IdOpenExample_Column_Author, "Author");
      texts.Add(IdOpenExample_Column_Comment, "Comment");
      texts.Add(IdOpenExample_Column_Words, "Words");
      // This is the last text added, and its id 1597 is the highest in the file.
      texts.Add(IdOpenExample_Open, "Open");
    }
  }
}
