/*
 * Supplies the English texts of the quiz windows and the quiz result window. Each text has a
 * private id constant, a read-only property that looks the id up through GetString in whichever
 * language set is active, and an entry that AddQuizTexts adds while the English set is built. A
 * text reaches the screen only when its constant, its property and its Add call use the same id. A
 * property whose id has no entry returns an empty string.
 */
using System.Collections.Generic;

namespace com.minera.Mvvm.Vokabel.Library.Resources
{
  /// <summary>
  /// Texts of the quiz windows and the quiz result window (ids 1300-1499).
  /// </summary>
  public partial class Strings
  {
    /// <summary>
    /// Ids 1300-1321 run without gaps, and a new quiz text takes the next free id. Every id must be
    /// unique across the whole dictionary the English set is built from: Dictionary.Add throws
    /// ArgumentException on a repeated key, and here that happens while the Strings type is being
    /// initialized.
    /// </summary>
    private const int IdQuiz_Normal_Title = 1300;
    private const int IdQuiz_FlashCard_Title = 1301;
    private const int IdQuiz_Hangman_Title = 1302;
    private const int IdQuiz_Anagram_Title = 1303;
    private const int IdQuiz_MultipleChoice_Title = 1304;
    private const int IdQuiz_Button_Speak = 1305;
    private const int IdQuiz_Button_Close = 1306;
    private const int IdQuiz_Score_Right = 1307;
    private const int IdQuiz_Score_Wrong = 1308;
    private const int IdQuiz_Normal_Button_Answer = 1309;
    private const int IdQuiz_FlashCard_Button_Turn = 1310;
    private const int IdQuiz_FlashCard_Button_Right = 1311;
    private const int IdQuiz_FlashCard_Button_Wrong = 1312;
    private const int IdQuiz_Hangman_Hint = 1313;
    private const int IdQuiz_Anagram_Hint = 1314;
    private const int IdQuiz_MultipleChoice_Hint = 1315;
    private const int IdQuizResult_Title = 1316;
    private const int IdQuizResult_Tab_AllWords = 1317;
    private const int IdQuizResult_Right = 1318;
    private const int IdQuizResult_Wrong = 1319;
    private const int IdQuizResult_NotAnswered = 1320;
    private const int IdQuizResult_StarChange = 1321;

    /// <summary>
    /// Each property calls GetString on every read and caches nothing, so the next read after a
    /// language switch returns the new set's text. Nothing here raises a property change; only
    /// OnActiveLanguageChanged signals the switch.
    /// </summary>
    public string Quiz_Normal_Title { get { return GetString(IdQuiz_Normal_Title); } }
    public string Quiz_FlashCard_Title { get { return GetString(IdQuiz_FlashCard_Title); } }
    public string Quiz_Hangman_Title { get { return GetString(IdQuiz_Hangman_Title); } }
    public string Quiz_Anagram_Title { get { return GetString(IdQuiz_Anagram_Title); } }
    public string Quiz_MultipleChoice_Title { get { return GetString(IdQuiz_MultipleChoice_Title); } }
    public string Quiz_Button_Speak { get { return GetString(IdQuiz_Button_Speak); } }
    public string Quiz_Button_Close { get { return GetString(IdQuiz_Button_Close); } }
    public string Quiz_Score_Right { get { return GetString(IdQuiz_Score_Right); } }
    public string Quiz_Score_Wrong { get { return GetString(IdQuiz_Score_Wrong); } }
    public string Quiz_Normal_Button_Answer { get { return GetString(IdQuiz_Normal_Button_Answer); } }
    public string Quiz_FlashCard_Button_Turn { get { return GetString(IdQuiz_FlashCard_Button_Turn); } }
    public string Quiz_FlashCard_Button_Right { get { return GetString(IdQuiz_FlashCard_Button_Right); } }
    public string Quiz_FlashCard_Button_Wrong { get { return GetString(IdQuiz_FlashCard_Button_Wrong); } }
    public string Quiz_Hangman_Hint { get { return GetString(IdQuiz_Hangman_Hint); } }
    public string Quiz_Anagram_Hint { get { return GetString(IdQuiz_Anagram_Hint); } }
    public string Quiz_MultipleChoice_Hint { get { return GetString(IdQuiz_MultipleChoice_Hint); } }
    public string QuizResult_Title { get { return GetString(IdQuizResult_Title); } }
    public string QuizResult_Tab_AllWords { get { return GetString(IdQuizResult_Tab_AllWords); } }
    public string QuizResult_Right { get { return GetString(IdQuizResult_Right); } }
    public string QuizResult_Wrong { get { return GetString(IdQuizResult_Wrong); } }
    public string QuizResult_NotAnswered { get { return GetString(IdQuizResult_NotAnswered); } }
    public string QuizResult_StarChange { get { return GetString(IdQuizResult_StarChange); } }

    /// <summary>
    /// Implements a partial method that AddWindowTexts calls while the English set is built.
    /// Because it is a static partial void, removing this body would make that call vanish
    /// silently, and every quiz property would then return an empty string.
    /// </summary>
    static partial void AddQuizTexts(Dictionary<int, string> texts)
    {
      // The key hints in parentheses, such as F5 or 1 to 4, are part of the label text itself;
      // nothing in this method binds a key.
      texts.Add(IdQuiz_Normal_Title, "Quiz");
      texts.Add(IdQuiz_FlashCard_Title, "Flash cards");
      texts.Add(IdQuiz_Hangman_Title, "Hangman");
      texts.Add(IdQuiz_Anagram_Title, "Anagram");
      texts.Add(IdQuiz_MultipleChoice_Title, "Multiple choice");
      texts.Add(IdQuiz_Button_Speak, "Speak (F5)");
      texts.Add(IdQuiz_Button_Close, "Close");
      texts.Add(IdQuiz_Score_Right, "Right:");
      texts.Add(IdQuiz_Score_Wrong, "Wrong:");
      texts.Add(IdQuiz_Normal_Button_Answer, "Answer");
      texts.Add(IdQuiz_FlashCard_Button_Turn, "Turn the card (3)");
      texts.Add(IdQuiz_FlashCard_Button_Right, "I knew it (1)");
      texts.Add(IdQuiz_FlashCard_Button_Wrong, "I did not know it (2)");
      texts.Add(IdQuiz_Hangman_Hint, "Type letters to guess the answer.");
      texts.Add(IdQuiz_Anagram_Hint, "Pick the letters in the right order: click them, or type the letter or its number.");
      texts.Add(IdQuiz_MultipleChoice_Hint, "Pick the right answer: click it or press 1 to 4.");
      texts.Add(IdQuizResult_Title, "Quiz result");
      texts.Add(IdQuizResult_Tab_AllWords, "All words");
      texts.Add(IdQuizResult_Right, "Right");
      texts.Add(IdQuizResult_Wrong, "Wrong");
      texts.Add(IdQuizResult_NotAnswered, "Not answered");
      texts.Add(IdQuizResult_StarChange, "Stars changed:");
    }
  }
}
