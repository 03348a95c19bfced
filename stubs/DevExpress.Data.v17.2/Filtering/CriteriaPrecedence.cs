// Part of the stand-in for DevExpress.Data.Filtering (DevExpress 17.2, not served here):
// binding levels of the criteria language, loosest first.
namespace DevExpress.Data.Filtering
{
    internal static class CriteriaPrecedence
    {
        public const int Or = 1;
        public const int And = 2;
        public const int Not = 3;
        public const int Comparison = 4;
        public const int Additive = 5;
        public const int Multiplicative = 6;
        public const int Unary = 7;
        public const int Primary = 8;
    }
}
