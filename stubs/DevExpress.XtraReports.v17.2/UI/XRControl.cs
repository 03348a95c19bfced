// Stand-in for DevExpress.XtraReports.UI.XRControl (DevExpress 17.2, not served here):
// an element of a report that holds a text, child controls and data bindings.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Linq;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component
    {
        public XRControl()
        {
            Controls = new XRControlCollection();
            DataBindings = new XRBindingCollection();
        }

        [XtraSerializableProperty]
        public string Name { get; set; }

        [XtraSerializableProperty]
        public virtual string Text { get; set; }

        public XRControlCollection Controls { get; }

        public XRBindingCollection DataBindings { get; }

        /// <summary>Raised for each bound value before it is shown; a handler may replace the value.</summary>
        public event BindingEventHandler EvaluateBinding;

        /// <summary>The direct children: a report's bands, a band's or a panel's controls.</summary>
        internal virtual IEnumerable<XRControl> Children => Controls;

        /// <summary>This control and every control below it that is a T, depth first.</summary>
        public IEnumerable<T> AllControls<T>() where T : XRControl
        {
            if (this is T self)
                yield return self;
            foreach (XRControl child in Children)
            {
                foreach (T control in child.AllControls<T>())
                    yield return control;
            }
        }

        protected virtual void OnBeforePrint(PrintEventArgs e)
        {
        }

        protected virtual void OnAfterPrint(EventArgs e)
        {
        }

        internal void RaiseBeforePrint(PrintEventArgs e)
        {
            OnBeforePrint(e);
        }

        internal void RaiseAfterPrint(EventArgs e)
        {
            OnAfterPrint(e);
        }

        internal object RaiseEvaluateBinding(object value)
        {
            var args = new BindingEventArgs(value);
            EvaluateBinding?.Invoke(this, args);
            return args.Value;
        }

        /// <summary>The text this control shows for a row: its bound value when it has a binding, else its own text.</summary>
        internal virtual string GetPrintText(Func<string, object> fieldValue)
        {
            XRBinding binding = DataBindings.FirstOrDefault();
            if (binding == null)
                return Text;
            object value = RaiseEvaluateBinding(fieldValue(binding.DataMember));
            return FormatValue(value);
        }

        internal virtual string FormatValue(object value)
        {
            return Convert.ToString(value);
        }
    }
}
