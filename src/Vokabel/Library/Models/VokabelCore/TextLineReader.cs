using System;
using System.IO;
using System.Text;
using com.minera.Mvvm.Common;

namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    /// <summary>
    /// This class reads text files one line at a time. It reads Windows-1252
    /// files.
    /// </summary>
    public class TextLineReader : IDisposable
    {
        private System.IO.StreamReader Reader;
        private System.IO.Stream mStream;

        public TextLineReader(System.IO.Stream stream)
        {
            // Windows platforms use the built-in code page; others use Windows1252Encoding. The
            // true argument lets a byte order mark override it.
            if (Platform.IsWindowsDesktop || Platform.IsWindowsStore)
                Reader = new System.IO.StreamReader(stream, Encoding.GetEncoding("Windows-1252"), true);
            else
                Reader = new System.IO.StreamReader(stream, new Windows1252Encoding(), true);

            mStream = stream;
        }

        public string ReadTrimmedLine()
        {
            string line = null;
            
            if ((line = ReadLine()) != null)
            {
                return line.Trim();
            }

            return null;
        }

        /// <summary>
        /// Returns null at the end of the stream. A read error is passed on, so it is not taken for
        /// the end of the stream.
        /// </summary>
        public string ReadLine()
        {
            return Reader.ReadLine();
        }

        public string getEncoding()
        {
            return Reader.CurrentEncoding.ToString();
        }

        /// <summary>
        /// Closes the stream that this TextLineReader reads from.
        /// </summary>
        public void Close()
        {
            // The Dispose operations may fail for unexpected resons (e.g. if the file has already
            // been closed). We do not care, since we will close it anyway.

            try
            {
                if (Reader != null)
                    Reader.Dispose();
            }
            catch (Exception)
            {

            }
            
            try
            {
                if (mStream != null)
                    mStream.Dispose();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Closed if needed.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Fields are set to null so a second Dispose does nothing.
            if (disposing)
            {
                if (mStream != null)
                    mStream.Dispose();

                if (Reader != null)
                    Reader.Dispose();

                mStream = null;
                Reader = null;
            }
        }

        /// <summary>
        /// Closed if not closed already.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
