/*
 * Supplies an expression editor for string-typed properties, whose valid expressions are described
 * by meta data on the edited property. Both helpers read that meta data: the container type is an
 * expression evaluated against the current entity, and the result type is a name looked up in the
 * entity's model. CreateControl attaches a display converter only when both types resolve; the
 * edit button opens an expression editor dialog for the container type and writes the expression
 * back only when the dialog returns Yes. SetBinding ties EditValue to the data context's "Value",
 * so each edit reaches the model at once.
 */
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using Dalritor.Core;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    internal class ExpressionEditCreator :EditorFormControlCreator
    {
        readonly IExpressionEditorFactory _expressionEditorFactory;
        readonly IExpressionParsing _expressionParsing;
        readonly IExpressionEvaluator _expressionEvaluator;
        readonly IExpressionConverter _expressionConverter;

        public ExpressionEditCreator(IExpressionEditorFactory expressionEditorFactory,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter)
        {
            _expressionEditorFactory = expressionEditorFactory;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _expressionEvaluator = expressionEvaluator;
        }

        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            ExpressionEdit expressionEdit = new ExpressionEdit();

            // A null view model yields a plain editor with no converter.
            if (viewModel != null)
            {
                var containerType = GetContainerType(viewModel);
                var resultType = GetResultType(viewModel);
                // The converter needs both types, so if either is missing the raw expression
                // string is shown unchanged.
                if (containerType != null && resultType != null)
                {
                    expressionEdit.ExpressionValueConverter = new ExpressionSystemToDisplayConverter(
                        new EntityTypeContext(containerType), ExpressionType.EntityType(resultType),
                        _expressionConverter);
                }
            }
            
            expressionEdit.EditButtonClick += BEdit_DefaultButtonClick;
            return expressionEdit;
        }

        void BEdit_DefaultButtonClick(object sender, RoutedEventArgs e)
        {
            // The click handler resolves the same two types as CreateControl and returns silently
            // if the sender, its data context or either type is missing, so no dialog appears.
            if (!(sender is ExpressionEdit be))
            {
                return;
            }

            if(!(be.DataContext is EditorLayoutViewModel editorViewModel))
            {
                return;
            }

            var resultType = GetResultType(editorViewModel);
            if(resultType == null)
            {
                return;
            }

            var containerType = GetContainerType(editorViewModel);
            if (containerType == null)
            {
                return;
            }
            var eType = ExpressionType.EntityType(resultType);
            // The factory's result is cast to the concrete ExpressionEditorControl, which throws
            // if the factory returns another type.
            var window = (ExpressionEditorControl)_expressionEditorFactory.CreateExpressionEditorControl(containerType, false);
            window.ReturnType = eType;
            // A null value opens the editor with an empty expression instead of passing null.
            window.SetExpression((string)be.EditValue ?? string.Empty);
            // Only Yes writes back; any other dialog result leaves the previous expression in
            // place.
            if (window.ShowDialog(window.Caption) == DalritorDialogResult.Yes)
            {
                be.EditValue = window.ExpressionString;
            }
        }

        EntityType GetResultType(EditorLayoutViewModel editorViewModel)
        {
            // Empty or whitespace meta data returns null, which the callers treat as no result
            // type.
            var resultTypestring = ExpressionEditorMetaProperty.GetResultType(editorViewModel.Entity.EntityType.GetProperty(editorViewModel.PropertyName));
            if (string.IsNullOrWhiteSpace(resultTypestring))
            {
                return null;
            }
                
            return editorViewModel.Entity.EntityType.Model.GetEntityType(resultTypestring);
        }

        EntityType GetContainerType(EditorLayoutViewModel editorViewModel)
        {
            var containerTypeString = ExpressionEditorMetaProperty.GetContainerType(editorViewModel.Entity.EntityType.GetProperty(editorViewModel.PropertyName));
            if (string.IsNullOrWhiteSpace(containerTypeString))
            {
                return null;
            }

            // The container type string is an expression, not a type name; it is parsed and then
            // evaluated against the entity being edited.
            var containerTypeExpression = _expressionParsing.Parse(containerTypeString);
            // The error message is ignored; a null result returns null, while a non-null result
            // that is not an EntityType makes the cast throw.
            return (EntityType) _expressionEvaluator.Evaluate(containerTypeExpression, editorViewModel.Entity,
                out string errorMessage);
        }

        /// <summary>
        /// The property and prefix arguments are unused, and editors that are not BaseEdit get no
        /// binding.
        /// </summary>
        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            if (!(editor is BaseEdit))
            {
                return;
            }

            // PropertyChanged pushes each change to "Value" at once instead of waiting for focus
            // to leave.
            editor.SetBinding(BaseEdit.EditValueProperty, new Binding("Value")
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }

        public override string Name => "ExpressionEdit";

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            // Matches on the CLR type, so any entity type backed by string qualifies.
            return entityType.SystemType == typeof(string);
        }

        /// <summary>
        /// With the as cast, a non-BaseEdit editor throws NullReferenceException here rather than
        /// InvalidCastException.
        /// </summary>
        public override void SetValue(FrameworkElement editor, object value)
        {
            (editor as BaseEdit).EditValue = value;
        }

        public override object GetValue(FrameworkElement editor)
        {
            return (editor as BaseEdit).EditValue;
        }
    }
}
