/*
 * Backs the report editing wizard. SetReport copies an ExpressReport into editable properties and
 * lists: common and virtual parameters, data source views, relations, the custom form, the icon
 * and flags. It also records the original values. Each accepted dialog edit calls UpdateReport,
 * which writes the whole view state back into the same report object and rebuilds ObjectsList.
 * Save validates, asks for tags, persists through the report manager and resets the recorded
 * originals. The focus flags of the three grids decide what Add, Edit and Remove act on and which
 * node becomes CurrentObject. A log view and a generated-report list are also hosted here, and
 * ChangePageVisibility switches between them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.ExpressReport.Gui.Wpf;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.Dialogs.TextMessageForm;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Log;
using Dalritor.Wpf.Controls.SelectIcon;
using Dalritor.Wpf.Controls.StatusBar;
using Dalritor.Wpf.Controls.TagsSelector;
using Dalritor.Wpf.Controls.TypeEditors.FormEditor;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
	/// <summary>
	/// The view model is itself an IReportTreeNode and acts as the root node of ObjectsList, with
	/// TreeId REPORT_ID and an empty ParentTreeId.
	/// </summary>
	public class ReportWizardViewModel : ViewModelBase, IReportTreeNode
	{
		/// <summary>
		/// Used as this root node's TreeId.
		/// </summary>
		public const string REPORT_ID = "Report";
		public const string PARAMETER_ID = "Parameter_";
		public const string DATASOURCE_ID = "DataSource_";

		private readonly IReportWizardFormFactory _reportWizardFormFactory;
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IExpressReportCreator _expressReportCreator;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IReportManager _reportManager;
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IEntityIconTable _entityIconTable;
		private readonly IUIApplicationService _uiService;
		private readonly IExpressionConverter _expressionConverter;
		private readonly IDataStructService _dataStructService;
		private readonly IReportUIGenerator _reportUIGenerator;

		/// <summary>
		/// The report being edited. SetReport assigns it, and every accepted edit calls
		/// UpdateReport(_expressReport), so after each change this object mirrors the view state.
		/// </summary>
		private ExpressReport _expressReport;
		/// <summary>
		/// Working copy of the report's relations. SetReport fills it, the relations dialog
		/// replaces it, and UpdateReport copies it back into the report.
		/// </summary>
		private List<ExpressReportDataRelation> _dataRelations = new List<ExpressReportDataRelation>();

		/// <summary>
		/// These values are captured at SetReport and after Save. WindowTitle compares the current
		/// properties against them to decide whether to add the "*" marker.
		/// </summary>
		private bool _isNewReport;
		private string _originalReportName;
		private string _originalReportGroup;
		private string _originalDocumentName;
		private bool _originalPreviewOnGeneration;
		private bool _originalCallFromMenu;
		private int? _originalIconId;

		private bool _previewReportCommandEnabled;

		/// <summary>
		/// Focus flags are set from the view. They choose the target grid for Add, Edit and Remove
		/// and the node that UpdateCommands makes current.
		/// </summary>
		private bool _isCommonParametersGridFocused;
		private bool _isVirtualParametersGridFocused;
		private bool _isDataSourcesGridFocused;
		private bool _isReportFocused;
		/// <summary>
		/// Custom parameters form text copied from CustomParametersFormWpf. After the form editor
		/// closes it is read back from the report.
		/// </summary>
		private string _customParametersForm;
		private bool _useCustomParametersForm;
		/// <summary>
		/// Checkbox images chosen by UseCustomParametersForm, in 16 and 32 pixel sizes.
		/// </summary>
		private readonly ImageSource _check16Image;
		private readonly ImageSource _check32Image;
		private readonly ImageSource _uncheck16Image;
		private readonly ImageSource _uncheck32Image;
		private ExpressionSystemToDisplayConverter _documentNameExpressionConverter;

		private string _reportName;
		private string _reportGroup;
		private ReportParameterViewModel _currentCommonParameter;
		private ReportParameterViewModel _currentVirtualParameter;
		private ReportDataSourceBaseViewModel _currentDataSourceView;
		private IReportTreeNode _currentObject;
		private bool _previewOnGeneration;
		private bool _callFromMenu;
		private string _documentName;
		private IEntityIcon _icon;
		/// <summary>
		/// Starts true, so the wizard page is shown first. SetReport hides the log and the
		/// generated-report list.
		/// </summary>
		private bool _isWizardVisible = true;

		[Browsable(false)]
		public IWpfContextMenuService ContextMenuService { get; }

		/// <summary>
		/// Stores the services, loads the four checkbox images and builds the collections and
		/// commands. It also creates the log and generated-report list view models. Several
		/// repository and settings parameters are only passed on to those two child view models.
		/// </summary>
		public ReportWizardViewModel(IReportManager reportManager, IReportWizardFormFactory reportWizardFormFactory, 
			IUIApplicationService uiApplicationService, IExpressReportCreator expressReportCreator, 
			IExpressionParsing expressionParsing, IExpressionEditorFactory expressionEditorFactory, IStatusBarFactory statusBarFactory, 
			IEntityIconTable entityIconTable, IWpfContextMenuService contextMenuService, IUIApplicationService uiService, IExpressionConverter expressionConverter, ISysUserRepository sysUserRepository, 
			IEntitiesGridFactory entitiesGridFactory, IDataStructService dataStructService, IEntityRepositoryFactory entityRepositoryFactory, 
			IListViewSettingsService listViewSettingsService, IReportFileService reportFileService, IReportUIGenerator reportUIGenerator)
		{
			_reportWizardFormFactory = reportWizardFormFactory;
			_uiApplicationService = uiApplicationService;
			_expressReportCreator = expressReportCreator;
			_expressionParsing = expressionParsing;
			_expressionEditorFactory = expressionEditorFactory;
			_entityIconTable = entityIconTable;
			ContextMenuService = contextMenuService;
			_uiService = uiService;
			_expressionConverter = expressionConverter;
			_dataStructService = dataStructService;
			_reportUIGenerator = reportUIGenerator;
			_reportManager = reportManager;
			_check16Image = ImageResourceHelper.GetImage("Image/new_dalritor/Check_16.png", "Dalritor.Common.Resource");
			_uncheck16Image = ImageResourceHelper.GetImage("Image/new_dalritor/Uncheck_16.png", "Dalritor.Common.Resource");
			_check32Image = ImageResourceHelper.GetImage("Image/new_dalritor/Check_32.png", "Dalritor.Common.Resource");
			_uncheck32Image = ImageResourceHelper.GetImage("Image/new_dalritor/Uncheck_32.png", "Dalritor.Common.Resource");
			ObjectsList = new ObservableList<IReportTreeNode>();

			// Group names from GetGroups(false), with duplicates dropped and then sorted. For
			// example, "Sales", "Finance", "Sales" gives "Finance", "Sales".
			PossibleReportGroups = new ObservableCollection<string>(
				reportManager.GetGroups(false)
				             .Select(it => it.GroupName)
				             .Distinct()
				             .OrderBy(it => it)
				             .ToArray());
			CommonParameters = new ObservableList<ReportParameterViewModel>();
			VirtualParameters = new ObservableList<ReportParameterViewModel>();
			DataSourceViews = new ObservableList<ReportDataSourceBaseViewModel>();

			SaveCommand = new RelayCommand(Save);
			// The canExecute delegates read IsAddEnabled, IsEditEnabled and IsRemoveEnabled. They
			// are re-queried when UpdateCommands raises CanExecuteChanged.
			AddCommand = new RelayCommand(Add, () => IsAddEnabled);
			EditCommand = new RelayCommand(Edit, () => IsEditEnabled);
			RemoveCommand = new RelayCommand(Remove, () => IsRemoveEnabled);

			EditCustomFormCommand = new RelayCommand(EditCustomForm);
			// Relations can be edited only while the data grid has focus and holds at least one
			// entry. ShowQuery also needs the selection to be a top-level
			// ReportDataSourceViewModel, because it casts to that type.
			EditCustomRelationsCommand = new RelayCommand(EditCustomRelations, () => IsDataSourcesGridFocused && DataSourceViews.Count > 0);
			ShowQueryCommand = new RelayCommand(ShowQuery, () => IsDataSourcesGridFocused && CurrentDataSourceView is ReportDataSourceViewModel);
			EditDocumentNameCommand = new RelayCommand(EditDocumentName);
			EditIconCommand = new RelayCommand(EditIcon);
			OldEditLayoutCommand = new RelayCommand(OldEditLayout);
			EditLayoutCommand = new RelayCommand(EditLayout);

			DalritorStatusBarViewModel = statusBarFactory.GetDalritorStatusBarViewModel(null);

			Log = new LogViewControlViewModel(sysUserRepository, entitiesGridFactory, dataStructService, entityRepositoryFactory, listViewSettingsService);
			GeneratedReportList = new GeneratedReportListViewModel(reportFileService, sysUserRepository);
			// Keeps PreviewReportCommandEnabled in step with the selected generated report.
			GeneratedReportList.PropertyChanged += GeneratedReportList_PropertyChanged;
			// Has no canExecute delegate. Availability is exposed through
			// PreviewReportCommandEnabled instead, which is true only while a report is selected.
			PreviewReportCommand = new RelayCommand(() =>
			{
				_reportUIGenerator.PreviewGeneratedReport(GeneratedReportList.SelectedReport.Report);
			});
			// Runs the log's refresh, then its search, so the list is reloaded for the current
			// Log.Object.
			RefreshLogCommand = new RelayCommand(() =>
			{
				Log.RefreshCommand.Execute(null);
				Log.SearchCommand.Execute(null);
			});
			// The list is reset before its refresh command runs.
			RefreshReportsCommand = new RelayCommand(() =>
			{
				GeneratedReportList.Reset();
				GeneratedReportList.RefreshCommand.Execute(null);
			});
			// Removes the log list column whose property path is "Entity", if it exists. The log
			// here is tied to a single report through Log.Object.
			var prop = Log.LogListViewSettings.View.Properties.FirstOrDefault(p => p.PropertyPathName == "Entity");
			if (prop != null)
			{
				Log.LogListViewSettings.View.Properties.Remove(prop);
			}
		}

		/// <summary>
		/// Reacts only to SelectedReport changes. A null sender or a null selection disables
		/// preview.
		/// </summary>
		private void GeneratedReportList_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(GeneratedReportList.SelectedReport))
			{
				GeneratedReportListViewModel grlViewModel = sender as GeneratedReportListViewModel;
				PreviewReportCommandEnabled = grlViewModel?.SelectedReport != null;
			}
		}
		/// <summary>
		/// Must run before any method that uses _expressReport. The originals are recorded first,
		/// then the view state is loaded from the report. The trailing steps refresh the title and
		/// object list, set the root as current, and point the log and report list at this report's
		/// UID.
		/// </summary>
		public void SetReport(ExpressReport expressReport)
		{
			_expressReport = expressReport;

			// A report that has never been saved has Guid.Empty as its UID. That drives the "*"
			// add title and disables the log and generated-report pages.
			_isNewReport = expressReport.UID == Guid.Empty;
			_originalReportName = expressReport.Name;
			_originalReportGroup = expressReport.Group;
			_originalDocumentName = expressReport.DocumentName;
			_originalPreviewOnGeneration = expressReport.PreviewOnGeneration;
			_originalCallFromMenu = expressReport.CallFromMenu;
			_originalIconId = expressReport.Icon?.Id;

			ReportName = expressReport.Name;
			ReportGroup = expressReport.Group;
			DocumentName = expressReport.DocumentName;
			// Non-virtual parameters become common parameters. CallFromObject is true when some
			// caller entry has the same key. For example, with parameter A (common), parameter B
			// (virtual) and one caller keyed to A, CommonParameters is [A with CallFromObject
			// true] and VirtualParameters is [B].
			CommonParameters.ReplaceContents(
				expressReport.Parameters
					.Where(p => !p.IsVirtual)
					.Select(p => new ReportParameterViewModel(p, _expressReport) { CallFromObject = expressReport.Callers.Any(c => c.ParameterKey == p.Key) })
				);
			VirtualParameters.ReplaceContents(
				expressReport.Parameters
					.Where(p => p.IsVirtual)
					.Select(p => new ReportParameterViewModel(p, _expressReport))
				);
			// The parameter entity type is rebuilt from the report. It serves as the context of
			// the document name converter, whose result type is string, so document name
			// expressions are resolved against the report's parameters.
			_expressReport.ParametersReportEntityType = FakeReportEntityType.GetEntityType(_expressReport, _expressReportCreator);
			DocumentNameExpressionConverter = new ExpressionSystemToDisplayConverter(
				new EntityTypeContext(_expressReport.ParametersReportEntityType),
				ExpressionType.GetStringType(_dataStructService.GetModel()),
				_expressionConverter);
			// Every stored data source is wrapped as a ReportDataSourceViewModel. Its catalogs and
			// arrays appear as children only after UpdateAllChildren below.
			DataSourceViews.ReplaceContents(
				expressReport.DataSources
					.Select(d => new ReportDataSourceViewModel(d))
				);
			_dataRelations.Clear();
			_dataRelations.AddRange(expressReport.DataRelations);
			_customParametersForm = expressReport.CustomParametersFormWpf;
			UseCustomParametersForm = expressReport.UseCustomParametersForm;
			PreviewOnGeneration = expressReport.PreviewOnGeneration;
			CallFromMenu = expressReport.CallFromMenu;
			Icon = expressReport.Icon;
			// The cast holds because DataSourceViews was just filled with
			// ReportDataSourceViewModel instances only.
			foreach (var dataSourceView in DataSourceViews)
			{
				((ReportDataSourceViewModel)dataSourceView).UpdateAllChildren(_expressionParsing, _expressionConverter);
			}
			OnPropertyChanged(nameof(WindowTitle));

			UpdateObjectsList();
			CurrentObject = this;

			// The log and report list start hidden. Their enabled flags are computed, so change
			// notification is raised explicitly, and both are re-queried for this report's UID.
			IsLogVisible = false;
			OnPropertyChanged(nameof(IsLogEnabled));
			Log.Object = new LogObject(expressReport.UID.ToString(), expressReport.Name);
			Log.SearchCommand.Execute(null);

			IsGeneratedReportListVisible = false;
			OnPropertyChanged(nameof(IsGeneratedReportEnabled));
			GeneratedReportList.TemplateUid = expressReport.UID;
			GeneratedReportList.Search();
		}

		/// <summary>
		/// Writes the whole view state into the given report. Parameters are stored as all common
		/// ones, then all virtual ones. Data sources, relations, flags, document name and icon are
		/// overwritten. Callers are regenerated from the CallFromObject flags, and the layout is
		/// taken from _expressReport. Afterwards the document name converter and ObjectsList are
		/// rebuilt.
		/// </summary>
		public void UpdateReport(ExpressReport expressReport)
		{
			expressReport.Name = ReportName;
			expressReport.Group = ReportGroup;
			// Clear followed by AddRange keeps the grid order. With common [A, B] and virtual [C],
			// the report ends up with [A, B, C].
			expressReport.Parameters.Clear();
			expressReport.Parameters.AddRange(CommonParameters.Select(p => p.Parameter));
			expressReport.Parameters.AddRange(VirtualParameters.Select(p => p.Parameter));
			// The parameter entity type is rebuilt after the parameter list is replaced, so the
			// converter below sees added or renamed parameters.
			expressReport.ParametersReportEntityType = FakeReportEntityType.GetEntityType(_expressReport, _expressReportCreator);
			DocumentNameExpressionConverter = new ExpressionSystemToDisplayConverter(
				new EntityTypeContext(expressReport.ParametersReportEntityType),
				ExpressionType.GetStringType(_dataStructService.GetModel()),
				_expressionConverter);
			expressReport.DataSources.Clear();
			// Only ReportDataSourceViewModel entries are written back. Any other kind of entry in
			// DataSourceViews is skipped.
			expressReport.DataSources.AddRange(DataSourceViews.OfType<ReportDataSourceViewModel>().Select(d => d.DataSource));
			expressReport.DataRelations.Clear();
			expressReport.DataRelations.AddRange(_dataRelations);
			expressReport.CustomParametersFormWpf = _customParametersForm;
			expressReport.UseCustomParametersForm = UseCustomParametersForm;
			expressReport.PreviewOnGeneration = PreviewOnGeneration;
			expressReport.CallFromMenu = CallFromMenu;
			expressReport.DocumentName = DocumentName;
			// One caller entry is made for each common parameter flagged CallFromObject. Virtual
			// parameters never produce callers, and the previous Callers list is replaced as a
			// whole.
			expressReport.Callers = CommonParameters.Where(p => p.CallFromObject).Select(p => new ExpressReportCallerParameter
			{
				ParameterKey = p.Parameter.Key,
				Parameter = p.Parameter,
				CallFromObject = true
			}).ToList();
			expressReport.Icon = Icon;
			// The layout is always taken from the edited report, so it carries over when a
			// different report object is passed in.
			expressReport.ReportLayout = _expressReport.ReportLayout;
			OnPropertyChanged(nameof(WindowTitle));

			UpdateObjectsList();
		}

		public void UpdateReport()
		{
			UpdateReport(_expressReport);
		}

		/// <summary>
		/// Returns the first error message, or null when the report is valid. The name is checked
		/// before the group, so if both are blank only the name message is returned.
		/// Whitespace-only text counts as blank.
		/// </summary>
		public string Validate()
		{
			if (string.IsNullOrWhiteSpace(ReportName))
			{
				return Dalritor.ExpressReport.Gui.Administration.Properties.Resources.ReportWizardWindow_EmptyName;
			}
			if (string.IsNullOrWhiteSpace(ReportGroup))
			{
				return Dalritor.ExpressReport.Gui.Administration.Properties.Resources.ReportWizardWindow_EmptyGroup;
			}
			return null;
		}

		/// <summary>
		/// Loads the stored version by UID and compares it with the edited report through
		/// HasChanges. When nothing is stored yet, the comparison is against a freshly created
		/// report whose group is the original group. WindowTitle calls this, so every title read
		/// makes this lookup.
		/// </summary>
		public bool IsReportChanged()
		{
			var originalReportView = _reportManager.GetReport(_expressReport.UID);
			var originalExpressReport = originalReportView != null
				? _reportManager.GetExpressReport(originalReportView)
				: _expressReportCreator.CreateExpressReport(null).Do(it => it.Group = _originalReportGroup);
			return _expressReport.HasChanges(originalExpressReport);
		}

		/// <summary>
		/// Set to true only at the end of a Save that passed validation and tag selection.
		/// </summary>
		[Browsable(false)]
		public bool DialogResult { get; private set; }

		[Browsable(false)]
		public RelayCommand SaveCommand { get; }

		[Browsable(false)]
		public RelayCommand AddCommand { get; }

		[Browsable(false)]
		public RelayCommand EditCommand { get; }

		[Browsable(false)]
		public RelayCommand RemoveCommand { get; }

		[Browsable(false)]
		public RelayCommand EditCustomFormCommand { get; }

		[Browsable(false)]
		public RelayCommand EditCustomRelationsCommand { get; }

		[Browsable(false)]
		public RelayCommand ShowQueryCommand { get; }

		[Browsable(false)]
		public RelayCommand EditDocumentNameCommand { get; }

		[Browsable(false)]
		public RelayCommand EditIconCommand { get; }

		[Browsable(false)]
		public RelayCommand OldEditLayoutCommand { get; }

		[Browsable(false)]
		public RelayCommand EditLayoutCommand { get; }

		[Browsable(false)]
		public RelayCommand PreviewReportCommand { get; }
		[Browsable(false)]
		public ICommand RefreshLogCommand { get; }
		[Browsable(false)]
		public ICommand RefreshReportsCommand { get; }

		/// <summary>
		/// Updated by the selection handler. PreviewReportCommand is passed as a dependent property
		/// alongside the flag.
		/// </summary>
		[Browsable(false)]
		public bool PreviewReportCommandEnabled
		{
			get => _previewReportCommandEnabled;
			set => SetPropertyValue(ref _previewReportCommandEnabled, value, () => PreviewReportCommandEnabled,
				() => PreviewReportCommand);
		}
		/// <summary>
		/// Save runs in a fixed order. Validation comes first, then tag selection, then write-back
		/// into _expressReport. The report is then persisted and given the returned UID, and
		/// finally the originals are reset. A failed validation shows a message. Cancelling tag
		/// selection returns silently. In both cases nothing is persisted and DialogResult stays as
		/// it was.
		/// </summary>
		private void Save()
		{
			var validationError = Validate();
			if (validationError != null)
			{
				_uiService.ShowMessageDialog(validationError, WindowTitle);
				return;
			}

			List<string> tags;
			if (!TagsSelectorViewModel.SelectTags(_uiApplicationService, _dataStructService.GetModel(), out tags))
			{
				return;
			}
			// UpdateReport must precede AddOrUpdateReport so the persisted object carries the
			// latest edits.
			UpdateReport(_expressReport);
			var reportView = _reportManager.AddOrUpdateReport(_expressReport, tags);
			// Taking the UID from the stored view gives a newly added report its real identity.
			// Later IsReportChanged calls and log lookups then use that identity.
			_expressReport.UID = reportView.UID;
			// Clearing the new-report flag switches WindowTitle away from the add caption and
			// makes IsLogEnabled true.
			_isNewReport = false;
			_originalReportName = _expressReport.Name;
			_originalReportGroup = _expressReport.Group;
			_originalDocumentName = _expressReport.DocumentName;
			_originalPreviewOnGeneration = _expressReport.PreviewOnGeneration;
			_originalCallFromMenu = _expressReport.CallFromMenu;
			_originalIconId = _expressReport.Icon?.Id;
			OnPropertyChanged(nameof(WindowTitle));
			OnPropertyChanged(nameof(IsLogEnabled));
			Log.Object = new LogObject(_expressReport.UID.ToString(), _expressReport.Name);
			Log.SearchCommand.Execute(null);
			DialogResult = true;
		}


		/// <summary>
		/// Each grid focus setter lists the Add, Edit and Remove flags and the caption as
		/// dependents. It then calls UpdateCommands, so button states and CurrentObject follow the
		/// focus.
		/// </summary>
		[Browsable(false)]
		public bool IsCommonParametersGridFocused
		{
			get { return _isCommonParametersGridFocused; }
			set
			{
				SetPropertyValue(ref _isCommonParametersGridFocused, value,
					() => IsCommonParametersGridFocused,
					() => IsAddEnabled,
					() => IsEditEnabled,
					() => IsRemoveEnabled,
					() => CurrentEditCaption);
				UpdateCommands();
			}
		}

		[Browsable(false)]
		public bool IsVirtualParametersGridFocused
		{
			get { return _isVirtualParametersGridFocused; }
			set
			{
				SetPropertyValue(ref _isVirtualParametersGridFocused, value,
					() => IsVirtualParametersGridFocused,
					() => IsAddEnabled,
					() => IsEditEnabled,
					() => IsRemoveEnabled,
					() => CurrentEditCaption);
				UpdateCommands();
			}
		}

		[Browsable(false)]
		public bool IsDataSourcesGridFocused
		{
			get { return _isDataSourcesGridFocused; }
			set
			{
				SetPropertyValue(ref _isDataSourcesGridFocused, value,
					() => IsDataSourcesGridFocused,
					() => IsAddEnabled,
					() => IsEditEnabled,
					() => IsRemoveEnabled,
					() => CurrentEditCaption);
				UpdateCommands();
			}
		}

		/// <summary>
		/// Has no dependent button flags. Through UpdateCommands it only makes the root current.
		/// </summary>
		[Browsable(false)]
		public bool IsReportFocused
		{
			get { return _isReportFocused; }
			set
			{
				SetPropertyValue(ref _isReportFocused, value, () => IsReportFocused);
				UpdateCommands();
			}
		}

		/// <summary>
		/// True whenever either parameter grid has focus. In the data grid it is true when nothing
		/// is selected or a top-level data source view is selected. Selecting a catalog or array
		/// child disables Add.
		/// </summary>
		[Browsable(false)]
		public bool IsAddEnabled
		{
			get
			{
				return IsCommonParametersGridFocused ||
					IsVirtualParametersGridFocused ||
					(IsDataSourcesGridFocused && (CurrentDataSourceView == null || CurrentDataSourceView is ReportDataSourceViewModel));
			}
		}

		/// <summary>
		/// In the data grid, any selected node can be edited, including catalog and array children.
		/// </summary>
		[Browsable(false)]
		public bool IsEditEnabled
		{
			get
			{
				return (IsCommonParametersGridFocused && CurrentCommonParameter != null) ||
					(IsVirtualParametersGridFocused && CurrentVirtualParameter != null) ||
					(IsDataSourcesGridFocused && CurrentDataSourceView != null);
			}
		}

		/// <summary>
		/// Unlike Edit, removal in the data grid is allowed only for top-level data source views,
		/// not for their children.
		/// </summary>
		[Browsable(false)]
		public bool IsRemoveEnabled
		{
			get
			{
				return (IsCommonParametersGridFocused && CurrentCommonParameter != null) ||
					(IsVirtualParametersGridFocused && CurrentVirtualParameter != null) ||
					(IsDataSourcesGridFocused && CurrentDataSourceView is ReportDataSourceViewModel);
			}
		}

		/// <summary>
		/// Priority is common parameters, then virtual parameters, then data. The result is empty
		/// when no grid has focus.
		/// </summary>
		[Browsable(false)]
		public string CurrentEditCaption
		{
			get
			{
				if (IsCommonParametersGridFocused)
				{
					return Dalritor.ExpressReport.Gui.Administration.Properties.Resources.ReportWizardWindow_CommonParameters;
				}
				if (IsVirtualParametersGridFocused)
				{
					return Dalritor.ExpressReport.Gui.Administration.Properties.Resources.ReportWizardWindow_VirtualParameters;
				}
				if (IsDataSourcesGridFocused)
				{
					return Dalritor.ExpressReport.Gui.Administration.Properties.Resources.ReportWizardWindow_Data;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Raises CanExecuteChanged for six commands. It then sets CurrentObject from the first
		/// focused area, in the order common, virtual, data, report. A focused grid with no
		/// selection falls back to the root; for example, a focused data grid with no selected row
		/// makes this view model current. With no flag set, CurrentObject is left unchanged.
		/// </summary>
		public void UpdateCommands()
		{
			AddCommand.OnCanExecuteChanged(null);
			EditCommand.OnCanExecuteChanged(null);
			RemoveCommand.OnCanExecuteChanged(null);
			EditCustomFormCommand.OnCanExecuteChanged(null);
			EditCustomRelationsCommand.OnCanExecuteChanged(null);
			ShowQueryCommand.OnCanExecuteChanged(null);
			if (IsCommonParametersGridFocused)
			{
				CurrentObject = CurrentCommonParameter ?? (IReportTreeNode)this;
				return;
			}
			if (IsVirtualParametersGridFocused)
			{
				CurrentObject = CurrentVirtualParameter ?? (IReportTreeNode)this;
				return;
			}
			if (IsDataSourcesGridFocused)
			{
				CurrentObject = CurrentDataSourceView ?? (IReportTreeNode)this;
				return;
			}
			if (IsReportFocused)
			{
				CurrentObject = this;
				return;
			}
		}

		/// <summary>
		/// Rebuilds the whole list in this order: the root, common parameters, virtual parameters,
		/// data source views, then every descendant of each data source view. EndUpdate sits in
		/// finally so it still runs if one of the adds throws.
		/// </summary>
		public void UpdateObjectsList()
		{
			ObjectsList.BeginUpdate();
			try
			{
				ObjectsList.Clear();
				ObjectsList.Add(this);
				ObjectsList.AddRange(CommonParameters);
				ObjectsList.AddRange(VirtualParameters);
				ObjectsList.AddRange(DataSourceViews);
				ObjectsList.AddRange(DataSourceViews.SelectMany(d => d.GetAllChildren()));
			}
			finally { ObjectsList.EndUpdate(); }
		}

		/// <summary>
		/// Dispatches on focus with the same priority as IsAddEnabled. Only the first focused grid
		/// is acted on.
		/// </summary>
		private void Add()
		{
			if (IsCommonParametersGridFocused)
			{
				AddParameter(false);
				return;
			}
			if (IsVirtualParametersGridFocused)
			{
				AddParameter(true);
				return;
			}
			if (IsDataSourcesGridFocused)
			{
				AddDataSource();
				return;
			}
		}

		/// <summary>
		/// In the data grid, the runtime type of the selection picks the editor: data source,
		/// catalog or array. Any other type does nothing.
		/// </summary>
		private void Edit()
		{
			if (IsCommonParametersGridFocused)
			{
				EditParameter(CurrentCommonParameter);
				return;
			}
			if (IsVirtualParametersGridFocused)
			{
				EditParameter(CurrentVirtualParameter);
				return;
			}
			if (IsDataSourcesGridFocused)
			{
				if (CurrentDataSourceView is ReportDataSourceViewModel)
				{
					EditDataSource((ReportDataSourceViewModel)CurrentDataSourceView);
					return;
				}
				if (CurrentDataSourceView is ReportDataSourceCatalogViewModel)
				{
					EditCatalog((ReportDataSourceCatalogViewModel)CurrentDataSourceView);
					return;
				}
				if (CurrentDataSourceView is ReportDataSourceArrayViewModel)
					EditArray((ReportDataSourceArrayViewModel)CurrentDataSourceView);
				return;
			}
		}

		/// <summary>
		/// Checks only that a selection exists, not which grid has focus.
		/// </summary>
		public void EditCurrentCommonParameter()
		{
			if (CurrentCommonParameter != null)
			{
				EditParameter(CurrentCommonParameter);
			}
		}

		public void EditCurrentVirtualParameter()
		{
			if (CurrentVirtualParameter != null)
			{
				EditParameter(CurrentVirtualParameter);
			}
		}

		/// <summary>
		/// Same type dispatch as the data branch of Edit, but without a focus check.
		/// </summary>
		public void EditCurrentDataSource()
		{
			if (CurrentDataSourceView is ReportDataSourceViewModel)
			{
				EditDataSource((ReportDataSourceViewModel)CurrentDataSourceView);
				return;
			}
			if (CurrentDataSourceView is ReportDataSourceCatalogViewModel)
			{
				EditCatalog((ReportDataSourceCatalogViewModel)CurrentDataSourceView);
				return;
			}
			if (CurrentDataSourceView is ReportDataSourceArrayViewModel)
				EditArray((ReportDataSourceArrayViewModel) CurrentDataSourceView);
		}

		/// <summary>
		/// Asks for confirmation with the item name and singular and plural captions, and removes
		/// the item only if the user accepts. UpdateReport runs afterwards in every branch, whether
		/// or not anything was removed.
		/// </summary>
		private void Remove()
		{
			if (IsCommonParametersGridFocused)
			{
				if (_uiService.ShowRemovalConfirmation(CurrentCommonParameter.Name,
					Dalritor.ExpressReport.Gui.Administration.Properties.Resources.Report_CommonParameter,
					Dalritor.ExpressReport.Gui.Administration.Properties.Resources.Report_CommonParameters))
				{
					CommonParameters.Remove(CurrentCommonParameter);
				}
			}
			else if (IsVirtualParametersGridFocused)
			{
				if (_uiService.ShowRemovalConfirmation(CurrentVirtualParameter.Name,
					Dalritor.ExpressReport.Gui.Administration.Properties.Resources.Report_VirtualParameter,
					Dalritor.ExpressReport.Gui.Administration.Properties.Resources.Report_VirtualParameters))
				{
					VirtualParameters.Remove(CurrentVirtualParameter);
				}
			}
			else if (IsDataSourcesGridFocused
				&& CurrentDataSourceView is ReportDataSourceViewModel)
			{
				if (_uiService.ShowRemovalConfirmation(CurrentDataSourceView.Name,
					Dalritor.ExpressReport.Gui.Administration.Properties.Resources.Report_DataSource,
					Dalritor.ExpressReport.Gui.Administration.Properties.Resources.Report_DataSources))
				{
					DataSourceViews.Remove(CurrentDataSourceView);
				}
			}
			UpdateReport(_expressReport);
		}

		/// <summary>
		/// Builds an empty parameter with the virtual flag and edits it as new. On OK it is
		/// appended to the matching list and selected. On Cancel nothing changes.
		/// </summary>
		private void AddParameter(bool isVirtual)
		{
			var parameter = new ExpressReportParameter { IsVirtual = isVirtual };
			var parameterView = InternalEditParameter(new ReportParameterViewModel(parameter, _expressReport), true);
			if (parameterView == null)
			{
				return;
			}
			if (isVirtual)
			{
				VirtualParameters.Add(parameterView);
				CurrentVirtualParameter = parameterView;
			}
			else
			{
				CommonParameters.Add(parameterView);
				CurrentCommonParameter = parameterView;
			}
			UpdateReport(_expressReport);
		}

		/// <summary>
		/// The editor returns a new view model. It is put at the old one's index, so the grid order
		/// and the stored parameter order are kept. The parameter's IsVirtual flag chooses the
		/// list.
		/// </summary>
		private void EditParameter(ReportParameterViewModel parameterView)
		{
			var newParameterView = InternalEditParameter(parameterView, false);
			if (newParameterView == null)
			{
				return;
			}
			if (parameterView.Parameter.IsVirtual)
			{
				var index = VirtualParameters.IndexOf(parameterView);
				VirtualParameters[index] = newParameterView;
				CurrentVirtualParameter = newParameterView;
			}
			else
			{
				var index = CommonParameters.IndexOf(parameterView);
				CommonParameters[index] = newParameterView;
				CurrentCommonParameter = newParameterView;
			}
			UpdateReport(_expressReport);
		}

		/// <summary>
		/// The new data source is created against _expressReport. It is added and selected only if
		/// the dialog returns OK.
		/// </summary>
		private void AddDataSource()
		{
			var dataSource = new ExpressReportDataSource(_expressReport);
			var dataSourceView = InternalEditDataSource(new ReportDataSourceViewModel(dataSource), true);
			if (dataSourceView == null)
			{
				return;
			}
			DataSourceViews.Add(dataSourceView);
			CurrentDataSourceView = dataSourceView;
			UpdateReport(_expressReport);
		}

		/// <summary>
		/// The dialog's result replaces the edited view at the same index and becomes the current
		/// selection.
		/// </summary>
		private void EditDataSource(ReportDataSourceViewModel dataSourceView)
		{
			var newDataSourceView = InternalEditDataSource(dataSourceView, false);
			if (newDataSourceView == null)
			{
				return;
			}
			var index = DataSourceViews.IndexOf(dataSourceView);
			DataSourceViews[index] = newDataSourceView;
			CurrentDataSourceView = newDataSourceView;
			UpdateReport(_expressReport);
		}

		/// <summary>
		/// Catalog views are children, so DataSourceViews is not modified. InternalEditCatalog
		/// rebuilds the parent's children, and the selection moves to the rebuilt child.
		/// </summary>
		private void EditCatalog(ReportDataSourceCatalogViewModel catalogView)
		{
			var newCatalogView = InternalEditCatalog(catalogView);
			if (newCatalogView == null)
			{
				return;
			}
			CurrentDataSourceView = newCatalogView;
		}

		/// <summary>
		/// Works the same way as EditCatalog, but for array property children.
		/// </summary>
		private void EditArray(ReportDataSourceArrayViewModel arrayView)
		{
			var newCatalogView = InternalEditArray(arrayView);
			if (newCatalogView == null)
			{
				return;
			}
			CurrentDataSourceView = newCatalogView;
		}

		/// <summary>
		/// Passes the names of all other parameters from both lists as a set. For example, with
		/// common [A, B] and virtual [C], editing B passes {A, C}. Any result other than OK returns
		/// null. CallFromObject is copied from the input view model onto the result, so a new
		/// parameter starts with it unset.
		/// </summary>
		private ReportParameterViewModel InternalEditParameter(ReportParameterViewModel parameterView, bool isNew)
		{
			var viewModel = _reportWizardFormFactory.CreateReportParameterEditViewModel(
				parameterView,
				new HashSet<string>(CommonParameters.Select(p => p.Name)
					.Concat(VirtualParameters.Select(p => p.Name))
					.Where(s => s != parameterView.Name)),
				isNew);
			ReportEntityEditWindow window = _reportWizardFormFactory.CreateEditWindow(viewModel);
			if (_uiService.ShowDialog(window, viewModel.Title,ButtonsType.OKCancel,true) != DalritorDialogResult.OK)
			{
				return null;
			}
			var parameterViewModel = viewModel.GetParameterViewModel();
			parameterViewModel.CallFromObject = parameterView.CallFromObject;
			return parameterViewModel;
		}

		/// <summary>
		/// Passes the names of the other data sources as a set. After OK it writes the report back
		/// and then rebuilds the result's catalog and array children before returning it.
		/// </summary>
		private ReportDataSourceViewModel InternalEditDataSource(ReportDataSourceViewModel dataSourceView, bool isNew)
		{
			var viewModel = _reportWizardFormFactory.CreateReportDataSourceEditViewModel(
				dataSourceView,
				new HashSet<string>(DataSourceViews.Select(d => d.Name).Where(s => s != dataSourceView.Name)),
				isNew);
			var window = _reportWizardFormFactory.CreateEditWindow(viewModel);
			if (_uiService.ShowDialog(window, viewModel.Title, ButtonsType.OKCancel, true) != DalritorDialogResult.OK)
			{
				return null;
			}
			var dataSourceViewModel = viewModel.GetDataSourceViewModel();
			UpdateReport(_expressReport);
			dataSourceViewModel.UpdateAllChildren(_expressionParsing, _expressionConverter);
			return dataSourceViewModel;
		}

		/// <summary>
		/// Works on the parent data source's catalog list. The names of sibling catalogs are passed
		/// as a set. On OK the edited catalog replaces the old one at its index. The parent's
		/// children are then rebuilt and the report written back. The returned child is the one
		/// whose name matches the new catalog; First throws if none matches.
		/// </summary>
		private ReportDataSourceCatalogViewModel InternalEditCatalog(ReportDataSourceCatalogViewModel catalogView)
		{
			var dataSource = catalogView.Parent;
			ReportCatalogEditViewModel editVm = _reportWizardFormFactory.CreateReportCatalogEditViewModel(
				new ReportCatalogViewModel(catalogView.Catalog, _expressionParsing, _expressionConverter),
				_expressReport,
				new HashSet<string>(dataSource.TypeData.Catalogs.Select(c => c.Name).Where(s => s != catalogView.Name)),
				false);
			ReportEntityEditWindow window = _reportWizardFormFactory.CreateEditWindow(editVm);
			if (_uiService.ShowDialog(window, editVm.Title, ButtonsType.OKCancel, true) != DalritorDialogResult.OK)
			{
				return null;
			}
			int index = dataSource.TypeData.Catalogs.IndexOf(catalogView.Catalog);
			dataSource.TypeData.Catalogs[index] = editVm.GetCatalogViewModel().Catalog;
			dataSource.UpdateAllChildren(_expressionParsing, _expressionConverter);
			UpdateReport(_expressReport);
			return dataSource.Children.OfType<ReportDataSourceCatalogViewModel>().First(v => v.Name == dataSource.TypeData.Catalogs[index].Name);
		}

		/// <summary>
		/// Builds a common property view model from the array child's property. On OK, TypeData and
		/// RelationName are updated on the property object already in the parent's list. The
		/// parent's children are then rebuilt and the child with the same key is returned.
		/// </summary>
		private ReportDataSourceArrayViewModel InternalEditArray(ReportDataSourceArrayViewModel arrayView)
		{
			var dataSource = arrayView.Parent;
			ReportCommonPropertyEditViewModel editVm = _reportWizardFormFactory.CreateReportCommonPropertyEditViewModel(
				new ReportCommonPropertyViewModel(
					new CombinedEntityPropertyInfo(arrayView.Property.DataSourceEntityTypes.This, arrayView.Property.Key),
					arrayView.Property.DataSourceEntityTypes, arrayView.Property.TypeData)
				{ RelationName = arrayView.Property.RelationName}, 
				_expressReport);
			ReportEntityEditWindow window = _reportWizardFormFactory.CreateEditWindow(editVm);
			if (_uiService.ShowDialog(window, editVm.Title, ButtonsType.OKCancel, true) != DalritorDialogResult.OK)
			{
				return null;
			}
			var index = dataSource.TypeData.Properties.IndexOf(arrayView.Property);
			var property = (ExpressReportCommonProperty) dataSource.TypeData.Properties[index];
			var viewModel = editVm.GetCommonPropertyViewModel();
			property.TypeData = viewModel.TypeData;
			property.RelationName = viewModel.RelationName;
			dataSource.UpdateAllChildren(_expressionParsing, _expressionConverter);
			UpdateReport(_expressReport);
			return dataSource.Children.OfType<ReportDataSourceArrayViewModel>().First(v => v.Property.Key == arrayView.Property.Key);
		}

		/// <summary>
		/// The dialog starts from the current relations. OK replaces _dataRelations with the
		/// dialog's result, and Cancel leaves it as it was.
		/// </summary>
		private void EditCustomRelations()
		{
			var viewModel = _reportWizardFormFactory.CreateReportRelationsViewModel(_expressReport);
			viewModel.SetValue(_dataRelations);
			var window = new ReportRelationsWindow { DataContext = viewModel };
			if (_uiService.ShowDialog(window, Dalritor.ExpressReport.Gui.Administration.Properties.Resources.GridDataSources_EditCustomRelations,
					ButtonsType.OKCancel, true)
				!= DalritorDialogResult.OK)
			{
				return;
			}
			_dataRelations = viewModel.GetValue();
			UpdateReport(_expressReport);
		}

		/// <summary>
		/// Asks the report manager for the query text of the selected data source. An exception's
		/// message is shown in its place, and a null result is replaced with the resource error
		/// text.
		/// </summary>
		private void ShowQuery()
		{
			string message;
			try
			{
				message = _reportManager.GetQuery(_expressReport, ((ReportDataSourceViewModel)CurrentDataSourceView).DataSource);
			}
			catch (Exception ex)
			{
				message = ex.Message;
			}
			message = message ?? Dalritor.ExpressReport.Gui.Administration.Properties.Resources.GridDataSources_QueryError;
			TextMessageForm.Show(message, string.Format(Dalritor.ExpressReport.Gui.Administration.Properties.Resources.GridDataSources_QueryCaption,
				((ReportDataSourceViewModel)CurrentDataSourceView).DataSource), _uiApplicationService);
		}

		/// <summary>
		/// Both layout commands hand _expressReport to the form factory and do nothing else here.
		/// </summary>
		private void OldEditLayout()
		{
			_reportWizardFormFactory.OldEditReportLayout(_expressReport);
		}

		private void EditLayout()
		{
			_reportWizardFormFactory.EditReportLayout(_expressReport);
		}
		/// <summary>
		/// Lists both glyph properties as dependents, so the checkbox images follow the flag.
		/// </summary>
		[Browsable(false)]
		public bool UseCustomParametersForm
		{
			get { return _useCustomParametersForm; }
			set { SetPropertyValue(ref _useCustomParametersForm, value, () => UseCustomParametersForm, () => UseCustomParametersFormGlyph, () => UseCustomParametersFormLargeGlyph); UpdateCommands(); }
		}
		[Browsable(false)]
		public ImageSource UseCustomParametersFormGlyph => UseCustomParametersForm ? _check16Image : _uncheck16Image;
		[Browsable(false)]
		public ImageSource UseCustomParametersFormLargeGlyph => UseCustomParametersForm ? _check32Image : _uncheck32Image;
		/// <summary>
		/// The form editor works on _expressReport directly, so after OK the form text is read back
		/// from the report. If the form contains property controls, the custom form flag is
		/// switched on. It is never switched off here.
		/// </summary>
		private void EditCustomForm()
		{
			var editor = new EntityTypeFormEditor
			{
				View = _reportWizardFormFactory.CreateReportParametersFormEditorViewModel(_expressReport),
				Title = Dalritor.ExpressReport.Gui.Administration.Properties.Resources.ExpressGridParametersControl_EditorFormCaption
			};
			if (editor.ShowDialog() != true)
			{
				return;
			}
			_customParametersForm = _expressReport.CustomParametersFormWpf;
			if (_customParametersForm.HasPropertyControls() && !UseCustomParametersForm)
			{
				UseCustomParametersForm = true;
			}
			UpdateReport(_expressReport);
		}

		/// <summary>
		/// Opens an expression editor on the parameter entity type with a string return type,
		/// starting from the stored expression. Only a Cancel result aborts. The editor is disposed
		/// by using on every path.
		/// </summary>
		private void EditDocumentName()
		{
			var entityTypeContext = new EntityTypeContext(_expressReport.ParametersReportEntityType);
			using (var control = _expressionEditorFactory.CreateExpressionEditorControl(entityTypeContext, false))
			{
				control.ReturnType = ExpressionType.GetStringType(_dataStructService.GetModel());
				control.SetExpression(DocumentName);
				if (control.ShowDialog(WindowTitle) == DalritorDialogResult.Cancel)
				{
					return;
				}
				DocumentName = control.ExpressionString;
				UpdateReport(_expressReport);
			}
		}


		/// <summary>
		/// Rebuilt by SetReport and by each UpdateReport, because the parameter entity type it
		/// wraps changes whenever parameters change.
		/// </summary>
		[Browsable(false)]
		public ExpressionSystemToDisplayConverter DocumentNameExpressionConverter
		{
			get { return _documentNameExpressionConverter; }
			set { SetPropertyValue(ref _documentNameExpressionConverter, value, () => DocumentNameExpressionConverter); }
		}
		/// <summary>
		/// The icon dialog starts with the current icon selected. Only a true dialog result applies
		/// the choice, and the Icon setter then refreshes IconImageSource.
		/// </summary>
		private void EditIcon()
		{
			var selectImageWindow = new SelectImageWindow();
			var selectIconViewModel = new SelectIconWindowViewModel(_uiApplicationService, _entityIconTable);
			selectImageWindow.DataContext = selectIconViewModel;
			selectIconViewModel.SelectedEntityIcon = _icon;
			var dialogResult = _uiApplicationService.ShowWpfDialog(selectImageWindow);
			if (dialogResult != true)
			{
				return;
			}
			Icon = selectIconViewModel.SelectedEntityIcon;
			UpdateReport(_expressReport);
		}

		/// <summary>
		/// A new report always gets "*" plus the add caption. Otherwise the title is "&lt;title&gt;
		/// - &lt;name&gt;", prefixed with "*" when any tracked value differs from its original or
		/// IsReportChanged reports a change. For example, renaming "Sales" to "Sales Q1" gives
		/// "*&lt;title&gt; - Sales Q1". Because || short-circuits, the IsReportChanged lookup runs
		/// only when the simple comparisons find no difference.
		/// </summary>
		[Browsable(false)]
		public string WindowTitle
		{
			get
			{
				if (_isNewReport)
				{
					return $"*{Dalritor.ExpressReport.Gui.Administration.Properties.Resources.ReportWizardWindow_TitleAdd}";
				}
				var result = string.Format("{0} - {1}", Dalritor.ExpressReport.Gui.Administration.Properties.Resources.ReportWizardWindow_Title, ReportName);
				var isModified = _originalReportName != ReportName
					|| _originalReportGroup != ReportGroup
					|| _originalDocumentName != DocumentName
					|| _originalPreviewOnGeneration != PreviewOnGeneration
					|| _originalCallFromMenu != CallFromMenu
					|| _originalIconId != Icon?.Id || IsReportChanged();
				if (isModified)
				{
					result = "*" + result;
				}
				return result;
			}
		}
		/// <summary>
		/// Writes the view state into the report and then refreshes the title.
		/// </summary>
		public void UpdateReportParameters()
		{
			UpdateReport(_expressReport);
			OnPropertyChanged(nameof(WindowTitle));
		}

		[LocalizedDisplayNameAttribute(typeof(Dalritor.ExpressReport.Gui.Administration.Properties.Resources), "Report_Name")]
		public string ReportName
		{
			get { return _reportName; }
			// WindowTitle is listed as a dependent, so the modified marker updates while the name
			// is typed.
			set { SetPropertyValue(ref _reportName, value, () => ReportName, () => WindowTitle); }
		}

		[LocalizedDisplayNameAttribute(typeof(Dalritor.ExpressReport.Gui.Administration.Properties.Resources), "Report_Group")]
		public string ReportGroup
		{
			get { return _reportGroup; }
			set { SetPropertyValue(ref _reportGroup, value, () => ReportGroup, () => WindowTitle); }
		}

		[Browsable(false)]
		public ObservableCollection<string> PossibleReportGroups { get; }

		[Browsable(false)]
		public ObservableList<ReportParameterViewModel> CommonParameters { get; }

		[Browsable(false)]
		public ReportParameterViewModel CurrentCommonParameter
		{
			get { return _currentCommonParameter; }
			set { SetPropertyValue(ref _currentCommonParameter, value, () => CurrentCommonParameter, () => IsEditEnabled, () => IsRemoveEnabled); UpdateCommands(); }
		}

		[Browsable(false)]
		public ObservableList<ReportParameterViewModel> VirtualParameters { get; }

		[Browsable(false)]
		public ReportParameterViewModel CurrentVirtualParameter
		{
			get { return _currentVirtualParameter; }
			set { SetPropertyValue(ref _currentVirtualParameter, value, () => CurrentVirtualParameter, () => IsEditEnabled, () => IsRemoveEnabled); UpdateCommands(); }
		}

		[Browsable(false)]
		public ObservableList<ReportDataSourceBaseViewModel> DataSourceViews { get; }

		[Browsable(false)]
		public ReportDataSourceBaseViewModel CurrentDataSourceView
		{
			get { return _currentDataSourceView; }
			set { SetPropertyValue(ref _currentDataSourceView, value, () => CurrentDataSourceView, () => IsEditEnabled, () => IsRemoveEnabled); UpdateCommands(); }
		}

		[Browsable(false)]
		public IReportTreeNode CurrentObject
		{
			get { return _currentObject; }
			set { SetPropertyValue(ref _currentObject, value, () => CurrentObject); }
		}

		[Browsable(false)]
		public ObservableList<IReportTreeNode> ObjectsList { get; }
		[LocalizedDisplayNameAttribute(typeof(Dalritor.ExpressReport.Gui.Administration.Properties.Resources), "ReportWizardWindow_Preview")]
		public bool PreviewOnGeneration
		{
			get { return _previewOnGeneration; }
			set { SetPropertyValue(ref _previewOnGeneration, value, () => PreviewOnGeneration, () => WindowTitle); }
		}

		[LocalizedDisplayNameAttribute(typeof(Dalritor.ExpressReport.Gui.Administration.Properties.Resources), "ReportWizardWindow_Visible")]
		public bool CallFromMenu
		{
			get { return _callFromMenu; }
			set { SetPropertyValue(ref _callFromMenu, value, () => CallFromMenu, () => WindowTitle); }
		}

		[Browsable(false)]
		public string DocumentName
		{
			get { return _documentName; }
			// Null is stored as an empty string. DisplayDocumentName and WindowTitle are listed as
			// dependents.
			set { SetPropertyValue(ref _documentName, value ?? string.Empty, () => DocumentName, () => DisplayDocumentName, () => WindowTitle); }
		}

		/// <summary>
		/// Converts the stored system expression into its display form through
		/// DocumentNameExpressionConverter. The correctness flag is discarded.
		/// </summary>
		[LocalizedDisplayNameAttribute(typeof(Dalritor.ExpressReport.Gui.Administration.Properties.Resources), "ReportWizardWindow_DocumentNameExpression")]
		public string DisplayDocumentName
		{
			get
			{
				bool isCorrect;
				return DocumentNameExpressionConverter
					.ExpressionSystemToDisplay(DocumentName, out isCorrect);
			}
		}

		/// <summary>
		/// Has no change notification of its own. The setter pushes the icon's bitmap into
		/// IconImageSource, which notifies itself and WindowTitle.
		/// </summary>
		private IEntityIcon Icon
		{
			get { return _icon; }
			set
			{
				_icon = value;
				IconImageSource = _icon?.Bitmap;
			}
		}

		private ImageSource _iconImageSource;
		[LocalizedDisplayNameAttribute(typeof(Dalritor.ExpressReport.Gui.Administration.Properties.Resources), "ReportWizardWindow_Icon")]
		public ImageSource IconImageSource
		{
			get { return _iconImageSource; }
			set { SetPropertyValue(ref _iconImageSource, value, () => IconImageSource, () => WindowTitle); }
		}

		[Browsable(false)]
		public DalritorStatusBarViewModel DalritorStatusBarViewModel { get; }

		/// <summary>
		/// Shown in the tree as the resource caption followed by a colon and the report name.
		/// </summary>
		[Browsable(false)]
		public string TreeName => $"{Dalritor.ExpressReport.Gui.Administration.Properties.Resources.Report}: {ReportName}";
		[Browsable(false)]
		public string TreeId => REPORT_ID;
		[Browsable(false)]
		public string ParentTreeId => string.Empty;
		public override string ToString() => TreeName;
		/// <summary>
		/// Each known page name makes exactly one of the three pages visible. Any other name leaves
		/// all three flags unchanged.
		/// </summary>
		public void ChangePageVisibility(string postPageName)
        {
			switch (postPageName)
			{
				case "LogPage":
					IsLogVisible = true;
					IsGeneratedReportListVisible = false;
					IsWizardVisible = false;
					break;
				case "GeneratedReportsPage":
					IsLogVisible = false;
					IsGeneratedReportListVisible = true;
					IsWizardVisible = false;
					break;
				case "WizardRibbonPage":
					IsLogVisible = false;
					IsGeneratedReportListVisible = false;
					IsWizardVisible = true;
					break;
			}
		}
		[Browsable(false)]
		public bool IsLogVisible
		{
			get => _isLogVisible;
			set => SetPropertyValue(ref _isLogVisible, value, () => IsLogVisible);
		}
		[Browsable(false)]
		public bool IsGeneratedReportListVisible
		{
			get => _isGeneratedReportListVisible;
			set => SetPropertyValue(ref _isGeneratedReportListVisible, value, () => IsGeneratedReportListVisible);
		}
		[Browsable(false)]
		public bool IsWizardVisible
		{
			get => _isWizardVisible;
			set => SetPropertyValue(ref _isWizardVisible, value, () => IsWizardVisible);
		}

		[Browsable(false)]
		public LogViewControlViewModel Log { get; }
		[Browsable(false)]
		public GeneratedReportListViewModel GeneratedReportList { get; }

		/// <summary>
		/// False while the report is unsaved. These are computed, so SetReport and Save raise their
		/// change notifications explicitly.
		/// </summary>
		[Browsable(false)]
		public bool IsLogEnabled { get => !_isNewReport; }
		[Browsable(false)]
		public bool IsGeneratedReportEnabled { get => !_isNewReport; }
		private bool _isLogVisible;
		private bool _isGeneratedReportListVisible;
	}
}
