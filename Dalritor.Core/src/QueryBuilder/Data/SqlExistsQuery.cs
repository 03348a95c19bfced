/*
 * Select query used inside an exists test; it reports that it cannot return null and renders
 * through the writer.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlExistsQuery : SqlSelectQuery
    {
        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        public override bool CanReturnNull()
        {
            return false;
        }
    }
}
