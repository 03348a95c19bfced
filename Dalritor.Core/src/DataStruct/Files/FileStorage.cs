/*
 * Stores file content on disk, addressed by its hash, so identical content is written once and can
 * later be found from the hash alone. Save hashes the stream, skips writing when the target path
 * already exists, and returns the hash. LoadByHashSha256 opens the same path for reading. Both go
 * through GetFilePath, which reads the storage root from system settings on each call and splits
 * the hash into nested directories. Disk errors surface as FileStorageException, with the original
 * exception kept as the inner exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.Files
{
    public class FileStorage : IFileStorage
    {
        private readonly IHashProvider _hashProvider;
        private readonly ISystemSettings _systemSettings;

        /// <summary>
        /// Both constants count hash bytes, not hex characters: two directory levels of two bytes
        /// each.
        /// </summary>
        private const int DIRECTORY_LEVELS = 2;
        private const int DIGITS_PER_LEVEL = 2;

        public FileStorage(IHashProvider hashProvider, ISystemSettings systemSettings)
        {
            _hashProvider = hashProvider;
            _systemSettings = systemSettings;
        }

        public Stream LoadByHashSha256(byte[] hash)
        {
            string filePath = GetFilePath(hash);
            // System.IO.FileNotFoundException and DirectoryNotFoundException derive from
            // IOException, so their catches must come before the IOException catch or they would
            // never be reached.
            try
            {
                // The caller owns the returned stream and must dispose it; FileShare.Read lets
                // several readers open one file at once.
                return File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new FileStorageException("Ошибка чтения прикреплённого файла: файл не найден", ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new FileStorageException("Ошибка чтения прикреплённого файла: хранилище файлов не найдено", ex);
            }
            catch (IOException ex)
            {
                throw new FileStorageException("Ошибка чтения прикреплённого файла", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new FileStorageException("Ошибка чтения прикреплённого файла: недостаточно прав для записи", ex);
            }
        }

        public byte[] Save(Stream content)
        {
            // Rewinds before hashing and again before copying, because hashing reads the stream to
            // its end; the stream must therefore support seeking.
            content.Seek(0, SeekOrigin.Begin);
            byte[] hash = _hashProvider.ComputeHash(content);

            string filePath = GetFilePath(hash);
            if (File.Exists(filePath))
            {
                // Файл с таким содержимым уже есть в хранилище
                return hash;
            }

            content.Seek(0, SeekOrigin.Begin);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                // CreateNew throws if the file appears between the existence check and this call;
                // that arrives as an IOException and becomes a FileStorageException.
                using (FileStream stream = File.Open(filePath, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                {
                    content.CopyTo(stream);
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                throw new FileStorageException("Ошибка записи прикреплённых файлов: хранилище файлов не найдено", ex);
            }
            catch (IOException ex)
            {
                throw new FileStorageException("Ошибка записи прикреплённых файлов", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new FileStorageException("Ошибка записи прикреплённых файлов: недостаточно прав для записи", ex);
            }

            return hash;
        }

        private string GetFilePath(byte[] hash)
        {
            // The setting is read on every call, so a changed value takes effect at once, and a
            // missing root fails before any path is built.
            string storageLocation = _systemSettings.GetValue("FileStorageLocation");
            if (string.IsNullOrEmpty(storageLocation))
            {
                throw new FileStorageException(
                    $"Не задана системная настройка {"FileStorageLocation"} - путь к хранилищу прикреплённых файлов");
            }

            if (!Directory.Exists(storageLocation))
            {
                throw new FileStorageException("Ошибка записи прикреплённых файлов: хранилище файлов не найдено");
            }

            var parts = new List<string> { storageLocation };
            for (int i = 0; i < DIRECTORY_LEVELS; i++)
            {
                // For a 32-byte SHA-256 hash, bytes 0–1 give the first directory, bytes 2–3 give
                // the second, and the remaining 28 bytes give the file name, each rendered as
                // BytesToHex text under the storage root.
                parts.Add(hash.Skip(i * DIGITS_PER_LEVEL)
                              .Take(DIGITS_PER_LEVEL)
                              .BytesToHex());
            }

            parts.Add(hash.Skip(DIRECTORY_LEVELS * DIGITS_PER_LEVEL)
                          .BytesToHex());
            return Path.Combine(parts.ToArray());
        }
    }
}
