/*
 * Fields shared by all conditional formats: expression, field name, enabled flag, predefined
 * format name and the ApplyToRow flag.
 */
namespace Dalritor.Core.DataStruct.ListViews.FormatCondition
{
    public abstract class FormatConditionBase
    {
        public string Expression { get; set; }
        public string FieldName { get; set; }
        public bool IsEnabled { get; set; }
        public string PredefinedFormatName { get; set; }
        public bool ApplyToRow { get; set; }
    }
}
