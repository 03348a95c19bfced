// Stand-in for DevExpress.DataAccess.Sql.QueryParameter (DevExpress 17.2, not served here).
namespace DevExpress.DataAccess.Sql
{
    public class QueryParameter
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
