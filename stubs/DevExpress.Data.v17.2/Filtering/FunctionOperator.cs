// Stand-in for DevExpress.Data.Filtering.FunctionOperator (DevExpress 17.2, not served here):
// a function call such as "Round([Sum] / 3, 2)".
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class FunctionOperator : CriteriaOperator
    {
        public FunctionOperator(FunctionOperatorType operatorType, params CriteriaOperator[] operands)
        {
            OperatorType = operatorType;
            Operands = new List<CriteriaOperator>(operands);
        }

        public FunctionOperatorType OperatorType { get; }

        public List<CriteriaOperator> Operands { get; }

        internal override int Precedence => CriteriaPrecedence.Primary;

        public override string ToString()
        {
            return OperatorType + "(" + string.Join(", ", Operands.Select(operand => operand.ToString())) + ")";
        }
    }
}
