// Stand-in for the vocabulary web service of the program's maker, for tests and local runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace VocabularyServices
{
    /// <summary>The header of a book file, as Book.save writes it: "Vokabel 2.3", author, comment,
    /// language 0, language 1, word count, two question settings, a blank line, then the words.</summary>
    public class BookHeader
    {
        public Guid Id { get; set; }
        public string Path { get; set; }
        public string FileName { get; set; }
        public string FormatVersion { get; set; }
        public string Author { get; set; }
        public string Comment { get; set; }
        public string Language0 { get; set; }
        public string Language1 { get; set; }
        public int WordCount { get; set; }
    }

    public static class BookFiles
    {
        /// <summary>Stable id of a book: the MD5 of its lower-cased file name, as a Guid.</summary>
        public static Guid IdFor(string fileName)
        {
            return new Guid(MD5.HashData(Encoding.UTF8.GetBytes(fileName.ToLowerInvariant())));
        }

        /// <summary>Reads the headers of all book files in the folder; other files are skipped.</summary>
        public static List<BookHeader> ReadAll(string booksFolder)
        {
            var result = new List<BookHeader>();
            if (!Directory.Exists(booksFolder))
            {
                return result;
            }

            string[] files = Directory.GetFiles(booksFolder);
            Array.Sort(files, StringComparer.OrdinalIgnoreCase);
            foreach (string file in files)
            {
                BookHeader header = ReadHeader(file);
                if (header != null)
                {
                    result.Add(header);
                }
            }

            return result;
        }

        /// <summary>Null when the file does not start with a "Vokabel" line.</summary>
        public static BookHeader ReadHeader(string path)
        {
            // Book.save writes UTF-8 with a byte order mark; ReadAllLines honours it.
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            string Line(int i) => i < lines.Length ? lines[i].Trim() : "";

            if (!Line(0).StartsWith("vokabel", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            int count;
            if (!int.TryParse(Line(5), out count))
            {
                // No usable count line: count the four-line word records after the header.
                count = Math.Max(0, (lines.Length - 11) / 4);
            }

            string fileName = System.IO.Path.GetFileName(path);
            return new BookHeader
            {
                Id = IdFor(fileName),
                Path = path,
                FileName = fileName,
                FormatVersion = Line(0).Substring("vokabel".Length).Trim(),
                Author = Line(1),
                Comment = Line(2),
                Language0 = Line(3),
                Language1 = Line(4),
                WordCount = count
            };
        }
    }
}
