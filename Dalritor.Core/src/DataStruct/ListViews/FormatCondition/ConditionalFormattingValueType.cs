/*
 * Says whether a conditional formatting value is read as a number or a percent; Number is value 0.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition {
    public enum ConditionalFormattingValueType {
        Number,
        Percent 
    }
}
