// Stand-in for DevExpress.Data.Filtering.BinaryOperatorType (DevExpress 17.2, not served here).
namespace DevExpress.Data.Filtering
{
    public enum BinaryOperatorType
    {
        Equal,
        NotEqual,
        Greater,
        Less,
        LessOrEqual,
        GreaterOrEqual,
        Plus,
        Minus,
        Multiply,
        Divide,
        Modulo
    }
}
