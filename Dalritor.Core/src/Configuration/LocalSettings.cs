/*
 * Desktop settings kept in the application's user settings. Connection strings are held decrypted
 * in memory, newest last, and the whole list is written back with encrypted passwords each time
 * LastConnectionStringDecrypted is set, which also drops the same database's older entry and
 * limits the list to seven when adding. The other properties pass straight through to
 * Settings.Default, and Save and Reload persist or reread them. SettingPropertyDescriptor exposes
 * a named property of ConfigurationService to the component model, reading and writing it by
 * reflection.
 */
using Dalritor.Core.Cryptography;
using Dalritor.Core.Logging;
using Dalritor.Core.Properties;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using Dalritor.Core.Common;

namespace Dalritor.Core.Configuration
{
    public class LocalSettings : ISettings
    {
        #region Private Constants

        /// <summary>
        /// Upper bound on remembered connections enforced by the setter.
        /// </summary>
        private const int MAX_SAVED_CONNECTIONS_COUNT = 7;

        #endregion Private Constants

        #region Class members declaration

        /// <summary>
        /// Ordered oldest first, newest last; passwords are held in plain form here and encrypted
        /// only when written to settings.
        /// </summary>
        private readonly List<string> _connectionStrings = new List<string>(MAX_SAVED_CONNECTIONS_COUNT);

        #endregion

        #region Constructors

