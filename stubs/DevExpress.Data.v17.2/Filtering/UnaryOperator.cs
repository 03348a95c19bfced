// Stand-in for DevExpress.Data.Filtering.UnaryOperator (DevExpress 17.2, not served here):
// "-X", "+X", "Not X" and "X Is Null".
namespace DevExpress.Data.Filtering
{
    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator(UnaryOperatorType operatorType, CriteriaOperator operand)
        {
            OperatorType = operatorType;
            Operand = operand;
        }

        public UnaryOperatorType OperatorType { get; }

        public CriteriaOperator Operand { get; }

        internal override int Precedence
        {
            get
            {
                switch (OperatorType)
                {
                    case UnaryOperatorType.Not:
                        return CriteriaPrecedence.Not;
                    case UnaryOperatorType.IsNull:
                        return CriteriaPrecedence.Comparison;
                    default:
                        return CriteriaPrecedence.Unary;
                }
            }
        }

        public override string ToString()
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not:
                    return "Not " + ToChildString(Operand, Precedence);
                case UnaryOperatorType.IsNull:
                    return ToChildString(Operand, Precedence + 1) + " Is Null";
                case UnaryOperatorType.Minus:
                    return "-" + ToChildString(Operand, Precedence);
                default:
                    return "+" + ToChildString(Operand, Precedence);
            }
        }
    }
}
