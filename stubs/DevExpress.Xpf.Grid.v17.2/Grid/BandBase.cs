// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.BandBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Markup;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A band: a header over columns and nested bands.</summary>
    [ContentProperty("Columns")]
    public abstract class BandBase : BaseColumn
    {
        public static readonly DependencyProperty GridRowProperty =
            DependencyProperty.RegisterAttached("GridRow", typeof(int), typeof(BandBase), new PropertyMetadata(0));

        public static int GetGridRow(DependencyObject element)
        {
            return (int)element.GetValue(GridRowProperty);
        }

        public static void SetGridRow(DependencyObject element, int value)
        {
            element.SetValue(GridRowProperty, value);
        }
    }
}
