using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Колонка формы редактирования типовой справки: поле, которое она показывает, и её место в
    /// группе.
    /// </summary>
    internal class StandardCertificateListViewColumn : ViewModelBase
    {
        private string _caption;
        private int _columnWidth;
        private int _visibleIndex;
        private int _rowIndex;
        private StandardCertificateListViewBand _band;

        /// <summary>
        /// UID string of the standard field shown in the column.
        /// </summary>
        public string PoleId { get; set; }

        public string Caption
        {
            get => _caption;
            set => SetPropertyValue(ref _caption, value, nameof(Caption));
        }

        public int ColumnWidth
        {
            get => _columnWidth;
            set => SetPropertyValue(ref _columnWidth, value, nameof(ColumnWidth));
        }

        /// <summary>
        /// Place of the column in its band; a negative index keeps the column hidden.
        /// </summary>
        public int VisibleIndex
        {
            get => _visibleIndex;
            set => SetPropertyValue(ref _visibleIndex, value, nameof(VisibleIndex));
        }

        /// <summary>
        /// Row of the band the column stands on.
        /// </summary>
        public int RowIndex
        {
            get => _rowIndex;
            set => SetPropertyValue(ref _rowIndex, value, nameof(RowIndex));
        }

        public StandardCertificateListViewBand Band
        {
            get => _band;
            set => SetPropertyValue(ref _band, value, nameof(Band));
        }
    }
}
