/*
 * Grid band that writes layout changes back to its view model: when it is nested under another
 * band, that band's Name becomes ParentBandId (null at top level), and each ActualWidth change
 * becomes the view model's Width.
 */
using System.Windows;
using DevExpress.Xpf.Grid;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public class DesignGridControlBand : GridControlBand
    {
        public GridBandViewModel ViewModel
        {
            get { return DataContext as GridBandViewModel; }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Nothing is copied while DataContext is not a GridBandViewModel.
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
