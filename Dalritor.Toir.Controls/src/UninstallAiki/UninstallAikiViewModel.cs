/*
 * Collects the parameters of an uninstall operation for one or more
 * BaseElementOfRealToirObjectStructure items and passes them to IUninstallAikiController. The
 * constructor reads Istoriya_peremescheniya_AiKI property metadata for labels and dialogs, takes a
 * default event code from a new MovementHistory entity, and gets the title, earliest date and
 * warehouse list from the controller. The form binds to the label and value properties; the
 * Select…Command commands open selection dialogs and write the choice back through
 * SetPropertyValue so bindings and IsValid refresh. DoUninstall checks IsValid, calls the
 * controller and shows its errors on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Controllers.UninstallAiki;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm;
using Dalritor.Wpf.Controls.EditorForm;

namespace Dalritor.Toir.Controls.UninstallAiki
{
	/// <summary>
	/// The item array is fixed in the constructor, so IsGroupOperation and the group handling in
	/// DoUninstall depend only on the initial count.
	/// </summary>
	public class UninstallAikiViewModel : ViewModelBase
	{
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IDataStructService _dataStructService;
		private readonly IUninstallAikiController _uninstallAikiController;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IEditorFormFactory _editorFormWpfFactory;
		private readonly IEntityRepositoryFactory _entityRepositoryFactory;
		private readonly IEntityCommandFactory _entityCommandFactory;
		private readonly BaseElementOfRealToirObjectStructure[] _aikiToUninstall;
		/// <summary>
		/// Metadata of Istoriya_peremescheniya_AiKI properties: every one supplies a display name
		/// for a label, and the event code and state entries also supply the filter and data type
		/// for AskUserForValue.
		/// </summary>
		private readonly IRuntimePropertyInfo _actionDatePropertyInfo;
		private readonly IRuntimePropertyInfo _inventoryNumberPropertyInfo;
		private readonly IRuntimePropertyInfo _causePropertyInfo;
		private readonly IRuntimePropertyInfo _documentPropertyInfo;
		private readonly IRuntimePropertyInfo _eventCodePropertyInfo;
		private readonly IRuntimePropertyInfo _currentAikiStatePropertyInfo;
		private DateTime _actionDate;
		private string _inventoryNumber;
		private string _cause;
		private KartochkaAktaSnyatiyaUstanovki _document;
		private Entities.Dictionary.Klassifikator_sobitij _eventCode;
		private Entities.Dictionary.StateClassifier _currentAikiState;
		private WarehouseViewModel _selectedWarehouse;
		/// <summary>
		/// Starts as an empty array and is later overwritten through the out parameter of the
		/// controller's Uninstall call.
		/// </summary>
		private IEnumerable<string> _errors;

		public UninstallAikiViewModel(
			IEnumerable<BaseElementOfRealToirObjectStructure> aikiToUninstall,
			IUIApplicationService uiApplicationService,
			IDataStructService dataStructService,
			IEntityManager entityManager, 
			IUninstallAikiController uninstallAikiController,
			IExpressionParsing expressionParsing,
			IEditorFormFactory editorFormWpfFactory,
			IEntityRepositoryFactory entityRepositoryFactory,
			IEntityCommandFactory entityCommandFactory
			)
		{
			_uiApplicationService = uiApplicationService;
			_dataStructService = dataStructService;
			_uninstallAikiController = uninstallAikiController;
			_expressionParsing = expressionParsing;
			_editorFormWpfFactory = editorFormWpfFactory;
			_entityRepositoryFactory = entityRepositoryFactory;
			_entityCommandFactory = entityCommandFactory;
			Warehouses = new ObservableList<WarehouseViewModel>();
			EntityType entityType = dataStructService.GetModel().GetEntityType("Istoriya_peremescheniya_AiKI");
			_actionDatePropertyInfo = entityType.GetProperty("Data_peremescheniya");
			_inventoryNumberPropertyInfo = entityType.GetProperty("Inventarnij_nomer");
			_causePropertyInfo = entityType.GetProperty("Prichina_snyatiya_ustanovki");
			_documentPropertyInfo = entityType.GetProperty("Akt_snyatiya_ustanovki");
			_eventCodePropertyInfo = entityType.GetProperty("Kod_sobitiya");
			_currentAikiStatePropertyInfo = entityType.GetProperty("Tekuschee_sostoyanie_izdeliya_1");
			SelectDocumentCommand = new RelayCommand(DoSelectDocument);
			SelectEventCodeCommand = new RelayCommand(DoSelectEventCode);
			SelectCurrentAikiStateCommand = new RelayCommand(DoSelectCurrentAikiState);
			_errors = new string[0];
			// The entity is created only to read its Kod_sobitiya, so the form's event code starts
			// with the same value a newly created MovementHistory gets.
			Dalritor.Toir.Entities.History.MovementHistory historyItem =
				entityManager.CreateEntity<Dalritor.Toir.Entities.History.MovementHistory>();
			_eventCode = historyItem.Kod_sobitiya;

			// The sequence is materialized before the empty check, so it is enumerated once and an
			// empty input fails here with ArgumentException.
			_aikiToUninstall = aikiToUninstall.ToArray();
			if (_aikiToUninstall.Length == 0)
			{
				throw new ArgumentException(@"Не задано ни одного АиКИ", nameof(aikiToUninstall));
			}

			Title = _uninstallAikiController.GetTitle(_aikiToUninstall);
			ActionDateMinimumValue = _uninstallAikiController.GetMinimumActionDateTime(_aikiToUninstall);
			// The starting date is the later of now and the controller's minimum; for example, a
			// minimum of tomorrow 09:00 gives tomorrow 09:00, while a minimum of last week gives
			// the current time.
			_actionDate = DateTime.Now > ActionDateMinimumValue ? DateTime.Now : ActionDateMinimumValue;
			// The inventory number is prefilled only for a single item; for a group it stays null,
			// and DoUninstall clears it anyway.
			if (_aikiToUninstall.Length == 1)
			{
				_inventoryNumber = _aikiToUninstall[0].InventoryNumber;
			}
			Refresh();
		}

		public bool IsGroupOperation => _aikiToUninstall.Length > 1;

		public string Title { get; }

		public ObservableList<WarehouseViewModel> Warehouses { get; }

		public WarehouseViewModel SelectedWarehouse
		{
			get => _selectedWarehouse;
			// Raising IsValid along with the property lets the OK state re-evaluate whenever the
			// warehouse changes.
			set => SetPropertyValue(ref _selectedWarehouse, value, nameof(SelectedWarehouse), nameof(IsValid));
		}

		/// <summary>
		/// The asterisk is prefixed to this label and EventCodeLabel only; IsValid checks the event
		/// code but not the date, which always holds a value.
		/// </summary>
		public string ActionDateLabel =>
			"* " + 
			UIMetaProperty.GetDisplayName(_actionDatePropertyInfo) + " :";

		public DateTime ActionDateMinimumValue { get; }

		public DateTime ActionDate
		{
			get => _actionDate;
			set => SetPropertyValue(ref _actionDate, value, nameof(ActionDate), nameof(IsValid));
		}

		public string InventoryNumberLabel => UIMetaProperty.GetDisplayName(_inventoryNumberPropertyInfo) + " :";

		public string InventoryNumber
		{
			get => _inventoryNumber;
			set => SetPropertyValue(ref _inventoryNumber, value, nameof(InventoryNumber));
		}

		public string CauseLabel => UIMetaProperty.GetDisplayName(_causePropertyInfo) + " :";

		public string Cause
		{
			get => _cause;
			set => SetPropertyValue(ref _cause, value, nameof(Cause));
		}

		public string DocumentLabel => UIMetaProperty.GetDisplayName(_documentPropertyInfo) + " :";

		/// <summary>
		/// Shows an empty string until a document is chosen.
		/// </summary>
		public string Document => _document?.GetPresentationString() ?? "";

		public string EventCodeLabel =>
			"* " +
			UIMetaProperty.GetDisplayName(_eventCodePropertyInfo) + " :";

		public string EventCode => _eventCode?.GetPresentationString() ?? "";

		public string CurrentAikiStateLabel =>
			UIMetaProperty.GetDisplayName(_currentAikiStatePropertyInfo) + " :";

		public string CurrentAikiState => _currentAikiState?.GetPresentationString() ?? "";

		public ICommand SelectDocumentCommand { get; }

		public ICommand SelectEventCodeCommand { get; }

		public ICommand SelectCurrentAikiStateCommand { get; }

		/// <summary>
		/// The length check cannot fail after the constructor, which rejects empty input, so in
		/// practice this requires a warehouse whose Entity is set and a non-null event code.
		/// </summary>
		public bool IsValid => _aikiToUninstall.Length != 0 && SelectedWarehouse?.Entity != null && _eventCode != null;

		public IEnumerable<string> Errors => _errors;

		/// <summary>
		/// Called only from the constructor; it rebuilds the list with new wrappers from the
		/// controller and does not touch SelectedWarehouse.
		/// </summary>
		private void Refresh()
		{
			var model = _uninstallAikiController.GetWarehousesModel();
			Warehouses.ReplaceContents(model.Select(m => new WarehouseViewModel(m)));
		}

		/// <summary>
		/// Opens a row-select list of entities of the property's data type, filtered by the
		/// expression parsed from the property's metadata filter, with the current value
		/// preselected. If the user confirms, the first selected entity is returned, or null when
		/// none was picked; otherwise the current value comes back unchanged, so cancelling leaves
		/// the field as it was.
		/// </summary>
		private object AskUserForValue(IRuntimePropertyInfo property, IEntity currentValue)
		{
			string filter = DataMetaProperty.GetFilter(property);
			Expression expression = _expressionParsing.Parse(filter);
			var dialog = _editorFormWpfFactory.SelectEntitiesFromList(
				_entityRepositoryFactory.GetDbEntitiesRepositoryWithDefaultSettings<IEntity>(
					MetaPropertyHelper.GetDataType(property),
					expression
				),
				DevExpress.Xpf.Grid.MultiSelectMode.Row,
				currentValue != null ? new[] {currentValue} : null,
				EntityTypeHelper.GetPresentationProperty(MetaPropertyHelper.GetDataType(property)),
				null,
				false,
				true,
				false,
				false,
				true,
				null);
			var selectedValue = dialog.SelectedEntities?.FirstOrDefault()?.Entity;
			return dialog.IsSelected ? selectedValue : currentValue;
		}

		private void DoSelectDocument()
		{
			// Only the first item's Ustanovlen_na_VS is used to look up documents, both for the
			// initial list and for every refresh.
			var aircraft = _aikiToUninstall.First().Ustanovlen_na_VS;
			KartochkaAktaSnyatiyaUstanovki[] documents = _uninstallAikiController.GetDocumentsForUninstall(aircraft).ToArray();
			string title = Properties.Resources.AircraftCommands_UninstallAiki_SelectDocument_Title;
			// The selector opens with the current document as its Result, so a previously chosen
			// document is preselected.
			var selectDocumentViewModel =
				new GenericSelectorViewModel<KartochkaAktaSnyatiyaUstanovki>(documents, null, true)
				{
					Title = title,
					Result = _document,
					GetRefreshedItems = () => _uninstallAikiController.GetDocumentsForUninstall(aircraft).ToArray()
				};
			var documentImageSource = UIObjectInfo.GetInfo(_dataStructService.GetModel().GetEntityType("Kartochka_akta_snyatiya_ustanovki")).Icon;
			if (documentImageSource != null)
			{
				selectDocumentViewModel.Icon = documentImageSource;
			}
			// Creates a Kartochka_akta_snyatiya_ustanovki with Objekt_TOiR preset to the same
			// object, in a dialog that validates and saves it, then refreshes the list and selects
			// the new entity if it is found among the rows.
			selectDocumentViewModel.AddCommand = new RelayCommand(
				() =>
				{
					var addContext = new EntityAddCommandContext
					{
						EntityType = _dataStructService.GetModel().GetEntityType("Kartochka_akta_snyatiya_ustanovki"),
						Expression = Expression.Equal(Expression.EntityProperty("Objekt_TOiR"), aircraft),
						NeedSave = true,
						NeedValidate = true,
						ShowDialog = true,
						ParentRefreshableControl = selectDocumentViewModel
					};
					_entityCommandFactory.AddEntity(addContext);
					selectDocumentViewModel.RefreshCommand.Execute(null);
					// Matching uses Equals against AddedEntity; if the add dialog was cancelled
					// nothing matches and the selection is left alone.
					var addedItem = selectDocumentViewModel.ItemViewModels.FirstOrDefault(item => Equals(item.Item, addContext.AddedEntity));
					if (addedItem != null)
					{
						selectDocumentViewModel.SelectedItemViewModel = addedItem;
					}
				});
			// Rows are ordered by Data_vidachi, newest first.
			selectDocumentViewModel.ColumnViewModels.ReplaceContents(new[]
			{
				new ColumnViewModel("BaseRealToirObject") { Header = "ВС" },
				new ColumnViewModel("Name") { Header = "Наименование документа" },
				new ColumnViewModel("Data_vidachi") { Header = "Дата", SortOrder = SortDirection.Descending }
			});
			GenericSelectorForm form = new GenericSelectorForm { DataContext = selectDocumentViewModel };
			// ShowWpfDialog returns a nullable bool; null counts as cancel, and only on
			// confirmation is the document replaced and Document change raised.
			if (_uiApplicationService.ShowWpfDialog(form) ?? false)
			{
				SetPropertyValue(ref _document, selectDocumentViewModel.Result,nameof(Document));
			}
		}

		private void DoSelectEventCode()
		{
			object result = AskUserForValue(_eventCodePropertyInfo, _eventCode);
			// IsValid is raised too, because clearing the event code through the dialog must
			// disable the operation.
			SetPropertyValue(ref _eventCode, (Entities.Dictionary.Klassifikator_sobitij)result, nameof(EventCode), nameof(IsValid));
		}

		private void DoSelectCurrentAikiState()
		{
			object result = AskUserForValue(_currentAikiStatePropertyInfo, _currentAikiState);
			SetPropertyValue(ref _currentAikiState, (Entities.Dictionary.StateClassifier)result, nameof(CurrentAikiState));
		}

		/// <summary>
		/// Выполняет операции в модели и возвращает её результат - true - модель была обработана. false - отменить операцию (остаться в окне)
		/// </summary>
		public bool DoUninstall()
		{
			// Returning false without calling the controller keeps the window open.
			if (!IsValid)
			{
				return false;
			}
			// For a group, document and inventory number are cleared before the call so they are
			// not passed for several items; the fields are set directly, so no change notification
			// reaches the form.
			if (_aikiToUninstall.Length > 1)
			{
				_document = null;
				_inventoryNumber = null;
			}
			// Failure comes back as false with the messages in _errors; they are joined one per
			// line into a single error message, and false keeps the form open.
			var result = _uninstallAikiController.Uninstall(	_aikiToUninstall,
																SelectedWarehouse.Entity,
																_actionDate,
																_inventoryNumber,
																_cause,
																_document,
																_eventCode,
																_currentAikiState,
																out _errors);
			if (!result)
			{
				_uiApplicationService.ShowError(string.Join(Environment.NewLine, _errors));
			}
			return result;
		}
	}
}
