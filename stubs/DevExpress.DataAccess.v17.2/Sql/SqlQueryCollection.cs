// Stand-in for DevExpress.DataAccess.Sql.SqlQueryCollection (DevExpress 17.2, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.DataAccess.Sql
{
    public class SqlQueryCollection : Collection<SqlQuery>
    {
    }
}
