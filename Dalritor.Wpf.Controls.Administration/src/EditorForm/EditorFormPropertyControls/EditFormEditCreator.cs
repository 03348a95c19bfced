/*
 * Supplies a read-only button editor for properties whose entity type is named "EditorFormType",
 * where the value is a form definition string edited in a modal designer rather than typed.
 * CreateControl builds the ButtonEdit and hooks its default button; the click handler takes the
 * entity type from the editor's EditorLayoutViewModel data context and opens an
 * EntityTypeFormEditor seeded with the current string. When the dialog returns, the handler writes
 * the designer's form string back and pushes it through the binding. The six injected services are
 * kept only to be handed to each new EntityTypeFormPropertyEditorViewModel.
 */
using System.Windows;
using DevExpress.Xpf.Editors;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.TypeEditors.FormEditor;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class EditFormEditCreator :EditorFormControlCreator
    {
        readonly IExpressionEditorFactory _expressionEditorFactory;
        readonly IDesignerFormService _editorFormWpfFactory;
        readonly IUIApplicationService _uiApplicationService;
        readonly IListViewSettingsService _listViewSettingsService;
        readonly IExpressionConverter _expressionConverter;
        readonly IDesignerEntityFormService _designerEntityFormService;

        public EditFormEditCreator( IExpressionEditorFactory expressionEditorFactory,
                                    IDesignerFormService editorFormWpfFactory,
                                    IUIApplicationService uiApplicationService,
                                    IListViewSettingsService listViewSettingsService,
                                    IExpressionConverter expressionConverter,
                                    IDesignerEntityFormService designerEntityFormService)
        {
            _expressionEditorFactory = expressionEditorFactory;
            _editorFormWpfFactory = editorFormWpfFactory;
            _uiApplicationService = uiApplicationService;
            _listViewSettingsService = listViewSettingsService;
            _expressionConverter = expressionConverter;
            _designerEntityFormService = designerEntityFormService;
        }

        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            // IsReadOnly blocks typing, so the default button is the only way to change the value.
            var be = new ButtonEdit
            {
                AllowDefaultButton = true,
                IsReadOnly = true
            };
            be.DefaultButtonClick += BEdit_DefaultButtonClick;

            return be;
        }

        void BEdit_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
           var be = (ButtonEdit)sender;
           // The data context must be an EditorLayoutViewModel; any other context makes this cast
           // throw.
           var entityType = ((EditorLayoutViewModel)be.DataContext).Entity.EntityType;
            
           // EditValue must be a string or null, because any other type makes this cast throw.
           var formViewModel = new EntityTypeFormPropertyEditorViewModel((string)be.EditValue, entityType, _expressionEditorFactory, 
                _editorFormWpfFactory, _uiApplicationService, _listViewSettingsService, _expressionConverter, 
               _designerEntityFormService);
            var designer = new EntityTypeFormEditor { View = formViewModel };
            // The entity type's caption is appended to the designer's own title, so a title "Form"
            // and caption "Order" give "Form Order".
            designer.Title = designer.Title + " " + entityType.GetCaption();

            _uiApplicationService.ShowWpfDialog(designer);

            // ShowWpfDialog is called before this line, so the form string is read only after the
            // dialog has closed, and it is written back without looking at how it closed.
            be.EditValue = formViewModel.GetFormString();
            // The source is pushed explicitly so the new value reaches the bound model whatever
            // trigger the binding uses; with no binding, the null-conditional skips the call.
            be.GetBindingExpression(ButtonEdit.EditValueProperty)?.UpdateSource();
        }

        public override string Name => "EditFormEdit";
        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            // Whether the editor fits depends only on the property's entity type.
            return CanUseForType((property).PropertyType);
        }
        public override bool CanUseForType(EntityType entityType)
        {
            return entityType.Name == "EditorFormType";//不能依次反射实现,可能是多个不同的Assembly中的EntityType
        }

        /// <summary>
        /// A hard cast, so passing an element that is not a BaseEdit throws InvalidCastException.
        /// </summary>
        public override void SetValue(FrameworkElement editor, object value)
        {
            ((BaseEdit)editor).EditValue = value;
        }

        public override object GetValue(FrameworkElement editor)
        {
            return ((BaseEdit)editor).EditValue;
        }
    }
}
