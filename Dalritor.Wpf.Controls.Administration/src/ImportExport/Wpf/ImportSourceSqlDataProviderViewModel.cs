/*
 * Import source option for SQL Server. The constructor parses the configured import connection
 * string into editable fields. GetDataProvider writes those fields back into the same builder and
 * passes the resulting connection string to SqlDataProvider. Because the builder is reused,
 * settings from the configured string that have no field here are kept in the final string.
 */
extern alias common;

using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.ImportExport.DataProviders;
using System.Data.SqlClient;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	internal class ImportSourceSqlDataProviderViewModel : ImportSourceDataProviderViewModelBase
	{
		private readonly IConfigurationService _configurationService;

		private readonly SqlConnectionStringBuilder _connectionStringBuilder;

		public ImportSourceSqlDataProviderViewModel(IConfigurationService configurationService)
		{
			_configurationService = configurationService;
			_connectionStringBuilder = new SqlConnectionStringBuilder();
			// A null or empty configured string leaves every field null and Windows authentication
			// off.
			var cs = _configurationService.ImportConnectionString;
			if (!string.IsNullOrEmpty(cs))
			{
				// Setting ConnectionString parses the string, and a malformed one throws
				// ArgumentException from the constructor.
				_connectionStringBuilder.ConnectionString = cs;
				Server = _connectionStringBuilder.DataSource;
				Database = _connectionStringBuilder.InitialCatalog;
				IsWindowsAuthentication = _connectionStringBuilder.IntegratedSecurity;
				UserName = _connectionStringBuilder.UserID;
				Password = _connectionStringBuilder.Password;
			}
		}

		public override string ProviderName => common::Dalritor.Common.Resource.Properties.Resources.ModelName_Import_SQL;

		public override DataFormatType DataFormatType => DataFormatType.Sql;
		
		public override BaseDataProvider GetDataProvider()
		{
			// The builder's string properties reject null, so null fields are written as empty
			// strings.
			_connectionStringBuilder.DataSource = Server ?? string.Empty;
			_connectionStringBuilder.InitialCatalog = Database ?? string.Empty;
			_connectionStringBuilder.IntegratedSecurity = IsWindowsAuthentication;
			_connectionStringBuilder.UserID = UserName ?? string.Empty;
			_connectionStringBuilder.Password = Password ?? string.Empty;

			return new SqlDataProvider(_connectionStringBuilder.ConnectionString, _configurationService);
		}

		private string _server;

		public string Server
		{
			get { return _server; }
			set { SetPropertyValue(ref _server, value, nameof(Server)); }
		}

		private string _database;
		public string Database
        {
			get { return _database; }
			set { SetPropertyValue(ref _database, value, nameof(Database)); }
		}

		private bool _isWindowsAuthentication;
		public bool IsWindowsAuthentication
		{
			get { return _isWindowsAuthentication; }
			// IsUserPasswordEnabled depends on this value, so both names are notified.
			set { SetPropertyValue(ref _isWindowsAuthentication, value, nameof(IsWindowsAuthentication), nameof(IsUserPasswordEnabled));}
		}

		public bool IsUserPasswordEnabled => !IsWindowsAuthentication;
		
		private string _userName;
		public string UserName
		{
			get { return _userName; }
			set { SetPropertyValue(ref _userName, value, nameof(UserName)); }
		}

		private string _password;
        public string Password
		{
			get { return _password; }
			set { SetPropertyValue(ref _password, value, nameof(Password)); }
		}
	}
}
