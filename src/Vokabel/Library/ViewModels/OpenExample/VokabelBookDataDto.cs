/*
 * Pairs a book ID with the book file's contents carried as Base64 text.
 */
using System;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.OpenExample
{
    [DataContract]
    public class VokabelBookDataDto
    {
        [DataMember]
        public Guid VokabelBookID { get; set; }

        [DataMember]
        public string FileData { get; set; }

        /// <summary>
        /// Every double quote character is removed before decoding, so Base64 wrapped in quotes
        /// still decodes.
        /// </summary>
        public byte[] FileDataConverted
        {
            get
            {
                return Convert.FromBase64String(FileData.Replace("\"", ""));
            }
        }
    }
}
