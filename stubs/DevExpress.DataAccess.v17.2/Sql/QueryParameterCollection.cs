// Stand-in for DevExpress.DataAccess.Sql.QueryParameterCollection (DevExpress 17.2, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.DataAccess.Sql
{
    public class QueryParameterCollection : Collection<QueryParameter>
    {
    }
}
