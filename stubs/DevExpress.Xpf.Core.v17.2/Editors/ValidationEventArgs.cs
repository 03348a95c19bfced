// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ValidationEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// The value to check. A handler that finds it wrong sets IsValid to false and says why in
    /// ErrorContent; the editor then keeps that error.
    /// </summary>
    public class ValidationEventArgs : RoutedEventArgs
    {
        public ValidationEventArgs(object value, UpdateEditorSource updateSource)
        {
            Value = value;
            UpdateSource = updateSource;
            IsValid = true;
            ErrorType = ErrorType.Default;
        }

        public object Value { get; }

        public UpdateEditorSource UpdateSource { get; }

        public bool IsValid { get; set; }

        public object ErrorContent { get; set; }

        public ErrorType ErrorType { get; set; }

    }
}
