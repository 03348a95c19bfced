/*
 * Creates a fresh list-view settings context for each unit of work.
 */
namespace Dalritor.Core.DataStruct.Editors
{
    public interface IListViewSettingsContextFactory
    {
        IListViewSettingsContext CreateContext();
    }
}
