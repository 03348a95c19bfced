/*
 * Describes one grid column: the field it is bound to, its title and whether it is pinned. Fixed
 * turns IsFixed into the grid's FixedStyle, Left when pinned and None otherwise.
 */
using DevExpress.Xpf.Grid;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.CustomGrids.ShowHistoricalWorkingTimeRuntimeViewer
{
    public class ColumnViewModel : ViewModelBase
    {
        public string FieldName
        {
            get;
            set;
        }

        public string Title
        {
            get;
            set;
        }

        public bool IsFixed
        {
            get;
            set;
        }

        public FixedStyle Fixed
        {
            get
            {
                return IsFixed
                    ? FixedStyle.Left
                    : FixedStyle.None;
            }
        }

    }
}
