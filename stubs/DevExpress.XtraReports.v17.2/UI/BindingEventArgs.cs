// Stand-in for DevExpress.XtraReports.UI.BindingEventArgs (DevExpress 17.2, not served here).
using System;

namespace DevExpress.XtraReports.UI
{
    public class BindingEventArgs : EventArgs
    {
        public BindingEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }
}
