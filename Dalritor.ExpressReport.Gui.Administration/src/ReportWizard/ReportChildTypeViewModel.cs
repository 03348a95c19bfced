using System;
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    /// <summary>
    /// A node of the hierarchy page: an entity type with its direct child types below it. Checking
    /// or unchecking a node calls the selection callback.
    /// </summary>
    public class ReportChildTypeViewModel : ViewModelBase
    {
        private readonly Action _selectionChanged;
        private bool _isSelected;

        public ReportChildTypeViewModel(EntityType type, Action selectionChanged)
        {
            Type = type;
            _selectionChanged = selectionChanged;
            Children = new ObservableList<ReportChildTypeViewModel>(
                type.GetDirectChildTypes().Select(childType => new ReportChildTypeViewModel(childType, selectionChanged)));
        }

        public EntityType Type { get; }

        public string Name => Type.GetCaption();

        public ObservableList<ReportChildTypeViewModel> Children { get; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (SetPropertyValue(ref _isSelected, value, nameof(IsSelected)))
                {
                    _selectionChanged?.Invoke();
                }
            }
        }
    }
}
