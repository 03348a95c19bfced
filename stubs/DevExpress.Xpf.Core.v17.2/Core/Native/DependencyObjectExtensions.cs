// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): helpers of DevExpress.Xpf.Core.Native for
// dependency objects. Only the members that the parts call are here.

using System.Windows;
using System.Windows.Data;

namespace DevExpress.Xpf.Core.Native
{
    public static class DependencyObjectExtensions
    {
        /// <summary>Removes the binding of a property of the object; the property keeps no bound value.</summary>
        public static void ClearBinding(this DependencyObject dependencyObject, DependencyProperty property)
        {
            BindingOperations.ClearBinding(dependencyObject, property);
        }
    }
}
