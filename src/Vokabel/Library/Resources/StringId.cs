namespace com.minera.Mvvm.Vokabel.Library.Resources
{
  /// <summary>
  /// Text ids for the zero/one/many counts shown by CountText. The texts live in the language sets
  /// of <see cref="Strings"/>; each "many" text is a format whose {0} receives the count.
  /// </summary>
  public static class StringId
  {
    /// <summary>Count text for an example library without any word lists.</summary>
    public const int LibraryNoBooksFoundCount = 700;

    /// <summary>Count text for an example library with one word list.</summary>
    public const int LibraryOneBookFoundCount = 701;

    /// <summary>Count text for several word lists; {0} is the count.</summary>
    public const int LibraryBooksFoundCount = 702;

    /// <summary>Count text for a word list without any words.</summary>
    public const int BookNoWordsFoundCount = 703;

    /// <summary>Count text for a word list with one word.</summary>
    public const int BookOneWordFoundCount = 704;

    /// <summary>Count text for several words; {0} is the count.</summary>
    public const int BookWordsFoundCount = 705;
  }
}
