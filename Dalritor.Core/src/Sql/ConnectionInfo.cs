/*
 * Holds the settings for reaching a database: server, database, credentials, an
 * integrated-security flag and a connect timeout, all set once by the constructor.
 */
namespace Dalritor.Core.Sql
{
    public class ConnectionInfo
    {
        public ConnectionInfo(string dataSourceName, string databaseName, string login, string password, bool integratedSecurity, int connectTimeout)
        {
            DataSourceName = dataSourceName;
            DatabaseName = databaseName;
            Login = login;
            Password = password;
            IntegratedSecurity = integratedSecurity;
            // There is no validation: null strings and any timeout value are stored as given.
            Timeout = connectTimeout;
        }

        public string DataSourceName { get; private set; }

        public string DatabaseName { get; private set; }

        public string Login { get; private set; }

        public string Password { get; private set; }

        public bool IntegratedSecurity { get; private set; }

        public int Timeout { get; private set; }
    }

}
