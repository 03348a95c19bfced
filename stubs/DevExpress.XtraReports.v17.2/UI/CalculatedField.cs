// Stand-in for DevExpress.XtraReports.UI.CalculatedField (DevExpress 17.2, not served here):
// a field whose value is computed for each row from a criteria-language Expression.
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraReports.UI
{
    public class CalculatedField
    {
        [XtraSerializableProperty]
        public string Name { get; set; }

        [XtraSerializableProperty]
        public string Expression { get; set; }

        [XtraSerializableProperty]
        public string DataMember { get; set; }

        public object DataSource { get; set; }
    }
}
