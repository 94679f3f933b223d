/*
 * Splits a string into two lines at the space nearest its middle and returns null when no usable
 * space exists.
 */
using System;

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public class StringToDualLineSplitter
    {
        public static String[] SplitToDualString(string s)
        {
            int mid = s.Length / 2;
            // Scans outward from the middle, checking left before right. For "ab cd ef", mid is 4,
            // and the space at index 5 gives "ab cd" and "ef".
            for (int i = mid, j = mid; i >= 1 || j < s.Length - 1; i--, j++)
            {
                if (i >= 1 && i < s.Length - 1 && s[i] == ' ')
                    return new string[] { s.Substring(0, i), s.Substring(i + 1) };

                if (j < s.Length - 1 && s[j] == ' ')
                    return new string[] { s.Substring(0, j), s.Substring(j + 1) };
            }
            return null;
        }
    }
}
