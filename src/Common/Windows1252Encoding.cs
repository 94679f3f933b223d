/*
 * Implements Encoding for code page 1252 by forwarding every counting and converting method to one
 * static encoding taken from CodePagesEncodingProvider. The class holds no state of its own beyond
 * that shared encoding and the code page number given to the base.
 */
using System.Text;

namespace com.minera.Mvvm.Common
{
    /// <summary>
    /// The Windows-1252 code page, for platforms that do not have it built in. The work is done by
    /// the code-page encodings of System.Text.Encoding.CodePages.
    /// </summary>
    public class Windows1252Encoding : Encoding
    {
        /// <summary>
        /// Created once, when the class is first used, and shared by every instance; all the
        /// overrides below go through it.
        /// </summary>
        private static readonly Encoding Windows1252 = CodePagesEncodingProvider.Instance.GetEncoding(1252);

        /// <summary>
        /// The base constructor only records 1252 as this object's CodePage and does not supply the
        /// mapping, which is why each conversion is forwarded.
        /// </summary>
        public Windows1252Encoding()
            : base(1252)
        {
        }

        /// <summary>
        /// Index and count ranges are not checked here; any range checking is left to the inner
        /// encoding.
        /// </summary>
        public override int GetByteCount(char[] chars, int index, int count)
        {
            return Windows1252.GetByteCount(chars, index, count);
        }

        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
        {
            return Windows1252.GetBytes(chars, charIndex, charCount, bytes, byteIndex);
        }

        public override int GetCharCount(byte[] bytes, int index, int count)
        {
            return Windows1252.GetCharCount(bytes, index, count);
        }

        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            return Windows1252.GetChars(bytes, byteIndex, byteCount, chars, charIndex);
        }

        public override int GetMaxByteCount(int charCount)
        {
            return Windows1252.GetMaxByteCount(charCount);
        }

        public override int GetMaxCharCount(int byteCount)
        {
            return Windows1252.GetMaxCharCount(byteCount);
        }
    }
}
