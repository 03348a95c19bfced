// Stand-in for DevExpress.XtraReports.UI.FormattingRule (DevExpress 17.2, not served here):
// a named condition for the look of controls; held and saved, not applied (nothing is drawn).
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraReports.UI
{
    public class FormattingRule
    {
        [XtraSerializableProperty]
        public string Name { get; set; }

        [XtraSerializableProperty]
        public string Condition { get; set; }

        [XtraSerializableProperty]
        public string DataMember { get; set; }

        public object DataSource { get; set; }
    }
}
