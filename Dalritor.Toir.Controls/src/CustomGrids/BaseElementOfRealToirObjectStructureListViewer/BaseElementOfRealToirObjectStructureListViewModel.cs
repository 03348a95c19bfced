/*
 * Keeps every row in a fixed array and republishes a filtered subset in one observable collection
 * each time the selected counter kind is set. The constructor selects the first counter kind, so
 * Rows is filled at once; with no counter kinds the selection is null and every row is shown.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.CustomGrids.BaseElementOfRealToirObjectStructureListViewer
{
    /// <summary>
    /// List of structure elements with their working time and remainders. The rows hold one counter
    /// kind each, so the list shows the rows of the selected counter kind only.
    /// </summary>
    internal class BaseElementOfRealToirObjectStructureListViewModel : ViewModelBase
    {
        private readonly BaseElementOfRealToirObjectStructureViewModel[] _allRows;
        private SpravochnikVidovSchetchikov _selectedCounter;

        public BaseElementOfRealToirObjectStructureListViewModel(IEnumerable<BaseElementOfRealToirObjectStructureViewModel> rows, IEnumerable<SpravochnikVidovSchetchikov> counters, string title)
        {
            // Rows and counters are copied into arrays once, so the incoming sequences are
            // enumerated only here.
            _allRows = rows.ToArray();
            Counters = counters.ToArray();
            Title = title;
            SelectedCounter = Counters.FirstOrDefault();
        }

        public string Title { get; }

        public IReadOnlyList<SpravochnikVidovSchetchikov> Counters { get; }

        public ObservableCollection<BaseElementOfRealToirObjectStructureViewModel> Rows { get; } = new ObservableCollection<BaseElementOfRealToirObjectStructureViewModel>();

        public SpravochnikVidovSchetchikov SelectedCounter
        {
            get => _selectedCounter;
            set
            {
                // The result of SetPropertyValue is not checked, so Rows is rebuilt on every set,
                // even when the same kind is set again.
                SetPropertyValue(ref _selectedCounter, value, nameof(SelectedCounter));
                Rows.Clear();
                // A null selection matches every row; otherwise a row matches when CounterClassUid
                // equals the kind's UID. For example, with five rows of which two carry that UID,
                // Rows ends with those two, in their original order.
                foreach (var row in _allRows.Where(r => value == null || Equals(r.CounterClassUid, value.UID)))
                {
                    Rows.Add(row);
                }
            }
        }
    }
}
