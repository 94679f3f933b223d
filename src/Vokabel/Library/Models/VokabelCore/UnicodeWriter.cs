using System;
using System.IO;
using System.Text;
using com.minera.Mvvm.Common;

namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    /// <summary>
    /// This is a wrapper so that UTF-8 text files can be written.
    /// </summary>
    public class UnicodeWriter : IDisposable
    {
        /// <summary>
        /// Encoding.UTF8 writes a byte order mark at the start of the file.
        /// </summary>
        private StreamWriter mStream;
        private Stream mOrgStream;

        /// <summary>
        /// Creates
        /// </summary>
        /// <param name="s"></param>
        public UnicodeWriter(Stream s)
        {
            mStream = new StreamWriter(s, Encoding.UTF8);
            mOrgStream = s;
        }
        
        /// <summary>
        /// Text is buffered and reaches the stream only when the writer is disposed.
        /// </summary>
        public void writeLine(string line)
        {
            mStream.WriteLine(line);
        }

        public void close()
        {
            // The Dispose operations may fail for unexpected resons (e.g. if the file has already
            // been closed). We do not care, since we will close it anyway. A failure to write the
            // buffered text (e.g. a full disk) is passed on, since the text is lost; the writer
            // closes the stream in that case as well.

            try
            {
                mStream.Dispose();
            }
            catch (ObjectDisposedException)
            {

            }

            try
            {
                mOrgStream.Dispose();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Write a line break.
        /// </summary>
        public void writeLineBreak()
        {
            // Uses the platform line ending, the same as writeLine.
            mStream.WriteLine();
        }

        /// <summary>
        /// Closed if needed.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (mStream != null)
                    mStream.Dispose();

                // It is not quite clearly defined whether you should Dispose both.
                // https://msdn.microsoft.com/en-us/library/system.io.streamwriter.aspx#Remarks
                // says Some classes may support this pattern (which is a way of closing the writer
                // and then disposing), but it is not inferred that all do (such as streams which
                // can assume different types of backing store).
                // https://msdn.microsoft.com/en-us/library/ztwxzy3b(v=vs.110).aspx contains
                // an example of how to use StreamWriter with a using block, which implies
                // that the example in https://msdn.microsoft.com/en-us/library/system.io.streamwriter.aspx
                // should resonable in general: You can call StreamWriter.Dispose when you are done
                // with using the stream. 

                if (mOrgStream != null)
                    mOrgStream.Dispose();

                // Fields are set to null so a second Dispose does nothing.
                mStream = null;
                mOrgStream = null;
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
