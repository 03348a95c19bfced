using System;
using System.Linq;
using System.IO;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Exceptions;

namespace Dalritor.Core.DataStruct.Services
{
    public class DalritorVersionService : IDalritorVersionService
    {
        private readonly IDbContextFactory<DboContext> _dbContextFactory;

        public DalritorVersionService(IDbContextFactory<DboContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        public Version ApplicationVersion
        {
            // Throws if no loaded assembly is named Dalritor.Core.
            get { return AppDomain.CurrentDomain.GetAssemblies().First(assm => assm.GetName().Name == "Dalritor.Core").GetName().Version; }
        }

        /// <summary>
        /// Дата последнего изменения файла сборки
        /// </summary>
        public DateTime ModulesOldestBuildDate
        {
            get
            {
                // The full local path is taken from the code base URI, so the file is looked up
                // where the assembly was loaded from.
                var codeBase = AppDomain.CurrentDomain.GetAssemblies().First(assm => assm.GetName().Name == "Dalritor.Core").GetName().CodeBase;
                var assemblyFiles = string.IsNullOrEmpty(codeBase) ? codeBase : new Uri(codeBase).LocalPath;
                // An empty name gives the default DateTime; a missing file gives the value
                // File.GetLastWriteTime returns for absent files rather than an exception.
                return !string.IsNullOrEmpty(assemblyFiles) ? File.GetLastWriteTime(assemblyFiles) : new DateTime();
            }
        }

        public Version ClickOnceVersion { get; set; }

        /// <summary>
        /// Получить версию БД, к которой подключается клиентское приложение
        /// </summary>
        public Version GetStorageVersion()
        {
            using (var context = _dbContextFactory.Create())
            {
                // The most recently modified model definition decides the version, not the highest
                // version number.
                var lastMod = context.ModelDefinitions.OrderByDescending(it => it.ModifiedAt).FirstOrDefault(); // last dates need when table migration generated early
                if (lastMod == null)
                {
                    // An empty model definitions table means the storage version cannot be
                    // determined.
                    throw new InvalidStorageVersionException(Resources.DBVersionChecker_UnknownVersion);
                }
                return new Version(lastMod.MajorVersion, lastMod.MinorVersion);
            }
        }
    }
}
