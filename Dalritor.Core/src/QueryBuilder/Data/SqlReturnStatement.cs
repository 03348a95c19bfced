/*
 * Wraps a statement to be returned and leaves all rendering to the writer's overload for this
 * type, adding parentheses when SurroundWithBrackets is set.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlReturnStatement : SqlStatement
    {
        public SqlStatement ReturnStatement {get; set; }


        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets
                ? "(" + sqlWriter.Write(this)+ ")"
                : sqlWriter.Write(this);
        }
    }
}
