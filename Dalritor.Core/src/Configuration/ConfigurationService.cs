/*
 * Presents the application's settings as one object, both to code and to a property grid. Each
 * property reads and writes either a local settings store or a database store that is saved under
 * the current user's UID. Through ICustomTypeDescriptor, only the names in the attribute table are
 * exposed, with localized labels, optional editors and converters, and read-only flags that depend
 * on the user's login and rights. Save and Reload move both stores and raise ConfigurationChanged.
 * Predefined connection strings, when supplied, replace the locally stored connection list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Data.SqlClient;
using System.Threading.Tasks;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.History;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.Reflection;
using Dalritor.Core.Common.UI;
using Dalritor.Core.Common.UI.Editors;
using Dalritor.Core.Cryptography;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Security;

namespace Dalritor.Core.Configuration
{
	public class ConfigurationService : ICustomTypeDescriptor, IConfigurationService
	{
		/// <summary>
		/// Keyed by property name; GetProperties turns each entry into a grid descriptor, so a
		/// property appears in the grid only if it is listed here or added by RegisterProperty. The
		/// strings are resource keys for the display name, the description and the category.
		/// Entries that omit flags get PropertyData's defaults.
		/// </summary>
		private readonly Dictionary<string, PropertyData> _settingAttributes = new Dictionary<string, PropertyData>
		{
			{
				"LogsDirectory",
				new PropertyData(
					isHidden: false,
					isSecurity: false,
					displayName: "SettingDisplayLogsDirectory",
					description: "SettingDescriptionLogsDirectory",
					category: "SettingCategoryFolders",
					editor: new EditorAttribute(typeof(DirectoryEditor), typeof(UITypeEditor)),
					typeConverter: null)
			},
			{
				"UICulture",
				new PropertyData(
					isHidden: false,
					isSecurity: false,
					displayName: "SettingDisplayUICulture",
					description: "SettingDescriptionUICulture",
					category: "SettingAppearance",
					editor: null,
					typeConverter: new TypeConverterAttribute(typeof(CustomCultureInfoTypeConverter)))
			},
			{
				"UploadDirectory",
				new PropertyData(
					isHidden: false,
					isSecurity: false,
					displayName: "SettingDisplayUploadDirectory",
					description: "SettingDescriptionUploadDirectory",
					category: "SettingCategoryFolders",
					editor: new EditorAttribute(typeof(DirectoryEditor), typeof(UITypeEditor)),
					typeConverter: null)
			},
			{
				Globals.NameOf<ConfigurationService>(configuration => configuration.AutomaticSelectionObjectInList),
				new PropertyData(displayName: "AutomaticSelectionObjectInListName",
				category: "SettingCategoryMisc",
				description: Globals.NameOf<ConfigurationService>(configuration => configuration.AutomaticSelectionObjectInList),
				typeConverter: new TypeConverterAttribute(typeof(BooleanTypeConverter)))
			},
			{
				Globals.NameOf<ConfigurationService>(configuration => configuration.ShowExpressionHelp),
				new PropertyData(category: "SettingCategoryMisc",
				description: "SettingsDescriptionShowExpressionHelpName",
				displayName: "SettingsDisplayShowExpressionHelpName",
				typeConverter: new TypeConverterAttribute(typeof(BooleanTypeConverter)))
			},
			{
				Globals.NameOf<ConfigurationService>(configuration => configuration.SignalRConnectionString),
				new PropertyData(isReadOnly: true,
				category: "SettingCategoryMisc",
				description: "SettingsDisplaySignalRConnectionString",
				displayName: "SettingsDisplaySignalRConnectionString")
			}
		};

		private readonly IDbConnectionManager _dbConnectionManager;
		private readonly ISettings _localSettings;
		private readonly ISecurityService _securityService;
		private readonly IGlobalSettings _settingsInDb;

		/// <summary>
		/// Stays empty unless the constructor receives at least one predefined connection string.
		/// </summary>
		private IEnumerable<string> _predefinedConnections = Enumerable.Empty<string>();

		public ConfigurationService(ISettings localSettings, ISecurityService securityService, IGlobalSettings globalSettings, IDbConnectionManager dbConnectionManager, IConnectionSettings predefinedConnectionSettings = null)
		{
			_securityService = securityService;
			_localSettings = localSettings;

			// A null settings object, a null list and an empty list all leave the empty default;
			// ToArray takes a snapshot of the list.
			if (predefinedConnectionSettings?.ConnectionStrings != null && predefinedConnectionSettings.ConnectionStrings.Any())
			{
				_predefinedConnections = predefinedConnectionSettings.ConnectionStrings.ToArray();
			}

			_settingsInDb = globalSettings;
			_dbConnectionManager = dbConnectionManager;
		}

		public void RegisterProperty(string propertyName, PropertyData propertyData)
		{
		    // Dictionary.Add throws on a duplicate name, so each name, including the built-in ones
		    // above, can be registered only once.
		    _settingAttributes.Add(propertyName, propertyData);
		}

	    public bool IsConnectionSettingsPredefined => _predefinedConnections != null && _predefinedConnections.Any();

		public void Save(bool systemShouldBeNotified)
		{
			// The local save runs on the thread pool and is not awaited, so Save returns before it
			// finishes and does not observe its exceptions.
			Task.Factory.StartNew(_localSettings.Save);

			if (IsAuthenticated())
			{
				// The UID is read on the calling thread before the task starts, so the database
				// save belongs to the user who was logged in at call time.
				var currentUserSid = _securityService.AuthenticationService.Identity.UID;
				Task.Factory.StartNew(() => _settingsInDb.Save(currentUserSid));
			}
			else
			{
				// With no logged-in user, nothing is saved to the database; the connection manager
				// gets the last decrypted connection string instead.
				_dbConnectionManager.SetConnectionString(_localSettings.LastConnectionStringDecrypted);
			}

			// Raised synchronously right after the background saves are started, so they may still
			// be running.
			if (systemShouldBeNotified) OnConfigurationChanged();
		}

		public void Reload(bool onlySettingsInDb = false)
		{
			if (!onlySettingsInDb)
			{
				_localSettings.Reload();
			}

			if (IsAuthenticated())
			{
				// onlySettingsInDb selects InteractionLevel.Full and a full reload selects
				// Limited. ConfigurationChanged below fires even when no user is logged in.
				_settingsInDb.Reload(onlySettingsInDb ? InteractionLevel.Full : InteractionLevel.Limited);
			}

			OnConfigurationChanged();
		}

		public void RefreshHistory()
		{
			_settingsInDb.RefreshHistory();
		}

	    public void ReloadConnection()
	    {
	        // Writes the builder's ConnectionString directly rather than calling
	        // SetConnectionString as Save does, and raises no event.
	        _dbConnectionManager.ConnectionStringBuilder.ConnectionString = _localSettings.LastConnectionStringDecrypted;
	    }

        public event EventHandler ConfigurationChanged;

		public T GetValue<T>(string name, T defaultValue)
		{
			// Arbitrary named values go to the database store only; the local store is never
			// consulted.
			return _settingsInDb.GetValue(name, defaultValue);
		}

		public void SetValue<T>(string name, T value)
		{
			_settingsInDb.SetValue(name, value);
		}

		private bool IsAuthenticated()
		{
			return _securityService.AuthenticationService.IsAuthenticated;
		}

		private void OnConfigurationChanged()
		{
			ConfigurationChanged?.Invoke(this, EventArgs.Empty);
		}

		public void SetCurrentConnectionString(string connectionString)
		{
		    _localSettings.LastConnectionStringDecrypted = connectionString;
		    // Listeners are notified at once, without waiting for Save.
		    OnConfigurationChanged();
		}

		#region Реализация настроек

        [Browsable(false)]
	    public string ConnectionString => AvailableConnections.LastOrDefault();

	    public string LogsDirectory
		{
			get
			{
				var logsDirectory = _localSettings.LogsDirectory;
				// An empty or unwritable stored path falls back to the default. The probe may
				// create the folder, and it runs on every read.
				if (!CanWriteToFolder(logsDirectory))
				{
					logsDirectory = DefaultLogsDirectory;
				}

				return logsDirectory;
			}
			set
			{
				// An empty value is accepted and makes the getter use the default; a path that
				// does not exist is ignored without notice.
				if (string.IsNullOrEmpty(value) || Directory.Exists(value)) _localSettings.LogsDirectory = value;
			}
		}

		public string UploadDirectory
		{
			get
			{
				var uploadDirectory = _localSettings.UploadDirectory;
				if (!CanWriteToFolder(uploadDirectory))
				{
					uploadDirectory = DefaultUploadDirectory;
				}

			    return uploadDirectory;
			}
			set
			{
				// Unlike LogsDirectory, an empty value is rejected here, so the stored folder
				// cannot be cleared this way.
				if (!string.IsNullOrEmpty(value) && Directory.Exists(value)) _localSettings.UploadDirectory = value;
			}
		}

		public string DefaultLogsDirectory =>
			Path.Combine(Environment.GetFolderPath(_localSettings.SpecialFolder), "Dalritor", "log");

		public string DefaultUploadDirectory =>
			Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");

		/// <summary>
		/// Probes writability by creating and deleting a uniquely named file; a missing folder is
		/// created first, and UnauthorizedAccessException or IOException counts as not writable.
		/// </summary>
		private static bool CanWriteToFolder(string folderPath)
		{
			if (string.IsNullOrEmpty(folderPath))
				return false;

			// A GUID file name cannot collide with an existing file in the folder.
			var filePath = Path.Combine(folderPath, Guid.NewGuid().ToString());

			try
			{
				if (!Directory.Exists(folderPath))
					Directory.CreateDirectory(folderPath);

				// Close releases the handle so that the Delete call can succeed.
				File.Create(filePath).Close();
				File.Delete(filePath);
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
			catch (IOException)
			{
				return false;
			}
			// Exceptions other than the two caught above reach the caller.
			return true;
		}

		public History History => _settingsInDb.History;

		public CultureInfo UICulture
		{
			// GetCultureInfo throws CultureNotFoundException for an unknown stored name; the
			// setter stores only the name, e.g. "ru-RU".
			get { return CultureInfo.GetCultureInfo(_localSettings.UICulture); }
			set { _localSettings.UICulture = value.Name; }
		}

	    [Browsable(false)]
		public string LastUserName
		{
			get { return _localSettings.LastUserName; }
			set { _localSettings.LastUserName = value; }
		}

        [Browsable(false)]
		public string ImportConnectionString
		{
			get { return _localSettings.ImportConnectionString; }
			set { _localSettings.ImportConnectionString = value; }
		}

        [Browsable(false)]
		public string WorkPlanSyncConnectionString
		{
			get { return _localSettings.WorkPlanSyncConnectionString; }
			set { _localSettings.WorkPlanSyncConnectionString = value; }
		}

		/// <summary>
		/// This property has no Browsable(false), but it still stays out of the grid because it is
		/// not in the attribute table.
		/// </summary>
		public string SupportEmail
		{
			get { return _settingsInDb.SupportEMail; }
			set { _settingsInDb.SupportEMail = value; }
		}

        [Browsable(false)]
        public string SphinxConnectionString
        {
            get { return _settingsInDb.SphinxConnectionString; }
            // This is the only database-backed setter that raises ConfigurationChanged.
            set { _settingsInDb.SphinxConnectionString = value; OnConfigurationChanged();}
        }

        [Browsable(false)]
		public string LastModelView
        {
			get { return _settingsInDb.LastModelView; }
			set { _settingsInDb.LastModelView = value; }
		}

        [Browsable(false)]
		public string InfragisticsControlsStyle
		{
			get
			{
				var theme = _localSettings.InfragisticsControlsStyle;
				// An unset theme reads back as the Settings_ListEmptyValue resource text rather
				// than an empty string.
				return !string.IsNullOrEmpty(theme) ? theme : Resources.Settings_ListEmptyValue;
			}
			// The stored theme name is trimmed of surrounding whitespace.
			set { _localSettings.InfragisticsControlsStyle = value.Trim(); }
		}

        [Browsable(false)]
		public string DevexpressControlsStyle
		{
			get
			{
				var theme = _localSettings.DevexpressControlsStyle;
				return !string.IsNullOrEmpty(theme) ? theme : Resources.Settings_ListEmptyValue;
			}
			set { _localSettings.DevexpressControlsStyle = value.Trim(); }
		}

        [Browsable(false)]
        public bool AutomaticSelectionObjectInList
        {
            get { return _localSettings.AutomaticSelectionObjectInList; }
            set { _localSettings.AutomaticSelectionObjectInList = value; }
        }

        [Browsable(false)]
        public IEnumerable<string> AvailableConnections
        {
            get
            {
                if (IsConnectionSettingsPredefined)
                {
                    // Reordering this copy leaves the predefined array untouched.
                    var connections = _predefinedConnections.ToList();
                    var lastUserConnectionString = new SqlConnectionStringBuilder
                    {
                        ConnectionString = _localSettings.LastConnectionStringDecrypted
                    };

                    string existingConnection = null;
                    var matchingConnectionStringIndex = 0;

                    foreach (var connection in connections)
                    {
                        var currentConnectionString = new SqlConnectionStringBuilder
                        {
                            ConnectionString = connection
                        };

                        // Server, database, integrated security and timeout must all match; server
                        // and database ignore case. User id and password are not compared, so a
                        // saved string with other credentials still matches.
                        if (currentConnectionString.DataSource.ToLower() == lastUserConnectionString.DataSource.ToLower()
                                && currentConnectionString.InitialCatalog.ToLower() == lastUserConnectionString.InitialCatalog.ToLower()
                                && currentConnectionString.IntegratedSecurity == lastUserConnectionString.IntegratedSecurity
                                && currentConnectionString.ConnectTimeout == lastUserConnectionString.ConnectTimeout)
                        {
                            existingConnection = connection;
                            break;
                        }

                        // The index is incremented only on a miss, so at the break it points at
                        // the matching entry.
                        matchingConnectionStringIndex ++;
                    }

                    if (existingConnection != null)
                    {
                        connections.RemoveAt(matchingConnectionStringIndex);
                        // The match is moved to the front, ahead of the other connections.
                        connections.Insert(0, existingConnection);
                    }

                    // Passwords are decrypted, then the order is reversed. Example: with [A,B,C]
                    // and B matching, the list becomes [B,A,C] and is returned as [C,A,B]. With no
                    // match it is returned as [C,B,A].
                    return connections.Select(connString => CryptographyUtility.DecryptConnectionStringPassword(connString)).Reverse();
                }

                // Without predefined connections, the local list is returned as stored.
                return _localSettings.ConnectionStrings;
            }
        }

        [Browsable(false)]
        public string FormDesignerSettings
        {
            get
            {
                return _settingsInDb.FormDesignerSettings;
            }
            set
            {
                _settingsInDb.FormDesignerSettings = value;
            }
        }

        [Browsable(false)]
        public string GridSettings
        {
            get
            {
                return _settingsInDb.GridSettings;
            }
            set
            {
                _settingsInDb.GridSettings = value;
            }
        }

        public bool ShowExpressionHelp
        {
            get
            {
                return _settingsInDb.ShowExpressionHelp;
            }
            set
            {
                _settingsInDb.ShowExpressionHelp = value;
            }
        }

        [Browsable(false)]
        public string LastUserProfile
        {
            get
            {
                return _settingsInDb.LastUserProfile;
            }
            set
            {
                _settingsInDb.LastUserProfile = value;
            }
        }

	    /// <summary>
	    /// Its table entry is marked IsReadOnly, so the grid shows it but never allows editing.
	    /// </summary>
	    public string SignalRConnectionString => _settingsInDb.SignalRConnectionString;

		#endregion Реализация настроек

		#region Реализация ICustomTypeDescriptor

		/// <summary>
		/// The type-level members return empty values or nulls, so the grid depends entirely on the
		/// descriptors from GetProperties.
		/// </summary>
		public AttributeCollection GetAttributes()
		{
			return new AttributeCollection(Array.Empty<Attribute>());
		}

		public string GetClassName()
		{
			return GetType().Name;
		}

		public string GetComponentName()
		{
			return string.Empty;
		}

		public TypeConverter GetConverter()
		{
			return null;
		}

		public EventDescriptor GetDefaultEvent()
		{
			return null;
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}

		public object GetEditor(Type editorBaseType)
		{
			return null;
		}

		public EventDescriptorCollection GetEvents()
		{
			return null;
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return null;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			var descriptors = new PropertyDescriptorCollection(null);
		    var authenticationService = _securityService.AuthenticationService;
		    // A missing authentication service counts as not logged in, and a missing
		    // authorization service counts as lacking the right.
		    var isAuthenticated = authenticationService != null && authenticationService.IsAuthenticated;

            var authorizationService = _securityService.AuthorizationService;
		    var isAllowed = authorizationService != null &&
                            authorizationService.IsAllowed(SecurityObject.SecurityConfigurationSO,
                                SecurityRightTypes.Write, false);

            foreach (var settingPair in _settingAttributes)
			{
				// Hidden entries are listed only for a logged-in user; all other entries are
				// always listed.
				if ((!settingPair.Value.IsHidden) || (isAuthenticated))
				{
					// Read-only when the entry is a security setting and the user lacks write
					// rights on the configuration security object, or when the entry is marked
					// read-only. SignalRConnectionString, for example, is read-only for every
					// user.
					var isReadOnly = (settingPair.Value.IsSecurity && (!isAllowed)) || (settingPair.Value.IsReadOnly);

					var attributesList = new List<Attribute>
					{
						new LocalizedDisplayNameAttribute(settingPair.Value.DisplayName),
						new LocalizedDescriptionAttribute(settingPair.Value.Description, useResourcePrefix: true),
						new LocalizedCategoryAttribute(settingPair.Value.Category)
					};

					// The editor is left off read-only entries, so a directory picker cannot be
					// opened for them.
					if (settingPair.Value.Editor != null && !isReadOnly)
					{
						attributesList.Add(settingPair.Value.Editor);
					}

					// The converter is kept even for read-only entries, so values such as
					// UICulture still show as native names.
					if (settingPair.Value.TypeConverter != null)
					{
						attributesList.Add(settingPair.Value.TypeConverter);
					}

					descriptors.Add(new SettingPropertyDescriptor(settingPair.Key, attributesList.ToArray(), isReadOnly));
				}
			}

			return descriptors;
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The attribute filter is ignored; the same set is returned.
			return GetProperties();
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			// Every descriptor reads and writes this instance.
			return this;
		}

		#endregion Реализация ICustomTypeDescriptor
	}
}
