/*
 * Represents one folder node in the detail structure: a non-editable grouping of detail view
 * models. It fills the element interface with fixed, null or empty values for the fields a folder
 * does not use. Its visibility under filtering comes from the flag the presenter computed, or from
 * forcing when a member must force its folder visible and the owner is in Folders mode.
 * BuildVisibleChildren filters the members into VisibleChildren and then recurses into each
 * visible one. VisibleChildren changes only when that method is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Core.Extensions;
using Dalritor.Core.Common.Collections;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Controls.CountersAndResources;

namespace Dalritor.Toir.Controls.EditDetailStructure {
    internal class FolderViewModel : ViewModelBase, IStructureElementViewModel {

        /// <summary>
        /// ForceVisibility reads this on every access, so forced visibility follows the owner's
        /// current StructureType, not the mode at construction.
        /// </summary>
        private readonly EditDetailStructureViewModel _owner;
        /// <summary>
        /// Fixed at construction: true when any member was visible under the filter at that time.
        /// </summary>
        private readonly bool _isVisibleWhenFiltered;
        private readonly List<IStructureElementViewModel> _children = new List<IStructureElementViewModel>();

        #region IStructureElementViewModel Members

        /// <summary>
        /// Starts empty and is filled only by BuildVisibleChildren.
        /// </summary>
        public ObservableList<IStructureElementViewModel> VisibleChildren { get; } = new ObservableList<IStructureElementViewModel>();

        public Brush Background { get; } = new SolidColorBrush();

        public FolderViewModel(EditDetailStructureViewModel owner, string name, ImageSource icon, bool isVisibleWhenFiltered, IEnumerable<DetailViewModel> viewModelsInFolder) {
            _owner = owner;
            Name = name;
            _isVisibleWhenFiltered = isVisibleWhenFiltered;
            Image = icon;
            _children.AddRange(viewModelsInFolder);

            // Computed once from the members at construction. Later changes in the members are not
            // reflected.
            MustForceVisibilityForFolder = _children.Any(child => child.MustForceVisibilityForFolder);
        }

        public ICollection<IStructureElementViewModel> Children {
            get { return _children; }
        }

        /// <summary>
        /// When areItemsWithoutResourceVisible is true, every member is kept. Otherwise only
        /// members whose IsVisibleWhenFiltered is true are kept.
        /// </summary>
        public void BuildVisibleChildren(bool areItemsWithoutResourceVisible) {
            var visibleChildren = 
                Children
                .Where(child => areItemsWithoutResourceVisible || child.IsVisibleWhenFiltered);

            VisibleChildren.ReplaceContents(visibleChildren);
            // The same flag is passed down, so each visible member filters its own children the
            // same way.
            VisibleChildren.ForEach(visibleChild => visibleChild.BuildVisibleChildren(areItemsWithoutResourceVisible));
        }

        public string Name { get; }

        public bool IsUnique {get; set; }

        public string InventoryNumber { get; set; }

        public string FactoryNumber { get; set; }

        #region Заглушки для тех полей, которые папке не нужны

        /// <summary>
        /// These members return null, empty or fixed values, or are auto-properties that this class
        /// never reads.
        /// </summary>
        public KlassifikatorPriznakovPasporta[] PassportCharacteristics { get { return null; } }
        public KlassifikatorPriznakovPasporta SelectedPassportCharacteristic { get; set; }
        public string SelectedPassportCharacteristicName { get { return ""; } }
        public DateTime? InstallDate { get; set; }
        public DateTime MinimumInstallDate { get; set; }
        public DateTime MaximumInstallDate { get { return DateTime.MaxValue; } }
        public DateTime? OperationStartDate { get; set; }
        public DateTime? ProductionDate { get; set; }
        public bool AllowEditInstallDate { get { return false; } }
        public ICommand EditCountersAndResourcesCommand { get { return null; } }
        public ICommand EditInitialDischargeCommand { get { return null; } }
        public ImageSource Image { get; }
        public bool Editable { get { return false; } }
        public MovementHistory MovementHistory { get { return null; } }
        public bool Deleted { get; set; }
        /// <summary>
        /// For example, a folder whose members were all hidden at construction is still shown when
        /// the owner is in Folders mode and a member requires forcing.
        /// </summary>
        public bool IsVisibleWhenFiltered { get { return _isVisibleWhenFiltered || ForceVisibility; } }

        public bool ForceVisibility {
            get {
                switch (_owner.StructureType) {
                    case StructureType.Tree:
                        return false;
                    case StructureType.Folders:
                        return MustForceVisibilityForFolder;
                    case StructureType.Flat:
                        return false;
                    default:
                        // Any StructureType value other than Tree, Folders or Flat makes reading
                        // this property, and so IsVisibleWhenFiltered, throw.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        
        public bool MustForceVisibilityForFolder { get; }

        public ICommand EditWorkSetsCommand { get { return null; } }

        public string LastRepairDateString { get { return null; } }

        public EditCountersAndResourcesViewModel CountersAndResourcesViewModel { get; set; }

        public string CountersAndResourcesViewModelString { get { return string.Empty; } }

        public string IsThereAnyInitialDischarge { get { return string.Empty; } }

        public bool CanEditInitialDischarges { get { return false; } }

        public BaseDocument DefaultBaseDocument { get; set; }

        #endregion

        #endregion
    }
}
