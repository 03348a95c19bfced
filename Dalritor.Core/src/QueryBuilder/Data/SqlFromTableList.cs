/*
 * Named ExtendableList of SqlFromTable items; it adds no members.
 */
namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlFromTableList : ExtendableList<SqlFromTable>
    {
        public SqlFromTableList()
            : base()
        { }
    }
}
