/*
 * Builds editor controls for the expression language. Every factory method does the same thing. It
 * creates a new DalritorExpressionEditor and a DalritorExpressionEditorViewModel over that
 * editor's text document and the injected services. It then sets the view model's Context and
 * ResultType and binds it as the editor's DataContext. The methods differ only in how the entity
 * context is built and which result type is required: boolean for the filter variants, string for
 * the string editor, and ExpressionType.Empty() for general expressions. ShowFilterEditor also
 * loads existing text and shows the editor modally.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.ExpressionEditor;
namespace Dalritor.Wpf.Controls.DataStruct
{
	public class DalritorExpressionEditorFactory : IExpressionEditorFactory
	{
		/// <summary>
		/// Exposed publicly as well as passed into each view model, so callers of the factory can
		/// reach the same context service the editors use.
		/// </summary>
		public IExpressionEntityTypeContextService ExpressionEntityTypeContextService { get; }
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IAutoCompletionSuggester _autoCompletionSuggester;
		private readonly IExpressionsInfoService _expressionsInfoService;
		/// <summary>
		/// Another IExpressionEditorFactory, handed unchanged to every view model this factory
		/// creates.
		/// </summary>
		private readonly IExpressionEditorFactory _oldExpressionEditorFactory;
		private readonly ICompletionDataService _completionDataService;
		private readonly ITextMarkerContextFactory _textMarkerContextFactory;
		private readonly IExpressionToolTipService _expressionToolTipService;

		public DalritorExpressionEditorFactory(IUIApplicationService uiApplicationService,
			IAutoCompletionSuggester autoCompletionSuggester,
			IExpressionEntityTypeContextService expressionEntityTypeContextService,
			IExpressionsInfoService expressionsInfoService, IExpressionEditorFactory oldExpressionEditorFactory,
			ICompletionDataService completionDataService, ITextMarkerContextFactory textMarkerContextFactory,
			IExpressionToolTipService expressionToolTipService)
		{
			ExpressionEntityTypeContextService = expressionEntityTypeContextService;
			_uiApplicationService = uiApplicationService;
			_autoCompletionSuggester = autoCompletionSuggester;
			_expressionsInfoService = expressionsInfoService;
			_oldExpressionEditorFactory = oldExpressionEditorFactory;
			_completionDataService = completionDataService;
			_textMarkerContextFactory = textMarkerContextFactory;
			_expressionToolTipService = expressionToolTipService;
		}

		/// <summary>
		/// The caller's context is used as-is. The result type is the model's boolean type, so the
		/// edited expression is expected to yield true or false.
		/// </summary>
		public IExpressionEditorControl CreateFilterEditorControl(EntityTypeContext entityTypes,
			bool allowDirectReferences = false)
		{
			var editor = new DalritorExpressionEditor
			{
			};
			// The view model is given editor.textEditor.Document, so the editor has to exist
			// before the view model and both work on the same document instance.
			var viewModel =
				new DalritorExpressionEditorViewModel(editor.textEditor.Document, _uiApplicationService,
					_autoCompletionSuggester, ExpressionEntityTypeContextService, _expressionsInfoService,
					_oldExpressionEditorFactory, _completionDataService, _textMarkerContextFactory,
					_expressionToolTipService)
				{
					Context = entityTypes,
					ResultType = ExpressionType.GetBooleanType(entityTypes.Model)
				};
			// The control is returned already bound. Callers get a working editor without wiring
			// the view model themselves.
			editor.DataContext = viewModel;
			return editor;
		}

		/// <summary>
		/// ResultType is ExpressionType.Empty() here rather than a boolean or string type, unlike
		/// the filter and string variants.
		/// </summary>
		public IExpressionEditorControl CreateExpressionEditorControl(EntityTypeContext entityTypes,
			bool isState = false, bool allowReportParameters = false,
			System.Func<System.Type, bool> standardFunctionsFilter = null)
		{
			var editor = new DalritorExpressionEditor
			{
			};
			var viewModel =
				new DalritorExpressionEditorViewModel(editor.textEditor.Document, _uiApplicationService,
					_autoCompletionSuggester,
					ExpressionEntityTypeContextService, _expressionsInfoService, _oldExpressionEditorFactory,
					_completionDataService, _textMarkerContextFactory, _expressionToolTipService)
				{
					Context = entityTypes,
					ResultType = ExpressionType.Empty(),
				};
			editor.DataContext = viewModel;
			return editor;
		}

		/// <summary>
		/// Same as the context overload, except that the single entity type is wrapped in a new
		/// EntityTypeContext.
		/// </summary>
		public IExpressionEditorControl CreateExpressionEditorControl(EntityType entityType, bool isState = false)
		{
			var editor = new DalritorExpressionEditor
			{
			};
			var viewModel =
				new DalritorExpressionEditorViewModel(editor.textEditor.Document, _uiApplicationService,
					_autoCompletionSuggester,
					ExpressionEntityTypeContextService, _expressionsInfoService, _oldExpressionEditorFactory,
					_completionDataService, _textMarkerContextFactory, _expressionToolTipService)
				{
					Context = new EntityTypeContext(entityType),
					ResultType = ExpressionType.Empty()
				};
			editor.DataContext = viewModel;
			return editor;
		}

		/// <summary>
		/// Set up exactly like CreateFilterEditorControl: the given context plus the boolean result
		/// type of its model.
		/// </summary>
		public IExpressionEditorControl CreateLinkFilterEditorControl(EntityTypeContext entityTypes)
		{
			var editor = new DalritorExpressionEditor
			{
			};
			var viewModel =
				new DalritorExpressionEditorViewModel(editor.textEditor.Document, _uiApplicationService,
					_autoCompletionSuggester,
					ExpressionEntityTypeContextService, _expressionsInfoService, _oldExpressionEditorFactory,
					_completionDataService, _textMarkerContextFactory, _expressionToolTipService)
				{
					Context = entityTypes,
					ResultType = ExpressionType.GetBooleanType(entityTypes.Model),
				};
			editor.DataContext = viewModel;
			return editor;
		}

		/// <summary>
		/// Boolean result type taken from entityType.Model, with a fresh EntityTypeContext around
		/// the one entity type.
		/// </summary>
		public IExpressionEditorControl CreateBaseFilterEditorControl(EntityType entityType,
			bool allowDirectReferences = false)
		{
			var editor = new DalritorExpressionEditor
			{
			};
			var viewModel =
				new DalritorExpressionEditorViewModel(editor.textEditor.Document, _uiApplicationService,
					_autoCompletionSuggester,
					ExpressionEntityTypeContextService, _expressionsInfoService, _oldExpressionEditorFactory,
					_completionDataService, _textMarkerContextFactory, _expressionToolTipService)
				{
					Context = new EntityTypeContext(entityType),
					ResultType = ExpressionType.GetBooleanType(entityType.Model),
				};
			editor.DataContext = viewModel;
			return editor;
		}

		public bool ShowFilterEditor(EntityType entityType, string oldFilter, out string newFilter, string caption = null)
		{
			// Assigned first, so a cancelled or closed dialog leaves the caller with the unchanged
			// oldFilter.
			newFilter = oldFilter;
			var editor = new DalritorExpressionEditor
			{
			};
			var viewModel =
				new DalritorExpressionEditorViewModel(editor.textEditor.Document, _uiApplicationService,
					_autoCompletionSuggester,
					ExpressionEntityTypeContextService, _expressionsInfoService, _oldExpressionEditorFactory,
					_completionDataService, _textMarkerContextFactory, _expressionToolTipService)
				{
					Context = new EntityTypeContext(entityType),
					ResultType = ExpressionType.GetBooleanType(entityType.Model),
				};
			editor.DataContext = viewModel;
			// A null filter is loaded as an empty string, so the editor always starts from some
			// text.
			editor.SetExpression(oldFilter??string.Empty);
			// Only an OK result copies the edited text out and returns true. Any other dialog
			// result returns false.
			if (editor.ShowDialog(caption) == Dalritor.Core.Components.DalritorDialogResult.OK)
			{
				newFilter = editor.ExpressionString;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returned as IStringExpressionEditorControl, so the same DalritorExpressionEditor type
		/// also serves string expressions. The result type is the model's string type.
		/// </summary>
		public IStringExpressionEditorControl CreateStringExpressionEditorControl(EntityType entityType)
		{
			var editor = new DalritorExpressionEditor
			{
			};
			var viewModel =
				new DalritorExpressionEditorViewModel(editor.textEditor.Document, _uiApplicationService,
					_autoCompletionSuggester,
					ExpressionEntityTypeContextService, _expressionsInfoService, _oldExpressionEditorFactory,
					_completionDataService, _textMarkerContextFactory, _expressionToolTipService)
				{
					Context = new EntityTypeContext(entityType),
					ResultType = ExpressionType.GetStringType(entityType.Model),
				};
			editor.DataContext = viewModel;
			return editor;
		}
	}
}
