/*
 * Backs an expression editor whose text lives in an AvalonEdit TextDocument, turning editor events
 * into calls on injected services. Each time CaretOffset is set, the text before the caret is
 * turned into a parser-state stack and a tree. That tree is held in shared state, and both
 * EntityTypeName and GetToolTip read it. The marker service is built from the same document and
 * this view model, and GetExpression delegates to it. Errors arrive through SetErrors, and every
 * change to ErrorsList re-raises CanConvertOrOptimize. Choosing a category refills the list of
 * expressions in it and selects the first one.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using Dalritor.Core;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.Expressions;
using Dalritor.Core.Expressions.ParserStack;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.ExpressionEditor.Context;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.Controls;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Модель вида редактора выражений
    /// </summary>
    public class DalritorExpressionEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// The editor text shared with the marker service. CaretOffset reads it to build the
        /// prefix, and the tooltip service reads it as well.
        /// </summary>
        private readonly TextDocument _document;
        private readonly IAutoCompletionSuggester _autoCompletionSuggester;
        private readonly IExpressionEntityTypeContextService _expressionEntityTypeContextService;
        /// <summary>
        /// Used only by EditInOldEditor, to open a separate editor dialog.
        /// </summary>
        private readonly IExpressionEditorFactory _oldExpressionEditorFactory;
        private readonly ICompletionDataService _completionDataService;
        private readonly IExpressionToolTipService _expressionToolTipService;
        private ExpressionCategory _selectedCategory;
        private Dalritor.Core.Expressions.ExpressionInfoItem _selectedExpression;
        private Dalritor.Core.Expressions.ExpressionError _selectedError;
        private string _expressionString;
        private ExpressionType _resultType;
        private int _caretOffset;
        /// <summary>В новом расчитывается сразу для редактора, т.к. в нескольких местах нужно</summary>
        private DalritorParserTree _currentTree;
        /// <summary>
        /// Parser states for the text before the caret, rebuilt on every CaretOffset assignment.
        /// _currentTree is derived from it at the same time. Until CaretOffset is first set, both
        /// fields stay null and are passed on as null.
        /// </summary>
        private List<BaseParserWrapper> _currentStatesStack;

        public DalritorExpressionEditorViewModel(TextDocument document,
            IUIApplicationService uiApplicationService,
            IAutoCompletionSuggester autoCompletionSuggester,
            IExpressionEntityTypeContextService expressionEntityTypeContextService,
            IExpressionsInfoService expressionsInfoService,
            IExpressionEditorFactory oldExpressionEditorFactory,
            ICompletionDataService completionDataService,
            ITextMarkerContextFactory textMarkerContextFactory,
            IExpressionToolTipService expressionToolTipService)
        {
            _document = document;
            UIApplicationService = uiApplicationService;
            _autoCompletionSuggester = autoCompletionSuggester;
            _expressionEntityTypeContextService = expressionEntityTypeContextService;
            ExpressionInfoExpressionsInfoService = expressionsInfoService;
            _oldExpressionEditorFactory = oldExpressionEditorFactory;
            _completionDataService = completionDataService;
            _expressionToolTipService = expressionToolTipService;
            // The marker service gets this view model before the constructor finishes, so it must
            // not rely on state set later, such as Context.
            MarkerService = textMarkerContextFactory.CreateContext(document, this);

            // The weak-event manager subscribes without the list holding a strong reference to the
            // handler. Every Clear or AddRange on ErrorsList therefore re-evaluates
            // CanConvertOrOptimize in bindings.
            CollectionChangedEventManager.AddHandler(ErrorsList, (sender, args) =>
            {
                OnPropertyChanged(nameof(CanConvertOrOptimize));
            });
        }

        /// <summary>
        /// Тип возвращаемого в выражении значения
        /// </summary>
        public ExpressionType ResultType
        {
            get => _resultType;
            set => SetPropertyValue(ref _resultType, value, nameof(ResultType));
        }

        /// <summary>
        /// Контекст сущности, для которой создается или редактируется выражение
        /// </summary>
        public EntityTypeContext Context { get; set; }

        /// <summary>
        /// Выбранная категория функций/методов/... 
        /// </summary>
        public ExpressionCategory SelectedCategory
        {
            get => _selectedCategory;
            set
            {
                // The refill below does not depend on whether the value changed, so assigning the
                // same category again still reloads the list.
                SetPropertyValue(ref _selectedCategory, value, nameof(SelectedCategory));
                var expressionInCategory = ExpressionInfoExpressionsInfoService.GetExpressionInCategory(value);
                // Clearing and refilling keeps the same collection instance, so anything bound to
                // ExpressionInCategory stays attached.
                ExpressionInCategory.Clear();
                ExpressionInCategory.AddRange(expressionInCategory);
                // An empty category yields null here, and DescriptionText then becomes null as
                // well.
                SelectedExpression = ExpressionInCategory.FirstOrDefault();
            }
        }

        /// <summary>
        /// Текст выражения
        /// </summary>
        public string ExpressionString
        {
            get => _expressionString;
            set => SetPropertyValue(ref _expressionString, value, nameof(ExpressionString));
        }

        /// <summary>Разрешить редактировать механизм определения того, какие типы константных массивов пользователь может добавлять в редактор функций</summary>
        public bool AllowEditArrayConstant { get; set; }

        /// <summary>Это выражение для значений по умолчанию свойств</summary>
        /// <remarks>Не надо ставить для EvaluateDefaultValueExpression</remarks>
        public bool IsDefaultValueExpression { get; set; }

        /// <summary>Спрятать выбор полей</summary>
        public bool IsPropertiesHidden { get; set; }

        /// <summary>Информация о редактируемом свойстве или функции, которое оно возвращает</summary>
        public Dalritor.Core.DataStruct.CustomModel.IRuntimePropertyInfo PropertyInfo { get; set; }

        /// <summary>
        /// Коллекция выражений в категории
        /// </summary>
        public ObservableList<Dalritor.Core.Expressions.ExpressionInfoItem> ExpressionInCategory { get; set; }
            = new ObservableList<Dalritor.Core.Expressions.ExpressionInfoItem>();

        /// <summary>
        /// Коллекция маркеров текста
        /// </summary>
        public TextMarkerService MarkerService { get; }

        /// <summary>
        /// Коллекция ошибок
        /// </summary>
        public ObservableList<ExpressionErrorViewModel> ErrorsList { get; } = new ObservableList<ExpressionErrorViewModel>();

        /// <summary>UIApplication-сервис</summary>
        public IUIApplicationService UIApplicationService { get; }
        
        /// <summary>
        /// Выбранное выражение
        /// </summary>
        public Dalritor.Core.Expressions.ExpressionInfoItem SelectedExpression
        {
            get => _selectedExpression;
            // DescriptionText is computed from SelectedExpression, so it is named here to be
            // notified along with it.
            set => SetPropertyValue(ref _selectedExpression, value, nameof(SelectedExpression), 
                nameof(DescriptionText));
        }

        /// <summary>
        /// Полное описание выбранного выражения
        /// </summary>
        public string DescriptionText => SelectedExpression?.FullDescription;

        /// <summary>
        /// Можно ли сконвертировать или оптимизировать - связано со статусом строения по ошибкам
        /// </summary>
        public bool CanConvertOrOptimize => ErrorsList.All(e => e.Model.Source != ExpressionErrorSource.Syntax);

        /// <summary>
        /// Выбранные ошибки 
        /// </summary>
        public Dalritor.Core.Expressions.ExpressionError SelectedError
        {
            get => _selectedError;
            set => SetPropertyValue(ref _selectedError, value, nameof(SelectedError));
        }

        /// <summary>Можно будет показывать описание функций</summary>
        public IExpressionsInfoService ExpressionInfoExpressionsInfoService { get; }

        /// <summary>
        /// Оффсет курсора ввода в расположении текста редактора
        /// </summary>
        public int CaretOffset
        {
            get => _caretOffset;
            set
            {
                SetPropertyValue(ref _caretOffset, value, nameof(CaretOffset));
                // Takes the text from offset 0 up to the caret. For example, a document "abcdefgh"
                // with the caret at 5 yields "abcde". The offset must not exceed the document
                // length.
                var text = _document.GetText(0, _caretOffset);
                _currentStatesStack 
                    = _expressionEntityTypeContextService.GetCurrentStack(text);
                // ReSharper disable once PossibleNullReferenceException
                _currentTree = DalritorParserTree.FromStack(_currentStatesStack);
                // EntityTypeName has no field of its own and is computed from _currentTree, so it
                // is notified after the tree is replaced.
                OnPropertyChanged(nameof(EntityTypeName));
            }
        }

        /// <summary>Описание текущего типа для расположения курсора</summary>
        public string EntityTypeName
        {
            get
            {
                //Выводим пользователю имя текущего Enitity (Adress, InternalDocument)
                var current = _expressionEntityTypeContextService
                .GetEntityTypeContextStack(Context, _currentTree);
                // The top of the context stack is the entity type in effect at the caret. Its
                // caption is recomputed on every read from Context and the last tree.
                return current.Peek().This.GetCaption();
            }
        }

        /// <summary>Построить/вернуть сконвертированное выражение из редактора-ViewModel</summary>
        public Expression GetExpression()
        {
            // The marker service owns the parsing and validation of the document, so the
            // expression is built there and not from ExpressionString.
            return MarkerService.GetExpression();
        }

        /// <summary>Используется для информационного окна ввода подсказок для Intelisense, оно у модели вида редактора</summary>
        public List<PredictionItem> GetSuggestions(string text)
        {
            // Suggestions depend only on the given text, not on Context or ResultType.
            // GetCompletionWindowData then applies those to the returned items.
            return _autoCompletionSuggester.GetSuggestions(text);
        }

        /// <summary>Список подсказок для видимой коллекции - для конкретного момента</summary>
        public List<ICompletionData> GetCompletionWindowData(List<PredictionItem> tokens)
        {
            // The same tokens can produce different completion entries for a different entity
            // context or expected result type.
            return _completionDataService.GetCompletionWindowData(tokens, Context, ResultType);
        }

        /// <summary>Всплывающая подсказка, Tooltip</summary>
        public string GetToolTip(object toolTip)
        {
            // Uses the tree from the last caret update, so the tooltip reflects the caret position
            // rather than the position of the hovered object.
            return _expressionToolTipService.GetToolTip(toolTip, _document, Context, _currentTree);
        }

        /// <summary>
        /// переход в старый редактор
        /// </summary>
        public void EditInOldEditor()
        {
            // The flag and null arguments are passed as they stand. Context is shared with the
            // other editor.
            var editor = _oldExpressionEditorFactory.CreateExpressionEditorControl(Context
                , false, false, null);
            // Copies this editor's settings so the other editor is configured the same way before
            // it receives the current expression.
            editor.AllowEditArrayConstant = AllowEditArrayConstant;
            editor.IsDefaultValueExpression = IsDefaultValueExpression;
            editor.IsPropertiesHidden = IsPropertiesHidden;
            editor.PropertyInfo = PropertyInfo;
            editor.ReturnType = ResultType;
            editor.SetExpression(GetExpression());
            var dialogResult = editor.ShowDialog(null);
            // Only an OK result writes the edited text back. Any other result leaves
            // ExpressionString unchanged. The assignment does not touch _document directly.
            if (dialogResult == DalritorDialogResult.OK)
            {
                ExpressionString = editor.ExpressionString;
            }
        }

        public void SetErrors(IEnumerable<ExpressionError> errors)
        {
            // Replaces the whole error set rather than merging. Each Clear and AddRange raises
            // collection notifications that refresh CanConvertOrOptimize.
            ErrorsList.Clear();
            // The Select is deferred and is enumerated once inside AddRange, wrapping each error
            // in its own view model.
            ErrorsList.AddRange(errors.Select(e => new ExpressionErrorViewModel(e)));
        }
    }
}
