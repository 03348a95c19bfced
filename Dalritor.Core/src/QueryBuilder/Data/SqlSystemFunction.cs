/*
 * Abstract base for function nodes with one SqlObject argument. Optimize rewrites that argument in
 * place when it is present, so a null argument is allowed, and then defers to SqlStatement.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public abstract class SqlSystemFunction : SqlStatement
    {
        public SqlStatement SqlObject { get; set; }

        public override SqlStatement Optimize()
        {
            if (SqlObject != null)
            {
                SqlObject = SqlObject.Optimize();
            }
            return base.Optimize();
        }
    }
}
