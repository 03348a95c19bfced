using StructureMap;

namespace Dalritor.Core.QueryBuilder.SQLServer
{
    public class SqlServerQueryBuilderRegister : Registry
    {
        #region Constructors
        public SqlServerQueryBuilderRegister()
        {
            // Stateful objects are registered as singletons so they are only created once per application.
            For<IDbConnectionManager>().Use<SqlServerDbConnection>().Singleton();
            For<ISqlAdapter>().Use<SqlServerAdapter>().Singleton();
        }
        #endregion
    }
}
