/*
 * Exposes the ListViewSettings that a list view form uses.
 */
using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public interface IListViewFormSettingsProvider
    {
        ListViewSettings ListViewSettings { get; }
    }
}
