// Stand-in for DevExpress.XtraReports.UI.XRCheckBox (DevExpress 17.2, not served here):
// a check mark of a report, printed as a checked or an empty box followed by its text.
using System;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraReports.UI
{
    public class XRCheckBox : XRControl
    {
        [XtraSerializableProperty]
        public bool Checked { get; set; }

        internal override string GetPrintText(Func<string, object> fieldValue)
        {
            if (DataBindings.Count == 0)
                return FormatValue(Checked);
            return base.GetPrintText(fieldValue);
        }

        internal override string FormatValue(object value)
        {
            bool isChecked = value != null && Convert.ToBoolean(value);
            return (isChecked ? "\u2611" : "\u2610") + (string.IsNullOrEmpty(Text) ? string.Empty : " " + Text);
        }
    }
}
