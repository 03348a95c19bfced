/*
 * Code-behind for a dialog that picks one entity type. ChooseType wraps each candidate in a view
 * model, shows the form through the UI service, and returns the selected type, or null unless the
 * dialog result is true.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Core;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.Dialogs.Model
{
    public partial class TypeChoosingForm
    {
        public TypeChoosingForm()
        {
            InitializeComponent();
        }

        private void OkButtonClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Setting DialogResult to true is what lets ChooseType accept the selection.
            DialogResult = true;
        }

        public static EntityType ChooseType(IEnumerable<EntityType> possibleTypes, IUIApplicationService uiService)
        {
            var vm = new TypeChoosingViewModel(possibleTypes.Select(it => new EditorForm.DesignViewModels.EditorsViewModels.EntityTypeViewModel(it)));
            var form = new TypeChoosingForm {DataContext = vm};
            if (uiService.ShowWpfDialog(form) != true)
                return null;

            // Relies on a type being selected whenever the dialog returns true.
            return vm.SelectedType.Type;
        }
    }
}
