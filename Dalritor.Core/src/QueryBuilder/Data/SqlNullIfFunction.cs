/*
 * A two-operand function node whose Optimize strips a redundant wrapper before the base step. When
 * SqlObject is an IsNull node whose second operand is a constant equal to this node's second
 * constant, SqlObject is replaced by that IsNull node's own SqlObject.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlNullIfFunction : SqlBinaryFunction
    {
        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }


        public override SqlStatement Optimize()
        {
            if (SqlObject is SqlIsNullFunction && (SqlObject as SqlIsNullFunction).SecondObject is SqlConstant &&
                SecondObject is SqlConstant &&
                ((SqlConstant) (SqlObject as SqlIsNullFunction).SecondObject).Value == (SecondObject as SqlConstant).Value)
            {
                // Only the first operand is replaced. The second constant stays as it is, and
                // base.Optimize then runs on the rewritten node.
                SqlObject = (SqlObject as SqlIsNullFunction).SqlObject;
            }

            return base.Optimize();
        }

    }
}
