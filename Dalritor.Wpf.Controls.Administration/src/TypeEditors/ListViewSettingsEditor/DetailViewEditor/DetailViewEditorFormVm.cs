/*
 * Holds the two choices of the detail table dialog and checks them: an entity type, picked from
 * the model's visible types, and a filter text in system form. Setting the type or the text raises
 * change notices for every property computed from it, such as the parsed expression, its check,
 * the OK state and the display converter, so the dialog's bindings follow both inputs. The filter
 * is parsed and edited in a context that nests the chosen type inside the parent rows' context.
 * Until a type is chosen, a non-empty filter cannot be checked and the filter cannot be edited.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor.DetailViewEditor
{
    /// <summary>
    /// View model for the detail table dialog: the entity type of the detail rows and the filter
    /// that selects them, written against the detail type inside the context of the parent rows.
    /// </summary>
    internal class DetailViewEditorFormVm : ViewModelBase
    {
        /// <summary>
        /// Context of the parent rows; each filter context wraps the chosen detail type around it.
        /// </summary>
        private readonly EntityTypeContext _parentEntityTypeContext;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;
        private EntityType _entityType;
        private string _expressionSystemText;
        private bool _canEditEntityType;

        public DetailViewEditorFormVm(
            EntityTypeContext parentEntityTypeContext,
            IDataStructService dataStructService,
            IExpressionEditorFactory expressionEditorFactory,
            IExpressionParsing expressionParsing,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator)
        {
            _parentEntityTypeContext = parentEntityTypeContext;
            _expressionEditorFactory = expressionEditorFactory;
            _expressionParsing = expressionParsing;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
            // The command can run only while a type is chosen; the EntityType setter calls
            // OnCanExecuteChanged so the button follows that choice.
            EditExpressionCommand = new RelayCommand(DoEditExpression, () => CanEditExpression);
            // Hidden types are left out and the rest are sorted by caption; the list is filled
            // once, when the model is created.
            EntityTypesSource.AddRange(
                dataStructService.GetModel().GetEntityTypes().Where(et => et.IsVisible()).OrderBy(et => et.DisplayName));
        }

        public ObservableCollection<EntityType> EntityTypesSource { get; } = new ObservableCollection<EntityType>();

        /// <summary>
        /// The type can be chosen only when a detail table is added; an existing one keeps its type.
        /// </summary>
        public bool CanEditEntityType
        {
            get => _canEditEntityType;
            set => SetPropertyValue(ref _canEditEntityType, value, nameof(CanEditEntityType));
        }

        public EntityType EntityType
        {
            get => _entityType;
            set
            {
                // Every property computed from the type is named here so that its binding reads it
                // again; ExpressionIsCorrect is among them because the same text may parse as a
                // filter for one type and fail for another.
                SetPropertyValue(ref _entityType, value, nameof(EntityType), nameof(CanEditExpression),
                    nameof(ExpressionIsCorrect), nameof(OkBtnIsEnabled), nameof(ExpressionConverter));
                EditExpressionCommand.OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// A new converter is made on every read, bound to the current filter context with a
        /// boolean result type; it is null while no type is chosen.
        /// </summary>
        public ExpressionSystemToDisplayConverter ExpressionConverter => EntityType == null
            ? null
            : new ExpressionSystemToDisplayConverter(FilterContext, ExpressionType.GetBooleanType(EntityType.Model), _expressionConverter);

        public string ExpressionSystemText
        {
            get => _expressionSystemText;
            // A new text also changes the parsed Expression, its check and the OK state, so all of
            // them are named.
            set => SetPropertyValue(ref _expressionSystemText, value, nameof(ExpressionSystemText), nameof(Expression),
                nameof(ExpressionIsCorrect), nameof(OkBtnIsEnabled));
        }

        /// <summary>
        /// The filter of the detail rows; an empty text gives the empty expression.
        /// </summary>
        public Expression Expression => string.IsNullOrEmpty(ExpressionSystemText)
            ? Expression.Empty
            : _expressionParsing.Parse(ExpressionSystemText);

        /// <summary>
        /// An empty filter is correct; any other text must parse as a filter of the detail type.
        /// </summary>
        public bool ExpressionIsCorrect
        {
            get
            {
                // Tested before the type, so an empty filter counts as correct even with no type
                // chosen; OkBtnIsEnabled still requires the type.
                if (string.IsNullOrEmpty(ExpressionSystemText))
                    return true;
                if (EntityType == null)
                    return false;
                // Only the isCorrect flag is used; the parsed result is discarded.
                _expressionParsing.ParseFilter(ExpressionSystemText, FilterContext, _expressionValidator, out var isCorrect);
                return isCorrect;
            }
        }

        public bool CanEditExpression => EntityType != null;

        public RelayCommand EditExpressionCommand { get; }

        /// <summary>
        /// For example, a chosen type with an empty filter enables OK, while a chosen type with
        /// text that fails to parse does not.
        /// </summary>
        public bool OkBtnIsEnabled => EntityType != null && ExpressionIsCorrect;

        /// <summary>
        /// Built anew on every read, so it always wraps the type chosen at that moment.
        /// </summary>
        private EntityTypeContext FilterContext => new EntityTypeContext(EntityType, _parentEntityTypeContext);

        private void DoEditExpression()
        {
            // The editor is disposed when the block ends, whatever the dialog's outcome.
            using (var editorControl = _expressionEditorFactory.CreateFilterEditorControl(FilterContext))
            {
                editorControl.SetExpression(ExpressionSystemText ?? string.Empty);
                // On Cancel the text is kept; otherwise the editor's string goes through the
                // setter, which checks the filter and the OK state again.
                if (editorControl.ShowDialog("Фильтр детализации") == DalritorDialogResult.Cancel)
                    return;
                ExpressionSystemText = editorControl.ExpressionString;
            }
        }
    }
}
