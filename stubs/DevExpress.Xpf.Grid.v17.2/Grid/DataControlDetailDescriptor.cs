// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.DataControlDetailDescriptor. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Markup;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A detail made of another data control.</summary>
    [ContentProperty("DataControl")]
    public class DataControlDetailDescriptor : DetailDescriptorBase
    {
        public static readonly DependencyProperty DataControlProperty =
            DependencyProperty.Register(nameof(DataControl), typeof(DataControlBase), typeof(DataControlDetailDescriptor));

        public DataControlBase DataControl
        {
            get { return (DataControlBase)GetValue(DataControlProperty); }
            set { SetValue(DataControlProperty, value); }
        }

    }
}
