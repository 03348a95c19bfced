/*
 * Holds the modification rows a user can choose from and tracks the chosen one, both as a row
 * wrapper and as the underlying record. Setting either selection property goes through the wrapper
 * setter. That setter updates HasResult and raises change notifications for both selection
 * properties, so bindings to either one stay in sync.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Toir.Entities.Logic.Specificator;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.SelectAircraftModification
{
    internal class SelectAircraftModificationViewModel : ViewModelBase
    {
        private readonly ObservableCollection<ModificationViewModel> _modifications;
        private ModificationViewModel _selectedModificationViewModel;
        private bool _hasResult;

        public SelectAircraftModificationViewModel(IEnumerable<StandardAircraftModificationInfo> modifications)
        {
            // The wrappers are built once here, so later changes to the passed sequence do not
            // reach this list.
            _modifications = new ObservableCollection<ModificationViewModel>(modifications.Select(a => new ModificationViewModel(a)));
        }

        /// <summary>доступные модификации</summary>
        public ObservableCollection<ModificationViewModel> Modifications
        {
            get { return _modifications; }
        }

        public ModificationViewModel SelectedModificationViewModel
        {
            get { return _selectedModificationViewModel; }
            set
            {
                // Leaving early on the same value avoids recomputing HasResult and raising
                // notifications when nothing changed.
                if (_selectedModificationViewModel == value)
                    return;

                _selectedModificationViewModel = value;
                HasResult = _selectedModificationViewModel != null;
                OnPropertyChanged("SelectedModificationViewModel");
                OnPropertyChanged("SelectedModification");
            }
        }

        public StandardAircraftModificationInfo SelectedModification
        {
            get { return SelectedModificationViewModel == null ? null : SelectedModificationViewModel.Entity; }
            set
            {
                // The lookup compares each row's Entity with == against the given record. A record
                // that is not among Modifications gives null, which clears the selection and sets
                // HasResult to false.
                SelectedModificationViewModel = value == null ? null : Modifications.FirstOrDefault(m => m.Entity == value);
            }
        }

        public bool HasResult
        {
            get { return _hasResult; }
            set { SetPropertyValue(ref _hasResult, value, "HasResult"); }
        }
    }
}
