/*
 * Describes one DevExpress grid column for data binding: its field, header, editor settings key,
 * band, layout position, and editing and visibility flags. Only Visible, VisibleIndex and
 * AllowEditing go through SetPropertyValue.
 */
namespace Dalritor.Toir.Controls.CertificateEditor
{
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.Xpf.Grid;

    using Dalritor.Wpf.Controls.Core;

    public class GridColumnViewModel : ViewModelBase
    {
        public string Header { get; set; }
        public string FieldName { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public string EditSettingsKey { get; set; }
        public bool AllowNegative { get; set; }
        private bool _visible;
        public bool Visible { get => _visible; set => SetPropertyValue(ref _visible, value, nameof(Visible)); }
        public bool IsFixed { get; set; }
        public string BandId { get; set; }
        private int _visibleIndex;
        public int VisibleIndex { get => _visibleIndex; set => SetPropertyValue(ref _visibleIndex, value, nameof(VisibleIndex)); }
        public double Width { get; set; }
        public int RowIndex { get; set; }
        public bool AllowToHide { get; set; }
        private DefaultBoolean _allowEditing;
        public DefaultBoolean AllowEditing { get => _allowEditing; set => SetPropertyValue(ref _allowEditing, value, nameof(AllowEditing)); }
        /// <summary>
        /// Derived from IsFixed: true pins the column to the left, false leaves it unpinned.
        /// IsFixed raises no notification, so a later change to it is not announced for Fixed
        /// either.
        /// </summary>
        public FixedStyle Fixed => IsFixed ? FixedStyle.Left : FixedStyle.None;
        public int VisibleIndexBackup { get; private set; }
        /// <summary>
        /// Saves VisibleIndex for RestoreVisibleIndex, which writes it back through the setter; the
        /// saved value is 0 before the first call.
        /// </summary>
        public void BackupVisibleIndex()
        {
            VisibleIndexBackup = VisibleIndex;
        }
        public void RestoreVisibleIndex()
        {
            VisibleIndex = VisibleIndexBackup;
        }
    }
}
