/*
 * Abstract base for model storage: subclasses supply the database access, and the base adds a
 * version check and a restore that passes no explicit version. ForLock is a lock object that
 * subclasses share.
 */
using Dalritor.Core.DataStruct.CustomModel;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct
{
    public abstract class ModelStorage : IModelStorage
    {
        protected readonly object ForLock = new object();
        public abstract bool SqlStoreModel(IModel model, string currentUserName, IEnumerable<string> tags, System.DateTime now, out string errors);

        public abstract string GetServerName();
        public abstract string GetDbName();

        public abstract string GetServerAddress();
        public abstract int GetLastDbModelVersion();

        public abstract Model InternalSqlRestoreModel(string name, bool useLocalCache, int? modelVersion);
        public abstract bool GetLastDbModelNeedPS();

        public bool IsModelVersionActual(IModel model)
        {
            // A model with version 0 counts as current without querying the database; otherwise
            // its version must equal the latest stored version.
            if (model.CurrentVersion == default(int))
            {
                return true;
            }
            return GetLastDbModelVersion() == model.CurrentVersion;
        }

        public Model SqlRestoreModel(string name, bool useLocalCache)
        {
            return InternalSqlRestoreModel(name, useLocalCache, null);
        }

    }

}
