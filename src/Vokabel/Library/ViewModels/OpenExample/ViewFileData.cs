/*
 * Holds the listing data of one vocabulary book as a serializable data contract: two language
 * sides, each with header, language code and pure-language flag, plus author, comment, file name,
 * item count, version and release date text. EnsureNotNullProperties must run before CompareTo,
 * which calls string.CompareTo on this object's LanguageCode0, LanguageCode1, Author and Comment
 * and throws if one of them is null. ReleaseDateParsed, HasAuthor, HasComment and ListIndex have
 * no DataMember attribute, so serialization leaves them out.
 */
using com.minera.Mvvm.Vokabel.Library.Models;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.OpenExample
{
    [DataContract]
    public class ViewFileData : IComparable<ViewFileData>
    {
        [DataMember]
        public Guid VokabelBookID { get; set; }

        [DataMember]
        public string Header0 { get; set; }

        [DataMember]
        public string LanguageCode0 { get; set; }

        [DataMember]
        public bool IsPureLanguage0 { get; set; }

        [DataMember]
        public string Header1 { get; set; }

        [DataMember]
        public string LanguageCode1 { get; set; }

        [DataMember]
        public bool IsPureLanguage1 { get; set; }

        [DataMember]
        public string Author { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string Filename { get; set; }

        [DataMember]
        public int ItemCount { get; set; }

        [DataMember]
        public string Version { get; set; }

        [DataMember]
        public string ReleaseDate { get; set; }

        /// <summary>
        /// Parses the stored text again on every read; null, empty or unparsable text makes
        /// DateTime.Parse throw, and the catch turns any such failure into 1 January 2000.
        /// </summary>
        public DateTime ReleaseDateParsed
        {
            get
            {
                try
                {
                    return DateTime.Parse(ReleaseDate);
                }
                catch (Exception)
                {
                    return new DateTime(2000, 1, 1);
                }
            }
        }

        /// <summary>
        /// Only the string properties can be null; the ID, flags and ItemCount are value types and
        /// stay as they are.
        /// </summary>
        public void EnsureNotNullProperties()
        {
            Header0 = Header0 ?? "";
            Header1 = Header1 ?? "";
            LanguageCode0 = LanguageCode0 ?? "";
            LanguageCode1 = LanguageCode1 ?? "";
            Author = Author ?? "";
            Comment = Comment ?? "";
            Filename = Filename ?? "";
            Version = Version ?? "";
            ReleaseDate = ReleaseDate ?? "";
        }

        /// <summary>
        /// Orders by first language code, then second, then author, then comment, with
        /// culture-sensitive string comparison; the first non-zero result wins, so "de"/"en" sorts
        /// before "en"/"de" whatever the authors. Entries that differ only in headers, file name,
        /// version or counts compare as 0.
        /// </summary>
        public int CompareTo(ViewFileData other)
        {
            int v = LanguageCode0.CompareTo(other.LanguageCode0);

            if (v != 0)
            {
                return v;
            }

            v = LanguageCode1.CompareTo(other.LanguageCode1);

            if (v != 0)
            {
                return v;
            }

            v = Author.CompareTo(other.Author);

            if (v != 0)
            {
                return v;
            }

            v = Comment.CompareTo(other.Comment);

            return v;
        }

        public bool HasAuthor
        {
            get
            {
                return !string.IsNullOrEmpty(Author);
            }
        }

        public bool HasComment
        {
            get
            {
                return !string.IsNullOrEmpty(Comment);
            }
        }

        private int _ListIndex;
        public int ListIndex
        {
            get
            {
                return _ListIndex;
            }

            set
            {
                _ListIndex = value;
            }
        }
    }
}
