// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.PropertyGrid.ValidateCellEventArgs. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.PropertyGrid
{
    /// <summary>The new value of a property grid cell: a handler sets IsValid to false (and ErrorContent) to refuse it.</summary>
    public class ValidateCellEventArgs : RoutedEventArgs
    {
        public ValidateCellEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
            IsValid = true;
        }

        public object OldValue { get; }

        public object NewValue { get; }

        public bool IsValid { get; set; }

        public object ErrorContent { get; set; }
    }
}
