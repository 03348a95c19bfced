// Stand-in for DevExpress.DataAccess.ConnectionParameters.MsSqlConnectionParameters (DevExpress 17.2, not served here):
// where an SQL Server data source connects and how it signs in.
namespace DevExpress.DataAccess.ConnectionParameters
{
    public class MsSqlConnectionParameters : DataConnectionParametersBase
    {
        public MsSqlConnectionParameters(string serverName, string databaseName, string userName, string password, MsSqlAuthorizationType authorizationType)
        {
            ServerName = serverName;
            DatabaseName = databaseName;
            UserName = userName;
            Password = password;
            AuthorizationType = authorizationType;
        }

        public string ServerName { get; set; }

        public string DatabaseName { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public MsSqlAuthorizationType AuthorizationType { get; set; }
    }
}
