// Stand-in for DevExpress.DataAccess.Sql.SqlDataSource (DevExpress 17.2, not served here):
// holds its connection name, connection parameters and queries.
using DevExpress.DataAccess.ConnectionParameters;

namespace DevExpress.DataAccess.Sql
{
    public class SqlDataSource
    {
        public string ConnectionName { get; set; }

        public DataConnectionParametersBase ConnectionParameters { get; set; }

        public SqlQueryCollection Queries { get; } = new SqlQueryCollection();
    }
}
