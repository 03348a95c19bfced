using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Files;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Набор вспомогательных методов и свойств для работы с файлами и данными в бинарном формате. 
    /// </summary>
    public static class FileHelper
    {
        private const string UPDATE_DIRECTORY_NAME = "Updates";

        /// <summary>
        /// Максимальный размер буфера при копировании данных.
        /// </summary>
        private const long BUFFER_SIZE = 4096;

        /// <summary>
        /// Конвертировать массив байт в строку.
        /// </summary>
        /// <param name="bytes">Набор байт для конвертирования.</param>
        /// <returns>Закодированная строка.</returns>
        public static string BytesToBase64(byte[] bytes)
        {
            if (bytes == null)
            {
                return null;
            }

            // The output is BinaryFormatter data wrapping the array, not the raw bytes in Base64.
            // It is meant to be read back by Base64ToBytes.
            using (var mem = new MemoryStream())
            {
                var bformat = new BinaryFormatter();
                bformat.Serialize(mem, bytes);

                return Convert.ToBase64String(mem.GetBuffer());
            }
        }

        /// <summary>
        /// Конвертировать строку в массив байт.
        /// </summary>
        /// <param name="base64String">Строка для конвертирования.</param>
        /// <returns>Раскодированный массив байт.</returns>
        public static byte[] Base64ToBytes(string base64String)
        {
            if (string.IsNullOrEmpty(base64String))
            {
                return null;
            }

            using (var mem = new MemoryStream(Convert.FromBase64String(base64String)))
            {
                // The binder admits only byte[], and any other type in the stream throws
                // SerializationException. Invalid Base64 throws FormatException.
                var bformat = new BinaryFormatter { Binder = new ByteArrayBinder() };
                return bformat.Deserialize(mem) as byte[];
            }
        }

        /// <summary>
        /// Конвертировать массив байт в строку.
        /// </summary>
        /// <param name="data">Массив байт.</param>
        /// <returns>Сконвертированная строка.</returns>
        public static string BytesToHex(IEnumerable<byte> data)
        {
            // Two lowercase hex digits per byte, e.g. { 0x0A, 0xFF } gives "0aff". Empty input
            // gives an empty string.
            var dataArray = data.ToArray();
            var builder = new StringBuilder(dataArray.Length * 2);
            foreach (var b in dataArray)
                builder.AppendFormat("{0:x2}", b);

            return builder.ToString();
        }

        /// <summary>
        /// Сформировать имя временного файла.
        /// </summary>
        /// <param name="fileExtension">Расширение файла.</param>
        /// <returns>Название файла с заданным расширением.</returns>
        public static string GetTempFileName(string fileExtension)
        {
            // Path.GetTempFileName creates an empty .tmp file. The returned path carries the new
            // extension, so it is a different name and does not exist yet.
            return Path.ChangeExtension(Path.GetTempFileName(), fileExtension);
        }

        /// <summary>
        /// Сформировать имя временного файла для документа.
        /// </summary>
        /// <param name="document">Описание документа.</param>
        /// <returns>Имя временного файла.</returns>
        public static string GetTempFileName(IAttachedFile document)
        {
            // A fresh Guid keeps names from colliding across calls for the same document name.
            var result = !document.Name.IsNullOrEmpty() ? $"{document.Name}.{Guid.NewGuid()}" : Guid.NewGuid().ToString();
            // Characters that are illegal in paths or file names are stripped from the whole name,
            // e.g. "a:b" becomes "ab.<guid>".
            result = new string(result.Where(c => !Path.GetInvalidPathChars().Contains(c) && !Path.GetInvalidFileNameChars().Contains(c)).ToArray());
            // The extension is appended after a dot, so it is expected without one. An empty
            // extension becomes "txt".
            var extension = document.Extension.IsNullOrEmpty() == false ? document.Extension : "txt";
            var tempFileName = $"{result}.{extension}";

            return Path.Combine(Path.GetTempPath(), tempFileName);
        }

        /// <summary>
        /// Открыть связанный документ или выполнить в зависимости от типа.
        /// </summary>
        /// <param name="filePath">Путь к файлу.</param>
        public static void OpenOrExecuteFile(string filePath)
        {
            var processInfo = new ProcessStartInfo(filePath);
            Process.Start(processInfo);
        }

        /// <summary>
        /// Открыть связанный документ или выполнить в зависимости от типа.
        /// </summary>
        /// <param name="file">Файл.</param>
        public static async Task OpenOrExecuteFile(IAttachedFile file)
        {
            OpenOrExecuteFile(await WriteFile(file));
        }

        /// <summary>
        /// Скопировать потоки.
        /// </summary>
        /// <param name="inputStream">Исходный поток.</param>
        /// <param name="outputStream">Целевой поток.</param>
        public static void CopyStream(Stream inputStream, Stream outputStream)
        {
            // Задаем буфер для копирования
            var buffer = new byte[inputStream.Length < BUFFER_SIZE ? inputStream.Length : BUFFER_SIZE];

            // Читаем данные из потока
            int read;
            // The buffer above is sized from Length, so the input must be seekable. Copying starts
            // at the input's current position. For an empty input the buffer is zero-length, Read
            // returns 0 and nothing is written.
            while ((read = inputStream.Read(buffer, 0, buffer.Length)) != 0)
            {
                // Записываем данные
                outputStream.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Получить все файлы в указанной папке и всех подпапках.
        /// </summary>
        /// <param name="folderPath">Путь к папке.</param>
        /// <returns>Файлы.</returns>
        public static IEnumerable<FileInfo> GetFilesRecursive(string folderPath)
        {
            var result = new List<FileInfo>();
            var folder = new DirectoryInfo(folderPath);
            // Depth first: files from subfolders come before the folder's own files. All results
            // are held in memory, and an inaccessible folder throws and aborts the whole call.
            foreach (var innerFolder in folder.GetDirectories())
            {
                result.AddRange(GetFilesRecursive(innerFolder.FullName));
            }
            result.AddRange(folder.GetFiles());

            return result;
        }

        /// <summary>
        /// Получить путь к папке приложения.
        /// </summary>
        /// <returns>Путь к папке приложения.</returns>
        public static string GetApplicationFolderPath()
        {
            return AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        }

        /// <summary>
        /// Записать файл на диск.
        /// </summary>
        /// <param name="file">Файл.</param>
        /// <returns>Путь сформированного файла.</returns>
        public static async Task<string> WriteFile(IAttachedFile file)
        {
            // Each call writes to a new temp path, and nothing here deletes earlier files.
            var result = GetTempFileName(file);
            await SaveFile(result, file);

            return result;
        }

        /// <summary>
        /// Сохранить файл.
        /// </summary>
        /// <param name="fileName">Путь файла.</param>
        /// <param name="file">Файл.</param>
        public static async Task SaveFile(string fileName, IAttachedFile file)
        {
            var content = await file.LoadAsync();
            SaveFile(fileName, content);
        }

       
        /// <summary>
        /// Сохранить файл.
        /// </summary>
        /// <param name="fileName">Путь файла.</param>
        /// <param name="content">Тело файла-образа.</param>
        public static void SaveFile(string fileName, byte[] content)
        {
            // FileMode.Create truncates an existing file. Disposing the writer also closes the
            // FileStream.
            using (var fileStream = new BinaryWriter(new FileStream(fileName, FileMode.Create)))
            {
                fileStream.Write(content);
            }
        }

        /// <summary>
        /// Считать поток в байты.
        /// </summary>
        /// <param name="stream">Поток.</param>
        /// <returns>Набор байт.</returns>
        public static byte[] ReadStream(this Stream stream)
        {
            // Disposing the reader also closes the stream. Reading starts at the current position,
            // so a stream that is not at its start returns fewer than Length bytes.
            using (var reader = new BinaryReader(stream))
            {
                return reader.ReadBytes((int) stream.Length);
            }
        }

        /// <summary>
        /// Сохранить файл.
        /// </summary>
        /// <param name="fullName">Полное имя файла.</param>
        /// <param name="content">Содержимое файла</param>
        /// <param name="fileTable">Объект работы с файлом.</param>
        /// <returns>Сохраненный файл.</returns>
        public static UnsavedAttachedFile SaveFile(string fullName, byte[] content, IFileTable fileTable)
        {
            string name = null;
            string extension = null;
            // Nothing is written to disk here. Path.GetExtension keeps the dot:
            // "C:\docs\report.pdf" gives name "report" and extension ".pdf". A null or empty
            // fullName leaves both null.
            if (!fullName.IsNullOrEmpty())
            {
                name = Path.GetFileNameWithoutExtension(fullName);
                extension = Path.GetExtension(fullName);
            }

            return new UnsavedAttachedFile(name, extension, null, content, fileTable);
        }

        /// <summary>
        /// Ограничение десериализации только массивом байт.
        /// </summary>
        private sealed class ByteArrayBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the type name is checked; the assembly name is ignored.
                if (typeName == typeof(byte[]).FullName)
                {
                    return typeof(byte[]);
                }

                throw new SerializationException($"Тип {typeName} не допускается.");
            }
        }
    }
}
