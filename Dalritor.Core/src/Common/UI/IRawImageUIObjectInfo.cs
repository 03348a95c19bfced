/*
 * Adds an optional integer icon id to the UI object description.
 */
namespace Dalritor.Core.Common.UI
{
    public interface IRawImageUIObjectInfo : IUIObjectInfo
    {
        int? IconId { get; }
    }
}
