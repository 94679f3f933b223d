/*
 * Text helpers, mostly written as string and char extensions. Two scanners walk a string one
 * UTF-16 char at a time and stop at the first char their predicate accepts; an empty string
 * returns false. Each predicate is a fixed chain of code-point values and ranges. Every char
 * accepted by IsCharactersThatNeedsToBeDrawnInAWord is also accepted by IsRightToLeftCharacter, so
 * the second test is the narrower one. SplitToGraphemes uses StringInfo to cut a string into text
 * elements, keeping combined sequences whole.
 */
using System.Collections.Generic;
using System.Globalization;

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public static class LanguageHelper
    {
        /// <summary>
        /// Checks single chars, so characters outside the Basic Multilingual Plane arrive as
        /// surrogate halves, and no range here accepts those.
        /// </summary>
        public static bool ContainsRightToLeftCharacter(this string text)
        {
            foreach (char c in text)
            {
                if (c.IsRightToLeftCharacter())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Each text element becomes one list entry, so an e followed by a combining acute accent
        /// yields one entry, not two; an empty string yields an empty list.
        /// </summary>
        public static List<string> SplitToGraphemes(this string text)
        {
            List<string> OutList = new List<string>();
            TextElementEnumerator enumerator = StringInfo.GetTextElementEnumerator(text);
            while (enumerator.MoveNext())
            {
                string CurText = enumerator.GetTextElement();
                OutList.Add(CurText);
            }

            return OutList;
        }

        /// <summary>
        /// Each listed value or inclusive range returns true; single-value ranges such as 0x0824 to
        /// 0x0824 act as plain equality tests.
        /// </summary>
        public static bool IsRightToLeftCharacter(this char ch)
        {
            if (ch == 0x05BE ||
                     ch == 0x05C0 ||
                     ch == 0x05C3 ||
                     ch == 0x05C6 ||
                     (0x05D0 <= ch && ch <= 0x05F4) ||
                     ch == 0x0608 ||
                     ch == 0x060B ||
                     ch == 0x060D ||
                     (0x061B <= ch && ch <= 0x064A) ||
                     (0x066D <= ch && ch <= 0x066F) ||
                     (0x0671 <= ch && ch <= 0x06D5) ||
                     ch == 0x06E5 ||
                     ch == 0x06E6 ||
                     ch == 0x06EE ||
                     ch == 0x06EF ||
                     (0x06FA <= ch && ch <= 0x070D) ||
                     ch == 0x0710 ||
                     (0x0712 <= ch && ch <= 0x072F) ||
                     (0x074D <= ch && ch <= 0x07A5) ||
                     (0x07B1 <= ch && ch <= 0x07EA) ||
                     (0x07F4 <= ch && ch <= 0x07F5) ||
                     (0x07FA <= ch && ch <= 0x0815) ||
                     (ch == 0x081A) ||
                     (0x0824 <= ch && ch <= 0x0824) ||
                     (0x0828 <= ch && ch <= 0x0828) ||
                     (0x0830 <= ch && ch <= 0x0858) ||
                     ch == 0x085E ||
                     ch == 0x200F || // RLM
                     ch == 0xFB1D ||
                     (0xFB1F <= ch && ch <= 0xFB28) ||
                     (0xFB2A <= ch && ch <= 0xFD3D) ||
                     (0xFD50 <= ch && ch <= 0xFDFC) ||
                     (0xFE70 <= ch && ch <= 0xFEFC))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Uses the same early-exit scan as ContainsRightToLeftCharacter but with the narrower
        /// predicate, so a string can contain right-to-left chars and still return false here.
        /// </summary>
        public static bool ContainsCharactersThatNeedsToBeDrawnInAWord(this string text)
        {
            foreach (char c in text)
            {
                if (IsCharactersThatNeedsToBeDrawnInAWord(c))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike IsRightToLeftCharacter, this is not an extension method. Its list drops several
        /// of that method's lower values and ranges, and its upper block starts at 0xFB50 instead
        /// of 0xFB2A.
        /// </summary>
        public static bool IsCharactersThatNeedsToBeDrawnInAWord(char ch)
        {
            if ((ch == 0x0608) ||
                     (ch == 0x060B) ||
                     (ch == 0x060D) ||
                     (0x061B <= ch && ch <= 0x064A) ||
                     (0x066D <= ch && ch <= 0x066F) ||
                     (0x0671 <= ch && ch <= 0x06D5) ||
                     (0x06E5 <= ch && ch <= 0x06E6) ||
                     (0x06EE <= ch && ch <= 0x06EF) ||
                     (0x06FA <= ch && ch <= 0x070D) ||
                     (ch == 0x0710) ||
                     (0x0712 <= ch && ch <= 0x072F) ||
                     (0x074D <= ch && ch <= 0x07A5) ||
                     (0x07B1 <= ch && ch <= 0x07EA) ||
                     (0x07F4 <= ch && ch <= 0x07F5) ||
                     (0x07FA <= ch && ch <= 0x0815) ||
                     (ch == 0x081A) ||
                     (ch == 0x0824) ||
                     (ch == 0x0828) ||
                     (0x0830 <= ch && ch <= 0x0858) ||
                     (ch == 0x085E) ||
                     ch == 0x200F || // RLM
                     (0xFB50 <= ch && ch <= 0xFD3D) ||
                     (0xFD50 <= ch && ch <= 0xFDFC) ||
                     (0xFE70 <= ch && ch <= 0xFEFC))
            {
                return true;
            }

            return false;
        }

    }
}
