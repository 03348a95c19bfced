/*
 * Base for conditions that style their matches with a single Format object.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public abstract class ExpressionConditionBase : FormatConditionBase
    {
        public Format Format { get; set; }
    }
}
