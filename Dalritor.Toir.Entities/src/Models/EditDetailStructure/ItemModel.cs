/*
 * Common base for tree nodes, each with a name, an icon and a visibility flag used when filtering.
 */
using System.Windows.Media;

namespace Dalritor.Toir.Entities.Models.EditDetailStructure
{
    public abstract class ItemModel
    {
        public abstract string Name { get; set; }

        public abstract ImageSource Icon { get; }

        public abstract bool IsVisibleInFilteredTree { get; set; }
    }
}
