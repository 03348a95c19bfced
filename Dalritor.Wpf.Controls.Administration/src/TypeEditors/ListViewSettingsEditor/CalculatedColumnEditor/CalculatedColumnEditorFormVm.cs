/*
 * View model for the dialog that defines a calculated list column by a caption, a result entity
 * type and an expression. The result type choices are the visible entity types of the model,
 * sorted by display name. The expression is parsed against a context built from the column's
 * entity type, with the chosen result type as the expected return type. Editing the expression is
 * possible only after a result type is chosen. The OK button is enabled only when the caption and
 * expression are non-empty, the expression parses as correct, and a result type is set.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor.CalculatedColumnEditor
{
    internal class CalculatedColumnEditorFormVm : ViewModelBase
    {
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private string _caption;
        private readonly IExpressionValidator _expressionValidator;
        private EntityType _resultType;
        private readonly EntityType _entityType;
        private readonly EntityTypeContext _entityTypeContext;
        private string _expressionSystemText;

        public ObservableCollection<EntityType> EntityTypesSource { get; } = new ObservableCollection<EntityType>();

        public CalculatedColumnEditorFormVm(
            EntityType entityType,
            IDataStructService dataStructService,
            IExpressionEditorFactory expressionEditorFactory,
            IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator)
        {
            _expressionEditorFactory = expressionEditorFactory;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
            _entityType = entityType;
            // Built once, so every parse and every display conversion resolves names against the
            // same entity type.
            _entityTypeContext = new EntityTypeContext(_entityType);
            EditExpressionCommand = new RelayCommand(DoEditExpression, () => CanEditExpression);
            EntityTypesSource.AddRange(
                dataStructService.GetModel().GetEntityTypes().Where(et => et.IsVisible()).OrderBy(et => et.DisplayName));
        }

        /// <summary>
        /// A new converter is created on each read; the ResultType setter raises this property so
        /// bindings pick up a converter for the new type.
        /// </summary>
        public ExpressionSystemToDisplayConverter ExpressionConverter
            => new ExpressionSystemToDisplayConverter(_entityTypeContext, 
                ExpressionType.EntityType(ResultType), _expressionConverter);

        public string Caption
        {
            get => _caption;
            set => SetPropertyValue(ref _caption, value, nameof(Caption), nameof(OkBtnIsEnabled));
        }

        public EntityType ResultType
        {
            get => _resultType;
            set
            {
                // Every listed property derives from the result type, so each is re-raised; the
                // command's CanExecute is refreshed as well, because it depends on
                // CanEditExpression.
                SetPropertyValue(ref _resultType, value, nameof(ResultType), nameof(OkBtnIsEnabled),
                    nameof(CanEditExpression), nameof(ExpressionConverter), nameof(ExpressionIsCorrect));
                EditExpressionCommand.OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// Parses the text without a context or validator, unlike ExpressionIsCorrect.
        /// </summary>
        public Expression Expression => _expressionParsing.Parse(ExpressionSystemText);

        public bool ExpressionIsCorrect
        {
            get
            {
                // Parses again on every read and keeps only the correctness flag. The check
                // therefore always uses the current text and result type.
                _expressionParsing.Parse(ExpressionSystemText, _entityTypeContext, 
                    ExpressionType.EntityType(ResultType), _expressionValidator, out var isCorrect);
                return isCorrect;
            }
        }

        public string ExpressionSystemText
        {
            get => _expressionSystemText;
            // Setting the text re-raises the parsed expression, its correctness and the OK state,
            // since each is computed from it.
            set => SetPropertyValue(ref _expressionSystemText, value, nameof(ExpressionSystemText), nameof(Expression), nameof(ExpressionIsCorrect), nameof(OkBtnIsEnabled));
        }

        public bool CanEditExpression => ResultType != null;

        public RelayCommand EditExpressionCommand { get; set; }

        /// <summary>
        /// Reading this property reparses the expression through ExpressionIsCorrect.
        /// </summary>
        public bool OkBtnIsEnabled => !string.IsNullOrEmpty(Caption) && !ExpressionSystemText.IsNullOrEmpty()
                                      && ExpressionIsCorrect && ResultType != null;

        private void DoEditExpression()
        {
            // The editor is disposed after the dialog closes. It opens with the current text, or
            // empty if there is none. Cancelling leaves the text unchanged; otherwise the text
            // goes through the setter and triggers revalidation.
            using (var editorControl = _expressionEditorFactory.CreateExpressionEditorControl(_entityType, false))
            {
                editorControl.ReturnType = ExpressionType.EntityType(ResultType);
                editorControl.SetExpression(ExpressionSystemText ?? string.Empty);
                if (editorControl.ShowDialog(Properties.Resources.CalculatedColumnEditorForm_Expression) ==
                    DalritorDialogResult.Cancel)
                    return;
                ExpressionSystemText = editorControl.ExpressionString;
            }
        }
    }
}
