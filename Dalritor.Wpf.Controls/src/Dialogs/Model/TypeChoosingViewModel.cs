/*
 * Holds the candidate entity types, ordered by name, and the user's current selection. IsSelected
 * is derived from the selection and is announced together with it whenever the selection changes.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;

namespace Dalritor.Wpf.Controls.Dialogs.Model
{
    public class TypeChoosingViewModel : ViewModelBase
    {
        private EntityTypeViewModel _selectedType;

        public TypeChoosingViewModel(IEnumerable<EntityTypeViewModel> possibleTypes)
        {
            Types = new ObservableList<EntityTypeViewModel>(possibleTypes.OrderBy(it => it.Name));
        }

        public ObservableList<EntityTypeViewModel> Types { get; }

        public EntityTypeViewModel SelectedType
        {
            get => _selectedType;
            set => SetPropertyValue(ref _selectedType, value, nameof(SelectedType), nameof(IsSelected));
        }

        public bool IsSelected => SelectedType != null;
    }
}
