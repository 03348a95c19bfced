/*
 * Makes the owning DalritorWpfGrid renumber its row index column whenever this column's position,
 * visibility, fixing or grouping changes.
 */
using DevExpress.Xpf.Grid;
using System.Windows;

namespace Dalritor.Wpf.Controls.Grid
{
    internal class DalritorGridColumn : GridColumn
    {
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == VisibleIndexProperty || e.Property == VisibleProperty || e.Property == FixedProperty || e.Property == GroupIndexProperty)
            {
                (View?.DataControl as DalritorWpfGrid)?.RefreshNumberColumn();
            }
        }
    }
}
