/*
 * Wraps GZip compression of byte arrays and UTF-8 strings over in-memory streams. Compress writes
 * the input through a GZipStream and returns the memory stream's bytes, and Decompress reads a
 * GZip buffer back in chunks. DecompressToString decodes the result as UTF-8 and turns any failure
 * into null, which the history reader treats as missing data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace VokabelLibrary.Utilities
{
    static class DataCompressionHelper
    {
        public static byte[] Compress(String data)
        {
            return Compress(Encoding.UTF8.GetBytes(data));
        }

        public static byte[] Compress(byte[] data)
        {
            MemoryStream stream = null;

            try
            {
                stream = new MemoryStream(data.Length);

                // The bytes are read only after the GZipStream is disposed, because disposing it
                // writes the remaining compressed data and the GZip footer. ToArray still works on
                // the closed MemoryStream.
                using (GZipStream zipStream =
                    new GZipStream(stream, CompressionMode.Compress))
                {
                    zipStream.Write(data, 0, data.Length);
                    zipStream.Flush();
                }

                stream.Flush();
                var retVal = stream.ToArray();

                // On success the GZipStream has already closed the memory stream, so nulling it
                // skips the Dispose in finally.
                stream = null;

                return retVal;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        public static byte[] Decompress(byte[] data)
        {
            MemoryStream stream = null;

            try
            {
                stream = new MemoryStream(data);

                using (GZipStream zipStream =
                    new GZipStream(stream, CompressionMode.Decompress))
                {
                    var retVal = new List<byte>();

                    // The chunk buffer has the compressed input's length. Chunks are appended
                    // until Read returns 0 at the end of the stream.
                    byte[] buffer = new byte[data.Length];
                    int size = 0;
                    while ((size = zipStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        retVal.Capacity += size;

                        for (int i = 0; i < size; i++)
                        {
                            retVal.Add(buffer[i]);
                        }
                    }

                    stream = null;

                    return retVal.ToArray();
                }
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        public static String DecompressToString(byte[] data)
        {
            // Any exception, whether from null input, input that is not GZip, or decoding, ends in
            // null.
            try
            {
                byte[] bytes = Decompress(data);

                if (bytes != null)
                {
                    return Encoding.UTF8.GetString(bytes);
                }
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
