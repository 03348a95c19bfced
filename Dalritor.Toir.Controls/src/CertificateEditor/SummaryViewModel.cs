/*
 * Holds a summary item type and the name of the field it applies to.
 */
using DevExpress.Data;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.CertificateEditor {
    public class SummaryViewModel : ViewModelBase {
        public SummaryItemType Type {
            get; set;
        }

        public string FieldName {
            get; set;
        }
    }
}
