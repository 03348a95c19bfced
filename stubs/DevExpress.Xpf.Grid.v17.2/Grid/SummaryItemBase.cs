// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.SummaryItemBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A summary of a field: its kind and how it is shown. The owning control computes its value.</summary>
    public abstract class SummaryItemBase : FrameworkContentElement
    {
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(SummaryItemBase), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty SummaryTypeProperty =
            DependencyProperty.Register(nameof(SummaryType), typeof(SummaryItemType), typeof(SummaryItemBase), new PropertyMetadata(SummaryItemType.None));

        public static readonly DependencyProperty DisplayFormatProperty =
            DependencyProperty.Register(nameof(DisplayFormat), typeof(string), typeof(SummaryItemBase), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register(nameof(Visible), typeof(bool), typeof(SummaryItemBase), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowInColumnProperty =
            DependencyProperty.Register(nameof(ShowInColumn), typeof(string), typeof(SummaryItemBase), new PropertyMetadata(string.Empty));

        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        public SummaryItemType SummaryType
        {
            get { return (SummaryItemType)GetValue(SummaryTypeProperty); }
            set { SetValue(SummaryTypeProperty, value); }
        }

        public string DisplayFormat
        {
            get { return (string)GetValue(DisplayFormatProperty); }
            set { SetValue(DisplayFormatProperty, value); }
        }

        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public string ShowInColumn
        {
            get { return (string)GetValue(ShowInColumnProperty); }
            set { SetValue(ShowInColumnProperty, value); }
        }
    }
}
