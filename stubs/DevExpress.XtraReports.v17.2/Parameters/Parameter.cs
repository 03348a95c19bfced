// Stand-in for DevExpress.XtraReports.Parameters.Parameter (DevExpress 17.2, not served here):
// a named, typed value of a report; saved with the layout.
using System;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        [XtraSerializableProperty]
        public string Name { get; set; }

        [XtraSerializableProperty]
        public string Description { get; set; }

        [XtraSerializableProperty]
        public bool Visible { get; set; } = true;

        [XtraSerializableProperty]
        public Type Type { get; set; } = typeof(string);

        [XtraSerializableProperty]
        public object Value { get; set; }
    }
}
