// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.LookUp.LookUpEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid.LookUp
{
    /// <summary>A lookup editor whose popup shows the items in a grid.</summary>
    public class LookUpEdit : LookUpEditBase
    {
        public static readonly DependencyProperty AutoPopulateColumnsProperty =
            DependencyProperty.Register(nameof(AutoPopulateColumns), typeof(bool), typeof(LookUpEdit), new PropertyMetadata(true));

        private GridControl _gridControl;

        public bool AutoPopulateColumns
        {
            get { return (bool)GetValue(AutoPopulateColumnsProperty); }
            set { SetValue(AutoPopulateColumnsProperty, value); }
        }

        /// <summary>The grid of the popup: it shows the items of the editor (ItemsSource, else Items).</summary>
        public GridControl GetGridControl()
        {
            if (_gridControl == null)
            {
                _gridControl = new GridControl { View = new TableView() };
            }

            var items = ItemsSource ?? Items;

            if (!ReferenceEquals(_gridControl.ItemsSource, items))
            {
                _gridControl.ItemsSource = items;
            }

            return _gridControl;
        }
    }
}
