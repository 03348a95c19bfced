/*
 * Code-behind for a dialog that takes its view model from DataContext. OK awaits the view model's
 * planning run and closes the window with a true DialogResult only on success. The window also
 * copies the editor's selected items into the view model's SelectedPlanningTypes, subscribing when
 * the DataContext becomes a view model.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Data;

namespace Dalritor.Toir.Controls.AutomaticNewPlanning
{
    /// <summary>
    /// Логика взаимодействия для AutomaticNewPlanningForm.xaml
    /// </summary>
    public partial class AutomaticNewPlanningForm : DXWindow
    {
        public AutomaticNewPlanningForm()
        {
            InitializeComponent();
        }

        private AutomaticNewPlanningViewModel GetViewModel()
        {
            // A DataContext of any other type makes this cast throw.
            return (AutomaticNewPlanningViewModel)DataContext;
        }

        private async void OkButtonClick(object sender, RoutedEventArgs e)
        {
            var isSucceded = await GetViewModel().DoPlan();
            // False comes back when the user declines the confirmation, so the window stays open.
            if (isSucceded)
            {
                DialogResult = true;
            }
        }

        private void AutomaticNewPlanningForm_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Removing the handler before adding it keeps a DataContext switch from subscribing
            // twice, which would copy the selection twice per change.
            if (e.OldValue is AutomaticNewPlanningViewModel)
            {
                ((ObservableCollection<object>)ChildTypesEdit.SelectedItems).CollectionChanged -= SelectedItems_CollectionChanged;
            }

            if (e.NewValue is AutomaticNewPlanningViewModel)
            {
                ((ObservableCollection<object>)ChildTypesEdit.SelectedItems).CollectionChanged += SelectedItems_CollectionChanged;
            }
        }

        private void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var collection = (ObservableCollection<object>)ChildTypesEdit.SelectedItems;
            // Each change replaces the whole list instead of applying the event's delta.
            GetViewModel().SelectedPlanningTypes.ReplaceContents(collection.Cast<ItemViewModel<EntityType>>());
        }
    }
}
