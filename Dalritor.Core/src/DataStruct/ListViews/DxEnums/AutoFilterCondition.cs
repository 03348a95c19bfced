/*
 * Condition a list view auto-filter applies: like, equals, contains or default.
 */
namespace Dalritor.Core.DataStruct.ListViews.DxEnums
{
    public enum AutoFilterCondition
    {
        Like,
        Equals,
        Contains,
        Default,
    }

}
