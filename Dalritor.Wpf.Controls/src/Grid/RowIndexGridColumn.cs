using DevExpress.Xpf.Grid;
using System.Windows;

namespace Dalritor.Wpf.Controls.Grid
{
    internal class RowIndexGridColumn : GridColumn
    {
        /// <summary>
        /// A change in column position makes the owning DalritorWpfGrid renumber its index column.
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibleIndexProperty)
            {
                (View?.DataControl as DalritorWpfGrid)?.RefreshNumberColumn();
            }
        }
    }
}
