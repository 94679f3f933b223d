namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    using System;

    /// <summary>
    /// This class combines two word units to a word. The word is in two different languages,
    /// so wordA would look like "Hamburger" and wordB "Раковая шейка". There is also a comment for the whole word.
    /// </summary>
    public class Word
    {
        private string _Comment;

        public string Comment
        {
            get
            {
                return this._Comment;
            }

            private set
            {
                this._Comment = value;
            }
        }

        public WordUnit[] Words
        {
            get
            {
                return this._Words;
            }

            set
            {
                this._Words = value;
            }
        }

        /// <summary>
        /// Always two slots: index 0 is the first language and index 1 the second; WordComparer and
        /// the flag toggle index into it directly.
        /// </summary>
        private WordUnit[] _Words = new WordUnit[2];

        /// <summary>
        /// Return a word - with empty string words.
        /// </summary>
        public Word()
        {
            this.Words[0] = new WordUnit();
            this.Words[1] = new WordUnit();
            this.Comment = "";
        }

        /// <summary>
        /// Constructor based on word units and comment.
        /// </summary>
        public Word(WordUnit a, WordUnit b, string comment)
        {
            this.Words[0] = a;
            this.Words[1] = b;
            this.Comment = comment;
        }

        /// <summary>
        /// Word base on strings, not flagged and without empty comment.
        /// </summary>
        public Word(string a, string b)
        {
            this.Words[0] = new WordUnit(a);
            this.Words[1] = new WordUnit(b);
            this.Comment = "";
        }
        /// <summary>
        /// Word based on several strings.
        /// </summary>
        public Word(string a, string b, bool flagA, bool flagB, string comment)
        {
            this.Words[0] = new WordUnit(a, flagA);
            this.Words[1] = new WordUnit(b, flagB);
            this.Comment = comment;
        }

        /// <summary>
        /// A word based on another word - and toggle the flag for one of the languages.
        /// </summary>
        public Word(Word word, int toggleFlagLanguageId)
        {
            // The word units are shared with the source word, not copied; only the toggled slot
            // gets a new WordUnit, so the source word is left unchanged.
            this.Words[0] = word.Words[0];
            this.Words[1] = word.Words[1];
            this.Comment = word.Comment;
            // toggleFlagLanguageId must be 0 or 1, any other value throws
            // IndexOutOfRangeException.
            this.Words[toggleFlagLanguageId] = new WordUnit(this.Words[toggleFlagLanguageId], true);
        }

        /// <summary>
        /// With ignoreFlag true, two words that differ only in their flags get the same hash, which
        /// lets callers match a word after its flag was toggled.
        /// </summary>
        public int GetHashCode(bool ignoreFlag)
        {
            int hash = 1;
            hash = hash * 17 + this.Words[0].GetHashCode(ignoreFlag);
            hash = hash * 31 + this.Words[1].GetHashCode(ignoreFlag);
            // Comment must not be null here; the constructors taking a comment store it without
            // checking.
            hash = hash * 13 + this.Comment.GetHashCode();
            return hash;
        }

        public override string ToString()
        {
            return this.Words[0] + " - " + this.Words[1];
        }

        public override int GetHashCode()
        {
            return this.GetHashCode(false);
        }

        /// <summary>
        /// Flags count here, so a word and its flag-toggled copy are not equal although
        /// GetHashCode(true) gives them the same hash.
        /// </summary>
        public override bool Equals(object o)
        {
            if (!(o is Word))
            {
                return false;
            }
            Word w = (Word)o;
            if (!this.Comment.Equals(w.Comment))
            {
                return false;
            }
            if (!this.Words[0].Equals(w.Words[0]))
            {
                return false;
            }
            if (!this.Words[1].Equals(w.Words[1]))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true if a word can be quizzed, for instances "Hello" and "That's all, folks" can, but "[comment]" cannot.
        /// </summary>
        public bool isQuizzable()
        {
            // Both sides must hold something other than bracketed comments; one comment-only side
            // makes the whole pair unquizzable.
            return this.Words[0].isQuizzable() && this.Words[1].isQuizzable();
        }

        /// <summary>
        /// Returns true if every search string is contained in any of the two word units.
        /// </summary>
        public bool IsContainingStrings(string[] searchTexts)
        {
            for (int i = 0; i < searchTexts.Length; i++)
            {
                if (!this.Words[0].IsContainingString(searchTexts[i]) &&
                    !this.Words[1].IsContainingString(searchTexts[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
