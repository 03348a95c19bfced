/*
 * Dialog for picking an entity property from a tree that loads nested properties on demand.
 * ChooseProperty builds the view model from an entity type and a starting property and shows the
 * form through the UI service. It returns the chosen property, or null unless the dialog result is
 * true. The OK, Cancel and double-click handlers set DialogResult and close the window.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.Dialogs.Model
{
    /// <summary>
    /// Логика взаимодействия для PropertyChoosingForm.xaml
    /// </summary>
    public partial class PropertyChoosingForm : DXWindow
    {
        public PropertyChoosingForm()
        {
            InitializeComponent();
        }

        public static CombinedEntityPropertyInfo ChooseProperty(EntityType type, CombinedEntityPropertyInfo property, IUIApplicationService uiService)
        {
            var viewModel = new PropertyChoosingViewModel(type, property);
            var form = new PropertyChoosingForm { DataContext = viewModel };
            if (uiService.ShowWpfDialog(form) != true)
                return null;
            return viewModel.CurrentProperty.Property;
        }

        private PropertyChoosingViewModel ViewModel => (PropertyChoosingViewModel) DataContext;

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Tree_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click with no current property is ignored, so this path only closes the
            // dialog with a selection.
            if (ViewModel.CurrentProperty == null)
                return;
            DialogResult = true;
            Close();
        }

        private void Tree_OnNodeExpanding(object sender, TreeListNodeAllowEventArgs e)
        {
            var model = e.Row as PropertyChoosingPropertyViewModel;
            // A single child whose Property is null is the placeholder created by
            // PropertyChoosingPropertyViewModel. Real children are loaded only in that case, so
            // expanding an already loaded node again does not reload it.
            if (model?.Children != null && model.Children.Count == 1 && model.Children[0].Property == null)
                model.LoadChildren();
        }
    }
}
