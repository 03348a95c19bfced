/*
 * Holds the settings of a detail list: which entity type it shows, its caption and its filter
 * expression.
 */
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.ListViews
{
    public class DetailListView : ListView
    {
        public EntityType EntityType { get; set; }
        public string Caption { get; set; }
        public Expression Filter { get; set; }
    }
}
