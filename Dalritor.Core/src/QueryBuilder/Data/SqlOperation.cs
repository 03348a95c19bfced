/*
 * A binary expression node: two operands joined by an operator. Optimize rewrites both operands in
 * place before the base step, and the node can yield null when either operand can.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlOperation : SqlStatement
    {
        public SqlStatement OperandA { get; set; }
        public SqlOperator Operator { get; set; }
        public SqlStatement OperandB { get; set; }


        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }

        public override SqlStatement Optimize()
        {
            // Both operands are dereferenced with no null check, so both must be set before
            // Optimize is called.
            OperandA = OperandA.Optimize();
            OperandB = OperandB.Optimize();
            return base.Optimize();
        }

        public override bool CanReturnNull()
        {
            // One nullable side is enough. A non-nullable column combined with a nullable
            // parameter reports true.
            return OperandA.CanReturnNull() || OperandB.CanReturnNull();
        }

    }
}
