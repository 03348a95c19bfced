// Stand-in for DevExpress.Data.Filtering.FunctionOperatorType (DevExpress 17.2, not served here):
// the functions that formulas may call.
namespace DevExpress.Data.Filtering
{
    public enum FunctionOperatorType
    {
        Iif,
        IsNull,
        IsNullOrEmpty,
        Abs,
        Round,
        Floor,
        Ceiling,
        Sqr,
        Power,
        Exp,
        Log,
        Max,
        Min,
        Len,
        Concat,
        Upper,
        Lower,
        Trim
    }
}
