/*
 * Keeps per-user and shared settings as strings in an in-memory dictionary that Reload fills from
 * the database and Save writes back. Reads go through GetValue, which parses the stored text by
 * the requested type and records the default for a missing name; writes go through SetValue and
 * stay in memory until Save. Save first folds the path history into two settings, then upserts
 * every entry keyed by owner SID and name, where names marked in IsUserSetting get the current
 * user's GUID and all others an empty SID. Reload also remembers the connection string it chose.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Common.Resource.Properties;
using System.Configuration;
using System.Data.Entity.Migrations;
using System.Linq;
using Dalritor.Core.Common.History;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.Extensions;
using Dalritor.Core.Properties;
using System.Data.SqlClient;
using EntityFramework.Extensions;
using Dalritor.Core.Common;
using Resources = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.Configuration
{
    /// <summary>
    /// Представляет глобальные пользовательские настройки, которые сохраняются и загружаются из базы данных.
    /// </summary>
    public class GlobalSettings : IGlobalSettings 
    {
        /// <summary>
        /// Supplies the current identity, used by Save when no SID is passed and by Reload to
        /// choose whose settings to load.
        /// </summary>
        private readonly Dalritor.Core.Security.IAuthenticationService _authenticationService;
        /// <summary>
        /// Opens DboContext for Save and ClearValuesForUser and is passed to the settings query in
        /// Reload; its connection string is also Reload's fallback.
        /// </summary>
        private readonly IDbConnectionManager _dbConnectionManager;

        /// <summary>
        /// Setting names as stored in the Name column; renaming one means values saved under the
        /// old name are no longer found.
        /// </summary>
        private const string FAVORITE_PATHS_SETTING_NAME   = "FavoritePaths";
        private const string LAST_MODEL_VIEW_SETTING_NAME = "LastModelView";
        private const string LAST_PATHS_SETTING_NAME = "LastPaths";
        private const string SUPPORT_EMAIL_SETTING_NAME = "SupportEMail";
        private const string SPHINX_CONNECTION_STRING_SETTING_NAME = "SphinxConnectionString";
        private const string FORM_DESIGNER_SETTINGS_NAME = "FormDesignerSettings";
        private const string GRID_SETTINGS_NAME = "GridSettings";
        private const string SHOW_EXPRESSION_HELP_NAME = "ShowExpressionHelp";
        private const string LAST_USER_PROFILE_SETTING_NAME = "LastUserProfile";

        /// <summary>
        /// Контейнер с параметрами
        /// </summary>
        private GlobalSettingsContainer _container;

        /// <summary>
        /// Names marked true are saved under the current user's GUID; a name absent here, such as
        /// SPHINX_CONNECTION_STRING_SETTING_NAME, is saved with an empty SID.
        /// </summary>
        protected readonly Dictionary<string, bool> IsUserSetting = new Dictionary<string, bool>()
        {
            {SUPPORT_EMAIL_SETTING_NAME, true},
            {LAST_MODEL_VIEW_SETTING_NAME, true},
            {LAST_PATHS_SETTING_NAME, true},
            {FAVORITE_PATHS_SETTING_NAME, true},
            {FORM_DESIGNER_SETTINGS_NAME, true},
            {GRID_SETTINGS_NAME, true},
            {SHOW_EXPRESSION_HELP_NAME, true},
            {LAST_USER_PROFILE_SETTING_NAME, true},
        };

        /// <summary>
        /// Connection string chosen by the last Reload; GetConnectionString(true) returns it
        /// instead of reading application settings again.
        /// </summary>
        private string _lastLoadedConnectionString;
        /// <summary>
        /// Словарь связывающий тип и способ его десериализации
        /// </summary>
        private readonly Dictionary<Type, Func<string, object>> _parsedDictionary = new Dictionary<Type, Func<string, object>>()
        {
            {typeof (int), value => int.Parse(value)},
            {typeof (string), value => value},
            {typeof (bool), value => bool.Parse(value)},
            {typeof (DateTime), value => DateTime.Parse(value)},
            {typeof (double) , value => double.Parse(value)},
            {typeof (decimal) , value => decimal.Parse(value)}

        };
        /// <summary>
        /// Токен синхронизации
        /// </summary>
        private readonly object _valuesLock = new object();
        /// <summary>
        /// Path history held in memory; the History getter fills it from the settings and Save
        /// serializes it back.
        /// </summary>
        private readonly History _history = new History();

        /// <summary>
        /// Создает экземпляр
        /// </summary>
        public GlobalSettings(Dalritor.Core.Security.IAuthenticationService authenticationService, IDbConnectionManager dbConnectionManager)
        {
            _authenticationService = authenticationService;
            _dbConnectionManager = dbConnectionManager;
        }

        /// <summary>
        /// Возвращает необходимое значение отображенное по имени
        /// </summary>
        /// <typeparam name="T">Тип возвращаемых данных</typeparam>
        /// <param name="name">Уникальное имя</param>
        /// <param name="defaultValue">Дефолтное значение, которое должно быть возвращено если значение не было установлено</param>
        /// <returns>Искомое значение</returns>
        public T GetValue<T>(string name, T defaultValue)
        {
            GlobalSettingsContainer settingsContainer = GetSettingsContainer();
            if (settingsContainer == null)
            {
                return defaultValue;
            }

            string value;

            //если  значение равно null, возвращаем значение по умолчанию,
            //устанавливаем отображение к этому значению
            if (!settingsContainer.TryGetValue(name, out value))
            {
                // Recording the default means the next Save writes it to the database, so a first
                // read of a missing name creates its row.
                settingsContainer.Add(name, defaultValue.ToString());
                return defaultValue;
            }

            // T must be one of the six types in _parsedDictionary; the parsers, like ToString in
            // SetValue, use the current culture.
            return (T)_parsedDictionary[typeof(T)](value);
        }

        /// <summary>
        /// Устанавливает новое значение по имени
        /// <remarks>
        /// Чтобы значение было сохранено, необходимо вызвать метод <code>Save</code>
        /// </remarks>
        /// </summary>
        /// <typeparam name="T">Тип значения</typeparam>
        /// <param name="name">Уникальное имя</param>
        /// <param name="value">Значение</param>
        /// <seealso cref="M:Dalritor.Core.Configuration.GlobalSettings.Save"/>
        public void SetValue<T>(string name, T value)
        {
            // Only the in-memory text is replaced, overwriting any earlier value; nothing reaches
            // the database until Save.
            GetSettingsContainer()[name] = value.ToString();
        }

        /// <summary>
        /// Получает контейнер с значениями. Инициализирует если он равен null
        /// </summary>
        /// <returns></returns>
        private GlobalSettingsContainer GetSettingsContainer()
        {
            // The lock guards only the lazy creation of the container, so concurrent first calls
            // share one instance; reads and writes of the dictionary happen outside it.
            lock (_valuesLock)
            {
                return _container ??(_container = new GlobalSettingsContainer());
            }
        }

        /// <summary>
        /// История вводимых имен, последних путей и их избранных значений
        /// </summary>
        public History History 
        {
            get
            {
                // Each list is loaded from its setting only while it is empty, so after Clear or
                // RefreshHistory the next access reads the stored text again.
                if (_history.LastPathsCount == 0) _history.InitLastPaths(GetValue(LAST_PATHS_SETTING_NAME, string.Empty));
                if (_history.FavoritePathsCount == 0) _history.InitFavoritePaths(GetValue(FAVORITE_PATHS_SETTING_NAME, string.Empty));
                return _history;
            }
        }

        public string SupportEMail
        {
            get
            {
                // Falls back to a built-in support address when nothing is stored.
                return GetValue<string>(SUPPORT_EMAIL_SETTING_NAME, "mailto:service@vendor.example");
            }
            set
            {
                SetValue(SUPPORT_EMAIL_SETTING_NAME, value);
            }
        }

        public string LastModelView
        {
            get
            {
                return GetValue(LAST_MODEL_VIEW_SETTING_NAME, string.Empty);
            }
            set
            {
                SetValue(LAST_MODEL_VIEW_SETTING_NAME, value);
            }
        }

        public string SphinxConnectionString
        {
            get
            {
                return GetValue(SPHINX_CONNECTION_STRING_SETTING_NAME, string.Empty);
            }
            set
            {
                SetValue(SPHINX_CONNECTION_STRING_SETTING_NAME, value);
            }
        }

        public string FormDesignerSettings
        {
            get
            {
                return GetValue(FORM_DESIGNER_SETTINGS_NAME, string.Empty);
            }
            set
            {
                SetValue(FORM_DESIGNER_SETTINGS_NAME, value);
            }
        }

        public string GridSettings
        {
            get
            {
                return GetValue(GRID_SETTINGS_NAME, string.Empty);
            }
            set
            {
                SetValue(GRID_SETTINGS_NAME, value);
            }
        }

        public bool ShowExpressionHelp
        {
            get
            {
                // Defaults to true; with nothing stored the first read records "True", which
                // bool.Parse later reads back as true.
                return GetValue(SHOW_EXPRESSION_HELP_NAME, true);
            }
            set
            {
                SetValue(SHOW_EXPRESSION_HELP_NAME, value);
            }
        }

        public string LastUserProfile
        {
            get
            {
                return GetValue(LAST_USER_PROFILE_SETTING_NAME, string.Empty);
            }
            set
            {
                SetValue(LAST_USER_PROFILE_SETTING_NAME, value);
            }
        }

        /// <summary>
        /// Built from two appSettings keys on every read; a missing key leaves that part of the
        /// text empty.
        /// </summary>
        public string SignalRConnectionString => string.Format(@"http://{0}:{1}",
            ConfigurationManager.AppSettings["SignalRDomain"], ConfigurationManager.AppSettings["SignalRPort"]);

        /// <summary>
        /// Удаляет все сохраненные ранее пути и избранные значения из памяти
        /// </summary>
        public void RefreshHistory()
        {
            // Empties only the in-memory lists; the stored settings are untouched and the History
            // getter reloads from them.
            _history.Clear();
        }

        /// <summary>
        /// Size limit that Save passes to the history serializers.
        /// </summary>
        const int HISTORY_KEYS_LIMIT = 100000;

        /// <summary>
        /// Сериализует строки в соответствующие контейнеры в глобальных настройках
        /// </summary>
        private void SerializeHistoryToSettings(int maxValueSize)
        {
            // An empty list, or a serializer returning empty text, leaves the stored setting as it
            // was instead of clearing it.
            if (_history.FavoritePathsCount > 0)
            {
                var serializedFavoritePathed = _history.SerializeFavoritePaths(HistoryHelper.ConvertTo, maxValueSize);
                if (!string.IsNullOrEmpty(serializedFavoritePathed))
                {
                    SetValue(FAVORITE_PATHS_SETTING_NAME, serializedFavoritePathed);
                }
            }

            if (_history.LastPathsCount > 0)
            {
               var serializedHistory = _history.SerializeLastPaths(HistoryHelper.ConvertTo, maxValueSize);
               if (!string.IsNullOrEmpty(serializedHistory))
               {
                    SetValue(LAST_PATHS_SETTING_NAME, serializedHistory);
               }
            }
        }

        /// <summary>
        /// Parses the text as a SQL Server connection string, replaces its password with the
        /// decrypted form and rebuilds the string; on a FormatException from decryption the
        /// password stays as read.
        /// </summary>
        private string DecryptConnectionStringPassword(string encryptedConnectionString)
        {
            var conStrBuilder = new SqlConnectionStringBuilder(encryptedConnectionString);
            try
            {
                conStrBuilder.Password = Cryptography.CryptographyUtility.StringDecrypt(conStrBuilder.Password);
            }
            catch (FormatException ex)
            {}
            return conStrBuilder.ToString();
        }

        /// <summary>
        /// Sources in order: the string remembered by Reload when asked for and not empty, else the
        /// newest saved connection string in application settings, else the single default
        /// ConnectionString, the last two with their passwords decrypted.
        /// </summary>
        protected string GetConnectionString(bool useLastLoadedConnectionString)
        {
            string connectionString;
            if (!String.IsNullOrEmpty(_lastLoadedConnectionString) && useLastLoadedConnectionString)
            {
                connectionString = _lastLoadedConnectionString;
            }
            else if (!String.IsNullOrEmpty(Settings.Default.ConnectionStrings.Cast<string>().LastOrDefault()))
            {
                connectionString = DecryptConnectionStringPassword(Settings.Default.ConnectionStrings.Cast<string>().LastOrDefault());
            }
            else
            {
                connectionString = DecryptConnectionStringPassword(Settings.Default.ConnectionString);
            }
            return connectionString;
        }

        /// <summary>
        /// Сохраняет значения по имени
        /// </summary>
        public void Save(IUniqueIdentifier currentUserSid = null)
        {
            // History is serialized first so the two path settings are among the entries written
            // below.
            SerializeHistoryToSettings(HISTORY_KEYS_LIMIT);
            try
            {
                using (DboContext context = new DboContext(_dbConnectionManager))
                {
                    // Without an explicit SID the current identity is used.
                    if (currentUserSid == null) currentUserSid = _authenticationService.Identity.UID;
                    GlobalSettingsContainer settingsContainer = GetSettingsContainer();
                    List<SysUserSettings> entities = new List<SysUserSettings>();
                    // ToArray takes a snapshot, so the loop works over a fixed set of entries.
                    foreach (var setting in settingsContainer.ToArray())
                    {
                        var userSid = string.Empty;
                        bool isUserSetting;
                        if (IsUserSetting.TryGetValue(setting.Key, out isUserSetting) && isUserSetting)
                            userSid = Common.UniqueIdentifierHelper.GetGuid(currentUserSid).ToString();
                        entities.Add(new SysUserSettings() { SID = userSid, Name = setting.Key, Value = setting.Value });
                    }
                    // AddOrUpdate matches existing rows on SID plus Name, updating those and
                    // inserting the rest, so saving twice does not duplicate rows.
                    context.SysUserSettings.AddOrUpdate(setting => new { setting.SID, setting.Name }, entities.ToArray());
                    context.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including from serialization or the database, is wrapped in
                // ConfigurationException with the save error message.
                throw new ConfigurationException(Resources.SaveConfigurationError, ex);
            }
        }

        /// <summary>
        /// Загружает значения сохранённые ранее по имени
        /// </summary>
        public void Reload(InteractionLevel interactionLevel = InteractionLevel.Full)
        {
            string connectionString;
            // Full interaction reads the connection string from application settings, falling back
            // to the connection manager's if that throws; other levels use the connection
            // manager's directly.
            if (interactionLevel == InteractionLevel.Full)
            {
                try
                {
                    connectionString = GetConnectionString(false);
                }
                catch (Exception ex)
                {
                    connectionString = _dbConnectionManager.Connection.ConnectionString;
                }
            }
            else
            {
                connectionString = _dbConnectionManager.Connection.ConnectionString;
            }

            // Without an identity, the in-memory settings and history are kept as they are and
            // only the remembered connection string changes.
            var sid = _authenticationService.Identity.UID;
            if(sid != null)
            {
                // Clearing before loading means names absent from the database vanish from memory
                // instead of keeping older values.
                _history.Clear();
                GlobalSettingsContainer settingsContainer = GetSettingsContainer();
                settingsContainer.Clear();
                try
                {
                    var settings = SysUserSettings.GetSettings(sid, _dbConnectionManager)
                        .Select(setting => new KeyValuePair<string, string>(setting.Name, setting.Value));
                    settingsContainer.AddRange(settings);
                }
                catch (Dalritor.Core.QueryBuilder.ModelStorageException ex)
                {
                    // Only ModelStorageException is wrapped; other exceptions pass through
                    // unchanged.
                    throw new ConfigurationException(Resources.LoadConfigurationError, ex);
                }
            }

            // Remembered even when no identity was available.
            this._lastLoadedConnectionString = connectionString;
        }

        public void ClearValuesForUser(IUniqueIdentifier sid)
        {
            // A null SID deletes nothing.
            if (sid == null) return;
            try
            {
                using (DboContext context = new DboContext(_dbConnectionManager))
                {
                    var query = SysUserSettings.GetSettingsQuery(context, sid, _dbConnectionManager);
                    // Delete issues a bulk delete of the matching rows in the database, without
                    // loading them or calling SaveChanges.
                    query.Delete();
                }
            }
            catch (Exception ex)
            {
                throw new ConfigurationException(Resources.SaveConfigurationError, ex);
            }
        }
    }
}
