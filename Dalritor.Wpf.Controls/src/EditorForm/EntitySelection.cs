/*
 * Immutable pair of a selection flag and the selected entity view models, both set in the
 * constructor and exposed read-only.
 */
using System.Collections.Generic;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm
{
    public class EntitySelection
    {
        public EntitySelection(bool isSelected, IEnumerable<EntityViewModel> selectedEntities)
        {
            IsSelected = isSelected;
            SelectedEntities = selectedEntities;
        }

        public bool IsSelected { get; }
        public IEnumerable<EntityViewModel> SelectedEntities { get; }
    }
}
