using System;
using System.Collections.Generic;
using System.Globalization;
using Dalritor.Core.Common.History;
using Dalritor.Core.Common.Reflection;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Provides access to application configuration.
    /// </summary>
    public interface IConfigurationService
    {
        /// <summary>
        /// Gets the UI locale.
        /// </summary>
        /// <value>The UI locale.</value>
        CultureInfo UICulture { get; }

        /// <summary>
        /// Gets or sets Infragistics theme.
        /// </summary>
        string InfragisticsControlsStyle { get; set; }

        /// <summary>
        /// Gets or sets theme for Dev Express controls.
        /// </summary>
        string DevexpressControlsStyle { get; set; }

        /// <summary>
        /// Gets the connection string to application database.
        /// </summary>
        string ConnectionString { get; }

        /// <summary>
        /// Gets the connection string to application SignalR database.
        /// </summary>
        string SignalRConnectionString { get; }

        /// <summary>
        /// Gets the import connection string.
        /// </summary>
        string ImportConnectionString { get; set; }

        /// <summary>
        /// Gets the work estimation machine manager connection string.
        /// </summary>
        string WorkPlanSyncConnectionString { get; set; }

        /// <summary>
        /// Gets the support email.
        /// </summary>
        string SupportEmail { get; }

        /// <summary>
        /// The logs directory.
        /// </summary>
        string LogsDirectory { get; set; }

        /// <summary>
        /// Gets or sets the service uploads directory
        /// </summary>
        string UploadDirectory { get; set; }

        /// <summary>
        /// The default logs directory.
        /// </summary>
        string DefaultLogsDirectory { get; }

        /// <summary>
        /// Gets or sets the last model view.
        /// </summary>
        /// <value>The last model view.</value>
        string LastModelView { get; set; }

        /// <summary>
        /// Gets or sets the last name of the user.
        /// </summary>
        string LastUserName { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether [automatic selection object in list].
        /// </summary>
        bool AutomaticSelectionObjectInList { get; set; }

        /// <summary>
        /// Gets the available connections.
        /// </summary>
        IEnumerable<string> AvailableConnections { get; }

        /// <summary>
        /// The last layout settings of form designer.
        /// </summary>
        string FormDesignerSettings { get; set; }

        /// <summary>
        /// The last settings of grid.
        /// </summary>
        string GridSettings { get; set; }

        /// <summary>
        /// Determines if help dialog for expression editor should be shown when dialog opens.
        /// </summary>
        bool ShowExpressionHelp { get; set; }

        /// <summary>
        /// Gets reference to application history.
        /// </summary>
        History.History History { get; }

        /// <summary>
        /// Gets or sets URL to the Sphinx search engine
        /// </summary>
        string SphinxConnectionString { get; set; }

        /// <summary>
        /// Gets or sets last user manager profile
        /// </summary>
        string LastUserProfile { get; set; }

        /// <summary>
        /// Gets value of property.
        /// </summary>
        /// <typeparam name="T">Property type</typeparam>
        /// <param name="name">Name of property</param>
        /// <param name="defaultValue">Default value</param>
        /// <returns>
        /// Returns value of property.
        /// </returns>
        T GetValue<T>(string name, T defaultValue);

        /// <summary>
        /// Sets value of property.
        /// </summary>
        /// <typeparam name="T">Property type</typeparam>
        /// <param name="name">Name of property</param>
        /// <param name="value">Value</param>
        void SetValue<T>(string name, T value);

        /// <summary>
        /// Saves the changes configuration.
        /// </summary>
        /// <param name="systemShouldBeNotified">if sets to <c>true</c> then notification "changed setting" message is sent.</param>
        void Save(bool systemShouldBeNotified);

        /// <summary>
        /// Reloads the settings.
        /// </summary>
        /// <param name="onlySettingsInDb">if sets to <c>true</c> then adhoc settings is not reloaded.</param>
        void Reload(Boolean onlySettingsInDb = false);

        /// <summary>
        /// Reloads the connection.
        /// </summary>
        void ReloadConnection();

        /// <summary>
        /// Refresh History from configuration
        /// </summary>
        void RefreshHistory();

        /// <summary>
        /// Sets the new connection string as the active connection string
        /// </summary>
        /// <param name="connectionString">ADO.NET connection string</param>
        void SetCurrentConnectionString(string connectionString);

        /// <summary>
        /// Occurres when some setting is changed.
        /// </summary>
        event EventHandler ConfigurationChanged;

        /// <summary>
        /// Registeres the property to configuration.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyData">The property data</param>
        void RegisterProperty(string propertyName, PropertyData propertyData);

        /// <summary>
        /// Gets a value indicating whether the connection settings is predefined.
        /// </summary>
        bool IsConnectionSettingsPredefined { get; }
    }
}
