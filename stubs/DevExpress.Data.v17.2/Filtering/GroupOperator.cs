// Stand-in for DevExpress.Data.Filtering.GroupOperator (DevExpress 17.2, not served here):
// conditions joined with And or Or.
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType operatorType, params CriteriaOperator[] operands)
        {
            OperatorType = operatorType;
            Operands = new List<CriteriaOperator>(operands);
        }

        public GroupOperatorType OperatorType { get; }

        public List<CriteriaOperator> Operands { get; }

        internal override int Precedence => OperatorType == GroupOperatorType.And ? CriteriaPrecedence.And : CriteriaPrecedence.Or;

        public override string ToString()
        {
            string separator = OperatorType == GroupOperatorType.And ? " And " : " Or ";
            return string.Join(separator, Operands.Select(operand => ToChildString(operand, Precedence + 1)));
        }
    }
}
