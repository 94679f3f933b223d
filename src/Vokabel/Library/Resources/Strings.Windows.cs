using System.Collections.Generic;

namespace com.minera.Mvvm.Vokabel.Library.Resources
{
  /// <summary>
  /// The texts that the windows show: each group of windows keeps its texts in a file of its own.
  /// Ids: editor 1000-1299, quizzes and results 1300-1499, the other windows 1500-1799.
  /// </summary>
  public partial class Strings
  {
    private static void AddWindowTexts(Dictionary<int, string> texts)
    {
      AddEditorTexts(texts);
      AddQuizTexts(texts);
      AddDialogTexts(texts);
    }

    static partial void AddEditorTexts(Dictionary<int, string> texts);

    static partial void AddQuizTexts(Dictionary<int, string> texts);

    static partial void AddDialogTexts(Dictionary<int, string> texts);
  }
}
