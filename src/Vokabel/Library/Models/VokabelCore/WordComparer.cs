/*
 * Sorts Words by a single column. Language 0 or 1 compares that WordUnit, and 2 compares the
 * comments as strings. Any other value throws when it indexes Words.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    using System;
    using System.Collections.Generic;

    public class WordComparer : IComparer<Word>
    {
        public readonly int Language;

        public WordComparer(int language)
        {
            this.Language = language;
        }

        public int Compare(Word x, Word y)
        {
            if (this.Language == 2)
            {
                return x.Comment.CompareTo(y.Comment);
            }
            else
            {
                return x.Words[this.Language].CompareTo(y.Words[this.Language]);
            }
        }
    }
}
