/*
 * Pairs an entity with the caption of the group it is shown under.
 */
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm
{
    public class GroupedEntityWrapper
    {
        public IEntity Entity { get; set; }
        
        public string GroupCaption { get; set; }
    }
}
