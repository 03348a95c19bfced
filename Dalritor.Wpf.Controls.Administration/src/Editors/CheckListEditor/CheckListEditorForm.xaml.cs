/*
 * Dialog window over a check-list editor view model: OK closes it with a true result, and a
 * child-types button opens a nested dialog for the editor that owns the clicked button. The nested
 * edit is queued on the dispatcher, reads that editor's semicolon-separated type names (or uses
 * the view model's entity type when empty), and writes the chosen types back as a string through
 * the converter.
 */
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Ribbon;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Wpf.Controls.Editors.ChildTypesListEditor;
using System.Linq;
using System.Windows;

namespace Dalritor.Wpf.Controls.Editors.CheckListEditor
{
    /// <summary>
    /// Interaction logic for CheckListEditorForm.xaml
    /// </summary>
    public partial class CheckListEditorForm : DXRibbonWindow
    {
        public CheckListEditorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is not a CheckListEditorFormViewModel.
        /// </summary>
        public CheckListEditorFormViewModel ViewModel
        {
            get { return DataContext as CheckListEditorFormViewModel; }
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;    
        }

        /// <summary>
        /// Обработчик события нажатия на кнопку выбора определенного вида документа
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UseForChildTypes_Click(object sender, RoutedEventArgs e)
        {
            // Queues the edit on the dispatcher instead of running it inside the click handler.
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() => EditChildTypesValue(sender)));
        }

        private void EditChildTypesValue(object sender)
        {
            var edit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
            // A button outside any editor opens nothing.
            if (edit == null)
                return;
            var vm = new ChildTypesListEditorFormViewModel { RootType = ViewModel.EntityType };
            var form = new ChildTypesListEditorForm { DataContext = vm };
            // For example, "A;B" yields two types, each resolved by name through the entity type's
            // model.
            ViewModel.EditValue(form, vm, () => string.IsNullOrEmpty(edit.EditValue as string) ?
                new[] { ViewModel.EntityType } : 
                ((string)edit.EditValue).Split(';').Select(it => ViewModel.EntityType.Model.GetEntityType(it)).ToArray(),
                v => edit.EditValue = ChildTypesListTypeConverter.ToString(v.ToArray()));
        }
    }
}
