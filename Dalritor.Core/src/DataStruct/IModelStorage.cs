using Dalritor.Core.DataStruct.CustomModel;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Хранилище модели
    /// </summary>
    public interface IModelStorage
    {
        /// <summary>
        /// Сохранить модель в базу данных
        /// </summary>
        bool SqlStoreModel(IModel model, string currentUserName, IEnumerable<string> tags, System.DateTime now, out string errors);

        /// <summary>
        /// Information about the database server and the database that the model is stored in.
        /// </summary>
        string GetServerName();
        string GetServerAddress();
        string GetDbName();

        /// <summary>
        /// Tells whether the given model matches the latest model version in the database.
        /// </summary>
        bool IsModelVersionActual(IModel model);

        int GetLastDbModelVersion();
        
        /// <summary>
        /// Загрузить модель из базы данных
        /// </summary>
        Model SqlRestoreModel(string name, bool useLocalCache);
       
        /// <summary>
        /// Like SqlRestoreModel, but takes an explicit model version. Null means no particular
        /// version is requested.
        /// </summary>
        Model InternalSqlRestoreModel(string name, bool useLocalCache, int? modelVersion);

        /// <summary>
        /// Tells whether the latest model definition in the database needs the structure procedures
        /// run.
        /// </summary>
        bool GetLastDbModelNeedPS();
    }
}
