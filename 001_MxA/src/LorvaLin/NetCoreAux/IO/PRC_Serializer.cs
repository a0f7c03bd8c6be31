/*
 * Converts a string to Base64 text made of a 4-byte length prefix followed by GZip data, and
 * converts such text back. CompressString writes the UTF-8 byte count first and the compressed
 * bytes after it. DecompressString reads that count, decompresses at most that many bytes and
 * decodes them as UTF-8, so the output of one method is the input of the other.
 */
namespace LorvaLin.NetCoreAux.IO
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Text;

    public class PRC_Serializer
    {
        public static string CompressString(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            var ms = new MemoryStream();
            // The third argument (leaveOpen = true) keeps ms open after the GZip stream is
            // disposed, and disposing it writes the last compressed block, so ms can be read back
            // afterwards.
            using (var GZip = new System.IO.Compression.GZipStream(ms, CompressionMode.Compress, true))
            {
                GZip.Write(bytes, 0, bytes.Length);
            }

            ms.Position = 0;

            var array = new byte[ms.Length];
            ms.Read(array, 0, array.Length);
            var array2 = new byte[array.Length + 4];
            Buffer.BlockCopy(array, 0, array2, 4, array.Length);
            // The prefix holds the uncompressed UTF-8 length in BitConverter's machine byte order;
            // for example "héllo" is 6 bytes, so on a little-endian machine the data starts 06 00
            // 00 00.
            Buffer.BlockCopy(BitConverter.GetBytes(bytes.Length), 0, array2, 0, 4);
            return Convert.ToBase64String(array2);
        }

        public static string DecompressString(string compressedText)
        {
            byte[] array = Convert.FromBase64String(compressedText);
            string result;
            using (var ms = new MemoryStream())
            {
                // Input shorter than 4 bytes makes ToInt32 throw ArgumentException.
                int num2 = BitConverter.ToInt32(array, 0);
                if (num2 < 0)
                {
                    throw new InvalidDataException("Invalid decompressed length.");
                }
                ms.Write(array, 4, array.Length - 4);
                ms.Position = 0L;
                using (var output = new MemoryStream())
                {
                    using (var gzipStream = new GZipStream(ms, CompressionMode.Decompress))
                    {
                        // A count of zero gives an empty buffer and skips the loop, which returns
                        // an empty string; otherwise the buffer is capped at 81920 bytes.
                        var buffer = new byte[Math.Min(num2, 81920)];
                        int remaining = num2;
                        while (remaining > 0)
                        {
                            // Never asks for more than the remaining count, so any data past the
                            // prefixed length is left unread.
                            int read = gzipStream.Read(buffer, 0, Math.Min(buffer.Length, remaining));
                            if (read == 0)
                            {
                                break;
                            }
                            output.Write(buffer, 0, read);
                            remaining -= read;
                        }
                    }
                    result = Encoding.UTF8.GetString(output.ToArray());
                }
            }

            return result;
        }
    }
}
