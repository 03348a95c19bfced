// Stand-in for DevExpress.XtraReports.UI.XRBinding (DevExpress 17.2, not served here):
// binds a control's property to a field (DataMember) of the report's data, a calculated field
// or "Parameters.<name>".
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraReports.UI
{
    public class XRBinding
    {
        public XRBinding()
        {
        }

        public XRBinding(string propertyName, object dataSource, string dataMember)
        {
            PropertyName = propertyName;
            DataSource = dataSource;
            DataMember = dataMember;
        }

        [XtraSerializableProperty]
        public string PropertyName { get; set; }

        public object DataSource { get; set; }

        [XtraSerializableProperty]
        public string DataMember { get; set; }
    }
}
