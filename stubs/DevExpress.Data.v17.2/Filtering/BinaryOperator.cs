// Stand-in for DevExpress.Data.Filtering.BinaryOperator (DevExpress 17.2, not served here):
// a comparison or an arithmetic operation of two operands.
namespace DevExpress.Data.Filtering
{
    public class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(CriteriaOperator leftOperand, CriteriaOperator rightOperand, BinaryOperatorType operatorType)
        {
            LeftOperand = leftOperand;
            RightOperand = rightOperand;
            OperatorType = operatorType;
        }

        /// <summary>
        /// These properties are read-only in this stub, while in DevExpress a BinaryOperator's
        /// LeftOperand, RightOperand and OperatorType can also be set after construction.
        /// </summary>
        public CriteriaOperator LeftOperand { get; }

        public CriteriaOperator RightOperand { get; }

        public BinaryOperatorType OperatorType { get; }

        internal override int Precedence
        {
            get
            {
                switch (OperatorType)
                {
                    case BinaryOperatorType.Plus:
                    case BinaryOperatorType.Minus:
                        return CriteriaPrecedence.Additive;
                    case BinaryOperatorType.Multiply:
                    case BinaryOperatorType.Divide:
                    case BinaryOperatorType.Modulo:
                        return CriteriaPrecedence.Multiplicative;
                    default:
                        return CriteriaPrecedence.Comparison;
                }
            }
        }

        public override string ToString()
        {
            // The right operand of an operator of the same level is bracketed, so that
            // "[A] - ([B] - [C])" keeps its grouping.
            return ToChildString(LeftOperand, Precedence) + " " + GetOperatorText(OperatorType) + " " + ToChildString(RightOperand, Precedence + 1);
        }

        private static string GetOperatorText(BinaryOperatorType operatorType)
        {
            switch (operatorType)
            {
                case BinaryOperatorType.Equal: return "=";
                case BinaryOperatorType.NotEqual: return "<>";
                case BinaryOperatorType.Greater: return ">";
                case BinaryOperatorType.Less: return "<";
                case BinaryOperatorType.LessOrEqual: return "<=";
                case BinaryOperatorType.GreaterOrEqual: return ">=";
                case BinaryOperatorType.Plus: return "+";
                case BinaryOperatorType.Minus: return "-";
                case BinaryOperatorType.Multiply: return "*";
                case BinaryOperatorType.Divide: return "/";
                default: return "%";
            }
        }
    }
}
