/*
 * Hosts a single value editor inside the item list dialog, built by the designer form service for
 * either a property or an entity type. The constructors chain so that InitializeComponent runs
 * first and the view model becomes DataContext before the editor is created. This lets a BaseEdit
 * editor bind its EditValue to the view model's ItemValue. On OK the editor's current value is
 * also written into the selected list item through the creator.
 */
using System.Windows;
using DevExpress.Xpf.Editors;
using Microsoft.Scripting.Utils;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Editors.ItemListEditor;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;

namespace Dalritor.Wpf.Controls.Editors.ItemListEditor
{
    public partial class ItemListEditorForm
    {
        private EditorFormControlCreator _creator;

        private FrameworkElement _editor;

        public ItemListEditorForm(IDesignerFormService designerFormService, IRuntimePropertyInfo property, ItemListEditorFormViewModel viewModel)
            : this(viewModel)
        {            
            CreateEditor(designerFormService, property);
            _creator.SetProperty(_editor, property);
        }

        public ItemListEditorForm(IDesignerFormService designerFormService, EntityType entityType, ItemListEditorFormViewModel viewModel)
            : this(viewModel)
        {
            CreateEditor(designerFormService, entityType);
            _creator.SetType(_editor, entityType);
        }

        private ItemListEditorForm(ItemListEditorFormViewModel viewModel)
            : this()
        {
            DataContext = viewModel;
        }

        private ItemListEditorForm()
        {
            InitializeComponent();
        }

        public ItemListEditorFormViewModel ViewModel
        {
            get { return DataContext as ItemListEditorFormViewModel; }
        }
        
        private void CreateEditor(IDesignerFormService designerFormService, EntityType entityType)
        {
            _creator = designerFormService.GetDefaultRegisteredCreatorForType(entityType);
            // Set before CreateControl, so the flag is already in effect when the control is
            // built.
            _creator.IgnoreItemListMetaProperty = true;
            _editor = _creator.CreateControl(null);

            _creator.SetType(_editor, entityType);

            // Only BaseEdit editors get the live binding; each change is pushed to ItemValue at
            // once, which writes into the selected item.
            if (_editor is BaseEdit)
            {
                _editor.SetBinding(BaseEdit.EditValueProperty, new System.Windows.Data.Binding("ItemValue"){ UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged});
            }

            EditorControl.Content = _editor;
        }

        private void CreateEditor(IDesignerFormService designerFormService, IRuntimePropertyInfo entityPropertyInfo)
        {
            // The creator is chosen by the property's data type, while the property itself is
            // applied to the control afterwards.
            _creator = designerFormService.GetDefaultRegisteredCreatorForType(entityPropertyInfo.GetDataType());
            _creator.IgnoreItemListMetaProperty = true;
            _editor = _creator.CreateControl(null);

            _creator.SetProperty(_editor, entityPropertyInfo);

            if (_editor is BaseEdit)
            {
                _editor.SetBinding(BaseEdit.EditValueProperty, new System.Windows.Data.Binding("ItemValue") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged });
            }

            EditorControl.Content = _editor;
        }

        private void OkButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Reading through the creator also covers editors without the binding; with no
            // selection nothing is written and the dialog still closes with true.
            if (ValuesList.SelectedItem != null)
                ((ValueViewModel)ValuesList.SelectedItem).Value = _creator.GetValue(_editor);
            DialogResult = true;
        }
    }
}
