/*
 * Persists recent-action records as one XML file in the user's isolated storage. The file is named
 * after the database catalog in the configured connection string, so each database keeps its own
 * list. SaveItems serializes the whole array and overwrites the file. LoadItems reads the file
 * back and returns an empty array when the file is empty or cannot be parsed. Both go through
 * GetIsolatedStorageFile, which prefers the application store and, after its first failure, uses
 * the assembly store for the rest of the instance's life.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Helpers;
using Dalritor.Core.Logging;
using NLog;

namespace Dalritor.Core.Services.RecentActions
{
    public class RecentActionsIsolatedStorage : IStorage<RecentActionInfo>
    {
        private readonly ILogger _logger;

        private const string FILE_NAME_PATTERN = "Dalritor_RecentActions_{0}.xml";

        private readonly string _fileName;

        /// <summary>
        /// Cleared after the first IsolatedStorageException, so later calls go straight to the
        /// assembly store without retrying.
        /// </summary>
        private bool _canGetAppId = true;


        public RecentActionsIsolatedStorage(IConfigurationService configurationService, ITypedLogger<RecentActionsIsolatedStorage> logger)
        {
            _logger = logger.Instance;

            // Only InitialCatalog is used; for example, Initial Catalog=Sales gives the file name
            // Dalritor_RecentActions_Sales.xml.
            var csb = new System.Data.SqlClient.SqlConnectionStringBuilder(configurationService.ConnectionString);

            _fileName = string.Format(FILE_NAME_PATTERN, csb.InitialCatalog);
        }


        /// <summary>
        /// Сохраняет последние действия в изолированное хранилище
        /// </summary>
        /// <param name="items"></param>
        public void SaveItems(IEnumerable<RecentActionInfo> items)
        {
            var str = XmlHelper.SerializeToString(items.ToArray());

            // Записываем на диск
            var isf = GetIsolatedStorageFile();
            // FileMode.Create truncates any existing file, so each save replaces every stored
            // record rather than appending.
            using (var writer = new StreamWriter(new IsolatedStorageFileStream(_fileName, FileMode.Create, isf)))
            {
                try
                {
                    writer.Write(str);
                    writer.Flush();
                }
                finally
                {
                    writer.Close();
                }
            }
        }


        /// <summary>
        /// Загружает последние действия из изолированного хранилища
        /// </summary>
        /// <returns></returns>
        public IEnumerable<RecentActionInfo> LoadItems()
        {
            var isf = GetIsolatedStorageFile();

            // OpenOrCreate creates an empty file on first use, so a missing file reads as an empty
            // string and yields an empty array.
            using (var reader = new StreamReader(new IsolatedStorageFileStream(_fileName, FileMode.OpenOrCreate, isf)))
            {
                try
                {
                    var str = reader.ReadToEnd();

                    return !string.IsNullOrEmpty(str) ? XmlHelper.DeserializeFromString(str, typeof(RecentActionInfo[])) as RecentActionInfo[] : new RecentActionInfo[0];
                }
                catch (Exception)
                {
                    return new RecentActionInfo[0];
                }
                finally
                {
                    reader.Close();
                }
            }
        }


        /// <summary>
        /// Получает изолированное хранилище данных пользователя
        /// </summary>
        /// <returns></returns>
        private IsolatedStorageFile GetIsolatedStorageFile()
        {
            if (!_canGetAppId)
                // уже попробовали, не получается, никакого смысла убсалываться снова
                return IsolatedStorageFile.GetUserStoreForAssembly();
            
            try
            {
                return IsolatedStorageFile.GetUserStoreForApplication();
            }
            catch (IsolatedStorageException)
            {
                _logger.Warn("UserStoreForApplication is failed");
                _canGetAppId = false;
                return IsolatedStorageFile.GetUserStoreForAssembly();
            }
        }
    }
}
