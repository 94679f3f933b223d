/*
 * Holds the descriptive data of a vocabulary book (creator, note and the two language names) along
 * with its word count and two star counts, StarCount0 and StarCount1. Two read-only percentages
 * are derived from these counts. Every writable property stores its value through Set, inherited
 * from BaseViewModel. The percentage properties have no backing field and are recomputed on each
 * read.
 */
using com.minera.Mvvm.Common;
using System.Linq;

namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    /// <summary>
    /// Information from the book header contains information about the number of words,
    /// and how many times you have been answering each word.
    /// </summary>
    public class BookHeader : BaseViewModel
    {
        #region Member variable

        private string _Creator;
        private string _Note;
        private string _Language0;
        private string _Language1;
        /// <summary>
        /// Denominator for both percentages. Zero or a negative value makes them return 0 instead
        /// of dividing.
        /// </summary>
        private int _NumberOfWords;
        private int _StarCount0;
        private int _StarCount1;

        #endregion Member variable

        #region Public properties

        public string Creator
        {
            get
            {
                return this._Creator; 
            }
            set
            {
                Set(ref _Creator, value);
            }
        }

        public string Note
        {
            get
            {
                return this._Note; 
            }
            set
            {
                Set(ref _Note, value);
            }
        }

        public string Language0
        {
            get
            {
                return this._Language0; 
            }
            set
            {
                Set(ref _Language0, value);
            }
        }

        public string Language1
        {
            get
            {
                return this._Language1; 
            }
            set
            {
                Set(ref _Language1, value);
            }
        }

        public int NumberOfWords
        {
            get
            {
                return this._NumberOfWords; 
            }
            set
            {
                this.Set(ref _NumberOfWords, value);
            }
        }

        public int StarCount0
        {
            get
            {
                return this._StarCount0;
            }
            set
            {
                this.Set(ref this._StarCount0, value);
            }
        }

        public int StarCount1
        {
            get
            {
                return this._StarCount1; 
            }
            set
            {
                this.Set(ref this._StarCount1, value);
            }
        }

        /// <summary>
        /// Share of NumberOfWords counted in StarCount0, from 0 to 100 when the count does not
        /// exceed the word count; for example, 3 of 8 words gives 37.5.
        /// </summary>
        public double Star0Percent
        {
            get
            {
                if (NumberOfWords <= 0)
                    return 0;

                // Starting with 100.0 makes the whole expression floating point. With integer
                // math, 100 * 3 / 8 would give 37.
                return 100.0 * _StarCount0 / NumberOfWords;
            }
        }

        public double Star1Percent
        {
            get
            {
                if (NumberOfWords <= 0)
                    return 0;

                // Same formula as Star0Percent, applied to StarCount1.
                return 100.0 * _StarCount1 / NumberOfWords;
            }
        }

        #endregion Public properties
    }
}
