// Stand-in for DevExpress.DataAccess.Sql.SqlQuery (DevExpress 17.2, not served here):
// a query of an SQL data source with its parameters.
namespace DevExpress.DataAccess.Sql
{
    public class SqlQuery
    {
        public string Name { get; set; }

        public QueryParameterCollection Parameters { get; } = new QueryParameterCollection();
    }
}
