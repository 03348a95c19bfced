/*
 * Converts strings and byte arrays to and from GZip form. Strings go UTF-8, then gzip, then
 * Base64, and DecompressString runs that chain backwards. It returns an empty string instead of
 * throwing when the text is not Base64 or not gzip data. The byte-array pair skips text encoding
 * and Base64, so their output cannot be fed to the string methods. IsModelCompressed decides which
 * form a stored model definition is in by looking for Root tags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Dalritor.Core
{
    /// <summary>
    /// Класс реализует методы для работы с сжатием строк.
    /// </summary>
    public static class Compressing
    {
        /// <summary>
        /// Сжатие строки.
        /// </summary>
        /// <param name="value"> Исходная строка для сжатия. </param>
        /// <returns> Строка сжатая. </returns>
        public static string CompressString(string value)
        {
            var bytes = Encoding.UTF8.GetBytes(value);
            var msi = new MemoryStream();

            // The gzip stream must be disposed before msi.ToArray() so that it writes its final
            // block and footer; reading the bytes earlier yields truncated data, and ToArray still
            // works after the stream has closed msi.
            using (var gs = new GZipStream(msi, CompressionMode.Compress))
            {
                gs.Write(bytes, 0, bytes.Length);
            }

            bytes = msi.ToArray();
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Разжатие строки.
        /// </summary>
        /// <param name="value"> Исходная строка для разжатия. </param>
        /// <returns> Строка разжатая. </returns>
        public static string DecompressString(string value)
        {
            byte[] bytes;

            // Stays empty unless decompression completes, so input that is not Base64 and input
            // that is not gzip both return an empty string.
            var result = string.Empty;

            try
            {
                bytes = Convert.FromBase64String(value);
            }
            catch (FormatException)
            {
                return result;
            }

            using (var gs = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
            {
                try
                {
                    using (var mso = new MemoryStream())
                    {
                        gs.CopyTo(mso);
                        result = Encoding.UTF8.GetString(mso.ToArray());

                        // Удаление нуль символа из конца строки.
                        result = result.Replace("\0", string.Empty);
                    }
                }
                catch (InvalidDataException)
                {
                }
            }

            return result;
        }


        public static bool IsModelCompressed(string modelDef)
        {
            // True only when neither tag occurs: "<Root>...</Root>" gives false, a Base64 string
            // gives true, and text holding just one of the two tags counts as uncompressed.
            return !modelDef.Contains("<Root>") && !modelDef.Contains("</Root>");
        }

        /// <summary>
        ///   Сжимает массив байт
        /// </summary>
        /// <param name="sourceDataToCompress"> Массив входных байт </param>
        /// <returns> Сжатый GZip массив байт </returns>
        public static byte[] CompressBytes(byte[] sourceDataToCompress)
        {
            using (var compressedData = new MemoryStream())
            {
                var zipStream = new GZipStream(compressedData, CompressionMode.Compress);
                zipStream.Write(sourceDataToCompress, 0, sourceDataToCompress.Length);
                zipStream.Flush();
                // Close writes the gzip footer, which must happen before ToArray; ToArray stays
                // valid on the closed MemoryStream.
                zipStream.Close();
                return compressedData.ToArray();
            }
        }

        /// <summary>
        ///   Декомпрессирует данные, сжатые методом GZip
        /// </summary>
        /// <param name="dataToDecompress"> Сжатые данные </param>
        /// <returns> Декомпрессированные данные </returns>
        public static byte[] DecompressBytes(byte[] dataToDecompress)
        {
            var decompressedData = new byte[256];
            var resultData = new List<byte[]>();
            int dataLength;
            var allLength = 0;

            using (var compressedData = new MemoryStream(dataToDecompress))
            {
                var zipStream = new GZipStream(compressedData, CompressionMode.Decompress);
                // Read may return fewer than 256 bytes at any point, not only at the end, so each
                // chunk's real length is kept and summed; for example, 600 bytes read as 256, 256
                // and 88 give three blocks and an allLength of 600.
                while ((dataLength = zipStream.Read(decompressedData, 0, 256)) > 0)
                {
                    if (dataLength == 256)
                    {
                        // A full buffer is stored as is and replaced by a fresh one, so the next
                        // Read cannot overwrite a block already stored.
                        resultData.Add(decompressedData);
                        decompressedData = new byte[256];
                    }
                    else
                    {
                        var block = new byte[dataLength];
                        Array.Copy(decompressedData, 0, block, 0, dataLength);
                        resultData.Add(block);
                    }

                    allLength += dataLength;
                }

                var result = new byte[allLength];
                // dataLength is reused as the write offset while the blocks are concatenated in
                // read order.
                dataLength = 0;
                foreach (var block in resultData)
                {
                    Array.Copy(block, 0, result, dataLength, block.Length);
                    dataLength += block.Length;
                }

                return result;
            }
        }
    }
}
