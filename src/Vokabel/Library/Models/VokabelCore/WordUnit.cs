namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    using System;
    using System.Collections.Generic;
    using com.minera.Mvvm.Vokabel.Library.Resources;

    /// <summary>
    /// The class WordUnit contains a collection of strings. The strings are synonyms - they all have the same meaning, but differ slightly in spelling and use.
    /// For instance, German schön, can have the meaning 'beautiful', but in that case, it can be spelled both with lower s or upper Schön.
    /// A WordUnit can also have a flag - and is then shown in the UI or when taking a quiz with different colors.
    /// </summary>
    public class WordUnit : IComparable<WordUnit>
    {
        /// <summary>
        /// Every separator in a WordUnit will be changed to this character.
        /// </summary>
        public static readonly char SynonymSeparator = '*';

        /// <summary>
        /// Every seperator in a WordUnit will be changed to this string.
        /// </summary>
        public static readonly string SynonymSeparatorString = " " + SynonymSeparator.ToString() + " ";

        public static readonly char CommentStart = '[';

        public static readonly char CommentEnd = ']';

        /// <summary>
        /// The strings are synonyms.
        /// 
        /// The strings may contain parts in parenthesis. In that case, those parts are not required for a correct answer.
        /// 
        /// The string may contain parts in bracket "[" and "]" if it is just a comment. In that case it cannot be quizzed.
        /// </summary>
        public string[] Words
        {
            get
            {
                return _Words;
            }
            private set
            {
                _Words = value;
            }
        }

        /// <summary>
        /// True if this WordUnit is "flagged". A flag word is marked in the UI and in the quiz mode.
        /// </summary>
        public bool Flagged
        {
            get
            {
                return this._Flagged;
            }
            private set
            {
                this._Flagged = value;
            }
        }

        private string[] _Words;

        private bool _Flagged;

        /// <summary>
        /// Creates a empty WordUnit.
        /// </summary>
        public WordUnit()
        {
            this.Words = new string[0];
            this.Flagged = false;
        }

        /// <summary>
        /// Constructor for create a WordUnit based on another word, and toggle the flag
        /// </summary>
        public WordUnit(WordUnit unit, bool toggleFlag)
        {
            // The synonym array is shared with the source unit, not copied.
            this.Words = unit.Words;
            if (toggleFlag)
            {
                this.Flagged = !unit.Flagged;
            }
            else
            {
                this.Flagged = unit.Flagged;
            }
        }

        /// <summary>
        /// Creates a WordUnit of one such and the flag false.
        /// </summary>
        public WordUnit(string word)
        {
            this.Words = createWordList(word);
            this.Flagged = false;
        }

        /// <summary>
        /// Creates a WordUnit of one word and the given flag.
        /// </summary>
        public WordUnit(string word, bool flagged)
        {
            this.Words = createWordList(word);
            this.Flagged = flagged;
        }

        /// <summary>
        /// Create a WordUnit from a sequence of words and a flag.
        /// </summary>
        public WordUnit(string[] words, bool flagged)
        {
            this.Words = words;
            this.Flagged = flagged;
        }

        protected static string[] createWordList(string word)
        {
            // Line breaks become separators, so each line of a multi-line entry turns into its own
            // synonym; "\r\n" gives an empty piece that the length check below drops.
            word = word.Replace('\r', WordUnit.SynonymSeparator);
            word = word.Replace('\n', WordUnit.SynonymSeparator);
            word = word.Replace('\t', ' ');

            // Tabs were turned into spaces first, so this loop also collapses runs of tabs into
            // single spaces.
            while (word.IndexOf("  ") >= 0)
            {
                word = word.Replace("  ", " ");
            }

            List<string> al = new List<string>();
            StringSplitter st = new StringSplitter(word);
            String sTemp;
            while ((sTemp = st.NextString("" + WordUnit.SynonymSeparator)) != null)
            {
                sTemp = sTemp.Trim();
                // Empty and blank pieces are dropped, so "a * * b" yields two synonyms and an
                // empty input yields an empty array.
                if (sTemp.Length > 0)
                {
                    al.Add(sTemp);
                }
            }

            return al.ToArray();
        }

        /// <summary>
        /// Returns true if any of the strings in of this WordUnit contains searchText
        /// </summary>
        public bool IsContainingString(string searchText)
        {
            for (int i = 0; i < this.Words.Length; i++)
            {
                // Both sides are lowered with the current culture, so the match ignores case; an
                // empty searchText matches any unit that has at least one synonym.
                if (this.Words[i].ToLower().Contains(searchText.ToLower()))
                {
                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            return this.ToString(" " + SynonymSeparator.ToString() + " ");
        }

        /// <summary>
        /// Returns the hashcode of a WordUnit - that is a hash of all the strings and a flag.
        /// </summary>
        public override int GetHashCode()
        {
            return this.GetHashCode(false);
        }

        /// <summary>
        /// Return all the synonyms joined by the given separator.
        /// </summary>
        public string ToString(string synSeperator)
        {
            string returnString = "";

            for (int i = 0; i < Words.Length; i++)
            {
                if (i != 0)
                {
                    returnString += synSeperator + Words[i];
                }
                else
                {
                    returnString = Words[i];
                }
            }

            return returnString;
        }

        /// <summary>
        /// Removes each "[...]" part and tidies the spaces; "to go [irregular] away" becomes "to go
        /// away". An opening bracket with no closing one stops the loop and is left in place.
        /// </summary>
        public static string removeComments(string s)
        {
            int position;
            while ((position = s.IndexOf(CommentStart)) >= 0)
            {
                // The search for the end starts at the opening bracket, so a "]" before it is
                // ignored.
                int newPosition = s.IndexOf(CommentEnd, position);
                if (newPosition < 0)
                {
                    break;
                }

                s = s.Substring(0, position) + s.Substring(newPosition + 1);

                s = trim(s);
            }

            return s;
        }

        public static string trim(string s)
        {
            s = s.Trim();
            while (s.IndexOf("  ") >= 0)
            {
                s = s.Replace("  ", " ");
            }

            return s;
        }

        /// <summary>
        /// Returns <c>true</c> if the given object is a WordUnit with the same words and flag.
        /// </summary>
        public override bool Equals(object o)
        {
            if (!(o is WordUnit))
            {
                return false;
            }
            WordUnit wu = (WordUnit)o;
            if (this.Flagged != wu.Flagged)
            {
                return false;
            }
            // Synonym order matters: "a * b" and "b * a" are not equal.
            if (this.Words.Length != wu.Words.Length)
            {
                return false;
            }
            for (int i = 0; i < this.Words.Length; i++)
            {
                if (!this.Words[i].Equals(wu.Words[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares synonym by synonym, ordinally and ignoring case. A unit with more synonyms that
        /// shares all earlier ones sorts after the shorter one, so {"a"} sorts before {"a","b"}.
        /// </summary>
        public int CompareTo(WordUnit other)
        {
            for (int i = 0; i < this.Words.Length; i++)
            {
                if (i >= other.Words.Length)
                {
                    return 1;
                }

                int c = String.Compare(this.Words[i], other.Words[i], StringComparison.OrdinalIgnoreCase);
                if (c != 0)
                {
                    return c;
                }
            }

            return this.Words.Length.CompareTo(other.Words.Length);
        }

        internal int GetHashCode(bool ignoreFlag)
        {
            // Starting from the count keeps an empty unit and a one-synonym unit apart; the flag
            // only adds 83.
            int hash = this.Words.Length;
            for (int i = 0; i < this.Words.Length; i++)
            {
                hash = hash * 7 + this.Words[i].GetHashCode();
            }

            if (!ignoreFlag && this.Flagged)
            {
                hash += 83;
            }

            return hash;
        }

        /// <summary>
        /// Returns true if any of the strings of this Word unit can be quizzed, that is is not a comment.
        /// </summary>
        public bool isQuizzable()
        {
            // The result is cached on first call; this is sound because Words has only a private
            // setter and all callers of it are constructors, though the array contents could still
            // be changed through the shared reference.
            if (this.mIsQuizzable != null)
            {
                return (bool)this.mIsQuizzable;
            }

            this.mIsQuizzable = false;
            foreach (string s in Words)
            {
                if (!string.IsNullOrEmpty(VokabelCore.WordUnit.removeComments(s)))
                {
                    this.mIsQuizzable = true;
                }
            }

            return (bool)this.mIsQuizzable;
        }
        private bool? mIsQuizzable = null;
    }
}