        /// <summary>
        /// Создает экземпляр класса <code>LocalSettings</code>.
        /// </summary>
        public LocalSettings()
        {
            // Loaded once at construction; Reload does not refresh this list.
            foreach (var connStr in Settings.Default.ConnectionStrings)
            {
                var decryptedConnStr = CryptographyUtility.DecryptConnectionStringPassword(connStr);

                _connectionStrings.Add(decryptedConnStr);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Desktop settings use the per-user local application data folder.
        /// </summary>
        public Environment.SpecialFolder SpecialFolder
        {
            get
            {
                return Environment.SpecialFolder.LocalApplicationData;
            }
        }

        /// <summary>
        /// Получает либо устанавливает последнюю строку подключения к БД.
        /// </summary>
        public string LastConnectionStringDecrypted
        {
            get
            {
                // Newest remembered connection; when there is none, the single default
                // ConnectionString setting with its password decrypted.
                var str = ConnectionStrings.LastOrDefault();
                if (string.IsNullOrEmpty(str))
                {
                    str = CryptographyUtility.DecryptConnectionStringPassword(Settings.Default.ConnectionString);
                }

                return str;
            }
            set
            {
                int sameConnectionIndex;

                // A string for the same server and database replaces the older entry, so choosing
                // it again moves it to the end. Example: list [A, B, C] and a new string for B's
                // database gives [A, C, B'].
                if (HasSameConnection(_connectionStrings, value, out sameConnectionIndex))
                {
                    _connectionStrings.RemoveAt(sameConnectionIndex);
                }

                // With seven stored and a new database, the oldest entry is removed before
                // appending, keeping the count at seven.
                if (_connectionStrings.Count == MAX_SAVED_CONNECTIONS_COUNT)
                {
                    _connectionStrings.RemoveAt(0);
                }
                _connectionStrings.Add(value);

                StringCollection strConnections = new StringCollection();

                // Every entry is encrypted and rewritten with MultipleActiveResultSets and Pooling
                // switched on; the in-memory list keeps the strings as given.
                foreach (var connStr in _connectionStrings)
                {
                    var connStrBldr = new SqlConnectionStringBuilder(connStr);
                    connStrBldr.Password = CryptographyUtility.StringEncrypt(connStrBldr.Password);
                    connStrBldr.MultipleActiveResultSets = true;
                    connStrBldr.Pooling = true;

                    strConnections.Add(connStrBldr.ToString());
                }
                // Replaces the stored collection; it reaches disk only after Save.
                Settings.Default.ConnectionStrings = strConnections;
            }
        }

        /// <summary>
        /// Проверяет ссылаются ли строки подключения на одну и ту же базу данных.
        /// </summary>
        /// <param name="connString1">Первая строка подключения.</param>
        /// <param name="connString2">Вторая строка подключения.</param>
        /// <returns>True - строки подключения ссылаются на одну базу данных, false - в противном случае.</returns>
        private bool IsConnectToTheSameDatabase(string connString1, string connString2)
        {
            // Compares only data source and initial catalog, ignoring case, so different logins or
            // options to one database count as the same connection.
            var conStrBldr1 = new SqlConnectionStringBuilder(connString1);
            var conStrBldr2 = new SqlConnectionStringBuilder(connString2);

            return (String.Compare(conStrBldr1.DataSource, conStrBldr2.DataSource, StringComparison.OrdinalIgnoreCase) == 0
                &&
                String.Compare(conStrBldr1.InitialCatalog, conStrBldr2.InitialCatalog, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Поиск в коллекции строк подключения к конкретной базе данных.
        /// </summary>
        /// <param name="connectionStrings">Коллекция, в которой осуществляется поиск.</param>
        /// <param name="connection">Строка подключения к базе данных.</param>
        /// <param name="sameIndex">Индекс найденной строки подключения.</param>
        /// <returns>True - Строка подключения найдена</returns>
        private bool HasSameConnection(IEnumerable<string> connectionStrings, string connection, out int sameIndex)
        {
            // Yields the index of the first match, or -1 and false when none matches.
            int i = 0;
            sameIndex = -1;
            foreach (var conn in connectionStrings)
            {
                if (IsConnectToTheSameDatabase(conn, connection))
                {
                    sameIndex = i;
                    break;
                }
                i++;
            }

            return sameIndex > -1;
        }

        public IEnumerable<string> ConnectionStrings
        {
            get
            {
                // Returns the live list, so callers see later changes made by the setter.
                return _connectionStrings;
            }
        }

        /// <summary>
        /// Каталог с файлами журнала.
        /// </summary>
        public string LogsDirectory
        {
            get
            {
                return Settings.Default.LogsCatalog;
            }
            set
            {
                Settings.Default.LogsCatalog = value;
            }
        }

        /// <summary>
        /// Каталог для загружаемых файлов.
        /// </summary>
        public string UploadDirectory
        {
            get { return Settings.Default.UploadDirectory; }
            set { Settings.Default.UploadDirectory = value; }
        }


        /// <summary>
        /// Код последнего выбранного языка пользователя.
        /// </summary>
        /// <remarks>Если код выбранного языка не поддерживается - метод возвращает "en-US".</remarks>
        public string UICulture
        {
            get
            {
                var culture = Settings.Default.UICulture;
                // If no satellite resource assembly exists for the stored culture, "en-US" is
                // reported while the stored value stays unchanged.
                if (!CultureInfoHelper.LocaleHasSatelliteDll(CultureInfo.CreateSpecificCulture(culture)))
                    return "en-US";

                return culture;
            }
            set
            {
                Settings.Default.UICulture = value;
            }
        }

        /// <summary>
        /// Имя последнего успешно подключившегося пользователя.
        /// </summary>
        public string LastUserName
        {
            get { return Settings.Default.UserName; }
            set { Settings.Default.UserName = value; }
        }

        public string InfragisticsControlsStyle
        {
            get
            {
                return Settings.Default.InfragisticsControlsStyle;
            }
            set
            {
                Settings.Default.InfragisticsControlsStyle = value;
            }
        }

        public string DevexpressControlsStyle
        {
            get
            {
                return Settings.Default.DevexpressControlsStyle;
            }
            set
            {
                Settings.Default.DevexpressControlsStyle = value;
            }
        }

        public string ImportConnectionString
        {
            get
            {
                return Settings.Default.ImportConnectionString;
            }
            set
            {
                Settings.Default.ImportConnectionString = value;
            }
        }

        public string WorkPlanSyncConnectionString
        {
            get { return Settings.Default.WorkPlanSyncConnectionString; }
            set { Settings.Default.WorkPlanSyncConnectionString = value; }
        }	   

        public bool AutomaticSelectionObjectInList
        {
            get { return Settings.Default.AutomaticSelectionObjectInList; }
            set { Settings.Default.AutomaticSelectionObjectInList = value; }
        }

        #endregion

        #region Public Methods

        public void Save()
        {
            // Persists all user settings, including the connection list written by the setter.
            Settings.Default.Save();
        }

        public void Reload()
        {
            // Rereads Settings.Default; _connectionStrings keeps the list read by the constructor.
            Settings.Default.Reload();
        }

        #endregion
    }


    class SettingPropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        private readonly System.Reflection.PropertyInfo _propertyInfo;
        private readonly bool _isReadOnly;

        public SettingPropertyDescriptor(string name, Attribute[] attrs, bool isReadOnly)
            : base(name, attrs)
        {
            // Looks up the public property of ConfigurationService with the same name; GetValue,
            // SetValue and PropertyType all go through this PropertyInfo.
            _propertyInfo = typeof(ConfigurationService).GetProperty(name);
            _isReadOnly = isReadOnly;
        }
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(ConfigurationService); }
        }

        public override object GetValue(object component)
        {
            return _propertyInfo.GetValue(component, null);
        }

        public override bool IsReadOnly
        {
            get { return _isReadOnly; }
        }

        public override Type PropertyType
        {
            get { return _propertyInfo.PropertyType; }
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
            _propertyInfo.SetValue(component, value, null);
        }

        /// <summary>
        /// Reports no value to persist, and CanResetValue reports no reset, so the component model
        /// never serializes or resets the property.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
