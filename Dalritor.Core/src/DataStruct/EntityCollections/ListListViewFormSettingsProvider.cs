/*
 * Holds ListViewSettings assigned by the creator, with no logic of its own.
 */
using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Core.DataStruct.EntityCollections
{
    public class ListListViewFormSettingsProvider:IListViewFormSettingsProvider
    {
        public ListViewSettings ListViewSettings { get; set; }
    }
}
