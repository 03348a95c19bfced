/*
 * Grid column that writes layout changes back to its view model: when it is placed under a band,
 * the band's Name becomes ParentBandId (null when there is no band), and each ActualWidth change
 * becomes the view model's Width.
 */
using System.Windows;
using DevExpress.Xpf.Grid;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    internal class DesignGridColumn : GridColumn
    {
        public GridColumnViewModel ViewModel
        {
            get { return DataContext as GridColumnViewModel; }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Nothing is copied while DataContext is not a GridColumnViewModel.
            if (ReferenceEquals(e.Property, ParentBandProperty) && ViewModel != null)
            {
                ViewModel.ParentBandId = (e.NewValue as DesignGridControlBand)?.Name;
            }
            if (ReferenceEquals(e.Property, ActualWidthProperty) && ViewModel != null)
            {
                ViewModel.Width = (double)e.NewValue;
            }
        }
    }
}
