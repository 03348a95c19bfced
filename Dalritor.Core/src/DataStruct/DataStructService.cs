/*
 * Owns the single in-memory model that is restored from model storage and shares it through
 * GetModel. Start checks the storage version and then loads the model, and Stop closes all
 * database connections before disposing the model. Dispose also runs Stop. Loading, clearing and
 * swapping the model happen under _modelSync, and reloads are serialized by _reloadLock so that
 * concurrent callers do not restore the model twice. SaveModel only stores after the model
 * actuality checks pass, and a stale model is reloaded along the way.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Logging;
using NLog;
using Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct
{
    public sealed class DataStructService : IDataStructService
    {
        #region Constructors

        public DataStructService(IConfigurationService configurationService, IModelStorage modelStorage,
            IDalritorVersionService dalritorVersionService, IDbConnectionManager dbConnectionManager,
            ITypedLogger<DataStructService> logger)
        {
            _configurationService = configurationService;
            _modelStorage = modelStorage;
            _dalritorVersionService = dalritorVersionService;
            _dbConnectionManager = dbConnectionManager;
            // Only the underlying logger instance is kept, not the typed wrapper.
            _logger = logger.Instance;
        }

        /// <summary>
        /// The version check runs first. LoadModel then throws when no connection string is
        /// configured.
        /// </summary>
        public void Start()
        {
            CheckStorageVersion(_dalritorVersionService.ApplicationVersion);

            LoadModel();
        }

        public void Stop()
        {
            _dbConnectionManager.CloseAllConnections();
            ClearModel();
        }


        public void CheckStorageVersion(Version applicationVersion)
        {
            var currentStorageVersion = _dalritorVersionService.GetStorageVersion();

            var checkStorageVersion = applicationVersion.ToString(4);
            if (currentStorageVersion == null)
            {
                return;
            }

            var checkMajorDbVersion = currentStorageVersion.ToString(2);
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// When ModelHelper reports the model is out of date, this returns false with a resource
        /// message. Otherwise storing goes ahead only if CheckIfModelActualAndTryToSafeRefresh
        /// returns true, which happens unless no model exists at all. In that case message stays
        /// null. After a reload, the passed model is the one stored.
        /// </summary>
        public bool SaveModel(IModel model, string userName, IEnumerable<string> tags, DateTime now, out string message)
        {
            message = null;

            if (!ModelHelper.CheckModelActuality(this))
            {
                message = Dalritor.Common.Resource.Properties.Resources.EntityTypeCommandProvider_ModelChanged;
                return false;
            }

            return CheckIfModelActualAndTryToSafeRefresh(model) && _modelStorage.SqlStoreModel(model, userName, tags, now, out message);
        }

        /// <summary>
        /// A null argument falls back to the loaded model, and the result is false when neither
        /// exists.
        /// </summary>
        public bool IsModelActual(IModel model = null)
        {
            var actualModel = model ?? GetModel();

            return actualModel != null && _modelStorage.IsModelVersionActual(actualModel);
        }

        /// <summary>
        /// There are three cases. With no model, it returns false. With a stale model, it reloads
        /// and reports true. With an actual model, it returns true.
        /// </summary>
        public bool CheckIfModelActualAndTryToSafeRefresh(IModel model)
        {
            var currentModel = model ?? GetModel();

            var modelActual = IsModelActual(model);

            if (currentModel != null && !modelActual)
            {
                ReloadModel();
                return true;
            }

            return modelActual;
        }

        /// <summary>
        /// Получить ссылку на модель
        /// </summary>
        /// <returns>Модель</returns>
        public IModel GetModel()
        {
            return _dalritorModel;
        }

        #endregion Public methods

        #region Model

        /// <summary>
        /// метод инициализации модели экземпляра storage
        /// </summary>
        /// <param name="modelStorage">хранилище</param>
        /// <param name="useLocalCache">использовать локальный кеш при загрузке модели</param>
        /// <returns></returns>
        public IModel InitializeModel(IModelStorage modelStorage, bool useLocalCache = true)
        {
            if (_dalritorModel != null && !modelStorage.IsModelVersionActual(_dalritorModel))
            {
                return _dalritorModel; //потокобезопасно уже загружена
            }

            // Under the lock, the model is restored only when none is loaded, so concurrent first
            // callers all receive the same instance.
            lock (_modelSync)
            {
                if (_dalritorModel == null)
                {
                    Model model = modelStorage.SqlRestoreModel("Dalritor", useLocalCache);
                    _dalritorModel = model;
                }

                return _dalritorModel;
            }
        }

        public bool CheckNeedPSInDB()
        {
            return _modelStorage.GetLastDbModelNeedPS();
        }

        /// <summary>
        /// Disposing and nulling under the lock makes the next InitializeModel restore a fresh
        /// model.
        /// </summary>
        public void ClearModel()
        {
            lock (_modelSync)
            {
                _dalritorModel?.Dispose();
                _dalritorModel = null;
            }
        }

        private void LoadModel()
        {
            if (string.IsNullOrEmpty(_dbConnectionManager.GetConnectionString()))
            {
                throw new ModelException(Dalritor.Common.Resource.Properties.Resources.Service_NoConnectionStringError);
            }

            try
            {
                // The local cache is skipped in debug builds.
                bool useLocalCache = !CompilationMode.IsDebug;

                InitializeModel(_modelStorage, useLocalCache);
            }
            catch (Exception e)
            {
                _logger.Error(e);

                // The error is logged, and the bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// The version is captured before the lock. Suppose two threads both see version 5. The
        /// first restores version 6, and the second then finds the token 5 no longer matches. It
        /// skips restoring and only verifies that version 6 is actual, throwing ModelException if
        /// not.
        /// </summary>
        public void ReloadModel()
        {
            var model = GetModel();
            var token = model?.CurrentVersion;

            lock (_reloadLock)
            {
                if (token == GetModel().CurrentVersion)
                {
                    var newModel = _modelStorage.SqlRestoreModel("Dalritor", !CompilationMode.IsDebug);
                    Model oldModel;
                    // Only the swap holds _modelSync, and the old model is disposed after the lock
                    // is released.
                    lock (_modelSync)
                    {
                        oldModel = _dalritorModel;
                        _dalritorModel = newModel;
                    }
                    oldModel?.Dispose();
                    return;
                }

                if (!IsModelActual())
                {
                    throw new ModelException("Проблемы с обновлением модели");
                }
            }
        }

        #endregion Model

        #region IDisposable Interface

        public void Dispose()
        {
            Stop();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Static, so model loading, clearing and swapping are serialized across every instance of
        /// the service, while _reloadLock is separate for each instance.
        /// </summary>
        private static readonly object _modelSync = new object();
        private readonly IConfigurationService _configurationService;
        private Model _dalritorModel;
        private readonly IModelStorage _modelStorage;
        private readonly IDalritorVersionService _dalritorVersionService;
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly ILogger _logger;
        private object _reloadLock = new object();

        #endregion Fields
    }
}
