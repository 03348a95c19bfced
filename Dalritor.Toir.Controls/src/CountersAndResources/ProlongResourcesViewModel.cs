namespace Dalritor.Toir.Controls.CountersAndResources
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.Windows.Input;
	using Dalritor.Common.Resource;
	using Dalritor.Core.Common.Collections;
	using Dalritor.Core.Components;
	using Dalritor.Core.DataStruct;
	using Dalritor.Core.DataStruct.Activities.Validation;
	using Dalritor.Core.DataStruct.EntityCollections;
	using Dalritor.Core.DataStruct.EntityFilter;
	using Dalritor.Core.DataStruct.Helpers;
	using Dalritor.Core.DataStruct.Services;
	using Dalritor.Core.Extensions;
	using Dalritor.Core.Helpers;
	using Dalritor.Toir.Controls.Properties;
	using Dalritor.Toir.Entities.Controllers.EditDetailStructure;
	using Dalritor.Toir.Entities.Dictionary;
	using Dalritor.Toir.Entities.Documents;
	using Dalritor.Toir.Entities.FlexibleResource;
	using Dalritor.Toir.Entities.Models.EditDetailStructure;
	using Dalritor.Toir.Entities.ToirObjectStructure;
	using Dalritor.Wpf.Controls.Controls;
	using Dalritor.Wpf.Controls.Core;
	using Dalritor.Wpf.Controls.DataStruct.Commands;
	using Dalritor.Wpf.Controls.Data;
	using Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm;

	/// <summary>
	/// Основная (корневая) модель представления для компонента <see cref="ProlongResourcesView"/>.
	/// </summary>
	internal class ProlongResourcesViewModel : ViewModelBase
	{

		/// <summary>
		/// Текущая ВП. Именно для неё происходит пролонгация ресурса.
		/// </summary>
		private readonly BaseRealToirObject _rootObject;

		/// <summary>
		/// Команда "Обновить". Она загружает данные для всех элементов, удовлетворяющих фильтру.
		/// </summary>
		private readonly RelayCommand _refreshCommand;

		/// <summary>
		/// Команда "Переключить отметки конвертации" (переключить признак "Пролончировать всё").
		/// </summary>
		private readonly RelayCommand _setAllMarksCommand;

		/// <summary>
		/// Команда уставноки <see cref="BaseDocument"/>.
		/// </summary>
		private readonly RelayCommand _setDefaultBaseDocumentCommand;

		/// <summary>
		/// Сервис UI приложения.
		/// </summary>
		private readonly IUIApplicationService _uiApplicationService;

		/// <summary>
		/// Сервис работы с DSM.
		/// </summary>
		private readonly IDataStructService _dataStructService;

		/// <summary>
		/// Менеджер работы с сущностями.
		/// </summary>
		private readonly IEntityManager _entityManager;

		/// <summary>
		/// Вычислитель выражений.
		/// </summary>
		private readonly IExpressionEvaluator _expressionEvaluator;

		/// <summary>
		/// Контроллер работы с моделью структуры детали.
		/// </summary>
		private readonly IEditDetailStructureController _editDetailStructureController;

		/// <summary>
		/// Парсинг выражений.
		/// </summary>
		private readonly IExpressionParsing _expressionParsing;

		/// <summary>
		/// Фабрика комманд работы с сущностями.
		/// </summary>
		private readonly IEntityCommandFactory _entityCommandFactory;

		/// <summary>
		/// Фабрика репозиториев для коллекций сущностей.
		/// </summary>
		private readonly IEntityRepositoryFactory _entityRepositoryFactory;

		/// <summary>
		/// Менеджер работы с сущностями (без учета Dsm).
		/// </summary>
		private readonly IUIEntityManager _uiEntityManager;

		/// <summary>
		/// Конвертер выражений.
		/// </summary>
		private readonly IExpressionConverter _expressionConverter;

		/// <summary>
		/// Валидатор выражений.
		/// </summary>
		private readonly IExpressionValidator _expressionValidator;

		/// <summary>
		/// Отображаемые детали.
		/// </summary>
		private List<BaseElementOfRealToirObjectStructure> _details;

		/// <summary>
		/// Список признаков паспорта для идентификации детей (по составу).
		/// </summary>
		private KlassifikatorPriznakovPasporta[] _passportCharacteristics;

		/// <summary>
		/// Создает экземпляр класса <see cref="ProlongResourcesViewModel"/>.
		/// </summary>
		/// <param name="rootObject"> Текущая ВП. Именно для неё происходит пролонгация ресурса. </param>
		/// <param name="uiEntityManager"> Менеджер работы с сущностями (без учета Dsm). </param>
		/// <param name="uiApplicationService"> Сервис представления приложения. </param>
		/// <param name="dataStructService"> Менеджер работы с моделью. </param>
		/// <param name="entityManager"> Сервис работы с сущностями. </param>
		/// <param name="expressionEvaluator"> Вычислитель выражений. </param>
		/// <param name="editDetailStructureController"> Контроллер работы с моделью структуры детали. </param>
		/// <param name="expressionParsing"> Парсинг выражений. </param>
		/// <param name="entityCommandFactory"> Фабрика комманд работы с сущностями. </param>
		/// <param name="entityRepositoryFactory"> Фабрика репозиториев для коллекций сущностей. </param>
		/// <param name="expressionConverter"> Конвертер выражений. </param>
		/// <param name="expressionValidator"> Валидатор выражений.</param>
		/// <exception cref="ArgumentNullException"> Выдается, если параметр rootObject имеет значение null. </exception>
		public ProlongResourcesViewModel(
			BaseRealToirObject rootObject,
			IUIApplicationService uiApplicationService,
			IDataStructService dataStructService,
			IEntityManager entityManager,
			IExpressionEvaluator expressionEvaluator,
			IEditDetailStructureController editDetailStructureController,
			IExpressionParsing expressionParsing,
			IEntityCommandFactory entityCommandFactory,
			IEntityRepositoryFactory entityRepositoryFactory,
			IUIEntityManager uiEntityManager,
			IExpressionConverter expressionConverter,
			IExpressionValidator expressionValidator)
		{
			if (rootObject == null)
			{
				throw new ArgumentNullException(nameof(rootObject));
			}

			// инкапсуляция
			_rootObject = rootObject;
			_uiApplicationService = uiApplicationService;
			_dataStructService = dataStructService;
			_entityManager = entityManager;
			_expressionEvaluator = expressionEvaluator;
			_editDetailStructureController = editDetailStructureController;
			_expressionParsing = expressionParsing;
			_entityCommandFactory = entityCommandFactory;
			_entityRepositoryFactory = entityRepositoryFactory;
			_uiEntityManager = uiEntityManager;
			_expressionConverter = expressionConverter;
			_expressionValidator = expressionValidator;

			// конструкция
			DetailViewModels = new ObservableList<ProlongResourceViewModel>();
			SelectedItems = new ObservableList<ProlongResourceViewModel>();
			_details = new List<BaseElementOfRealToirObjectStructure>();
			_setAllMarksCommand = new RelayCommand(DoSetAllMarks, CanSetAllMarks);
			_refreshCommand = new RelayCommand(DoRefresh);
			_setDefaultBaseDocumentCommand = new RelayCommand(DoSetBaseDocumentDefaultCommand);

			// инициализация
			Title = string.Format(Resources.ProlongResources_Title, rootObject);
			// The tree is built here so the dialog opens populated; UpdateDetails is not called,
			// so the passport characteristics stay unloaded until the first refresh.
			Refresh();
		}

		#region Команда "Выбрать Документы-основания"
		/// <summary>
		/// Выполняет <see cref="SetDefaultBaseDocumentCommand"/>.
		/// </summary>
		private void DoSetBaseDocumentDefaultCommand()
		{
			// Получить список документов основания
			var list = _entityManager
				.GetEntities<BaseResourceChangingDocument>()
				.OrderBy(d => d.Name);

			// Окно выбора модели
			var gsvm = new GenericSelectorViewModel<BaseResourceChangingDocument>(list.Prepend((BaseResourceChangingDocument)null));

			// Задать текущий документ основания
			gsvm.SelectedItemViewModel = gsvm.ItemViewModels.FirstOrDefault(vm => Equals(vm.Item, DefaultBaseDocument));

			gsvm.Title = "Выберите документ-основание";

			var view = new GenericSelectorForm { DataContext = gsvm };

			bool? dialogResult = _uiApplicationService.ShowWpfDialog(view);
			// A cancelled dialog or one without a result leaves the current document as it was.
			if (dialogResult != true || !gsvm.HasResult)
			{
				return;
			}

			DefaultBaseDocument = gsvm.SelectedItemViewModel.Item;
		}
		#endregion

		#region Команда "Установить всем документы-основания"
		/// <summary>
		/// Выполняет <see cref="_setAllMarksCommand"/>.
		/// </summary>
		private void DoSetAllMarks()
		{
			// The first entry is the tree root; with no root there is nothing to tick.
			var rootDetailVm = DetailViewModels.FirstOrDefault();
			if (rootDetailVm == null)
			{
				return;
			}

			// Ticks follow the current flag value, so a binding must flip
			// AreAllDetailsMarkedForConvertion before this command runs; the method itself does
			// not toggle it.
			bool areChecked = AreAllDetailsMarkedForConvertion;
			var allDescendants = rootDetailVm
				.FlattenTree(n => n.VisibleChildren);

			// Не трогаем корневую 
			allDescendants.Remove(rootDetailVm);

			allDescendants.ForEach(n => n.IsChecked = areChecked);
		}

		/// <summary>
		/// См. <see cref="_setAllMarksCommand"/>.
		/// </summary>
		private bool CanSetAllMarks()
		{
			// Marks can be set only once a basis document exists, because every copied resource
			// receives that document.
			return this.IsBaseDocumentSelected;
		}
		#endregion

		/// <summary>
		/// Принадлежит свойству <see cref="DefaultBaseDocument"/>.
		/// </summary>
		private BaseDocument _defaultBaseDocument;

		#region Общие свойства
		/// <summary>
		/// Признак того, что документ-основание выбран.
		/// </summary>
		public bool IsBaseDocumentSelected => this.DefaultBaseDocument != null;

		/// <summary>
		/// Модели представления строк, которые содержат и показывают информацию по объектам.
		/// </summary>
		public ObservableList<ProlongResourceViewModel> DetailViewModels { get; }

		/// <summary>
		/// Заголовок.
		/// </summary>
		public string Title { get; }

		/// <summary>
		/// Строковое представление <see cref="DefaultBaseDocument"/>.
		/// </summary>
		public string DefaultBaseDocumentString
		{
			get
			{
				return DefaultBaseDocument?.ToString() ?? "Значение для 'Документ-Основание' не задано";
			}
		}

		/// <summary>
		/// Элементы структуры, выбранные в данный момент в таблице.
		/// </summary>
		public ObservableList<ProlongResourceViewModel> SelectedItems { get; }

		/// <summary>
		/// Текущая ВП, для которой происходит пролонгация ресурса.
		/// </summary>
		public BaseRealToirObject RootObject
		{
			get
			{
				return _rootObject;
			}
		}
		#endregion

		#region Команда "Обновить"
		/// <summary>
		/// Команда "Обновить". Она загружает данные для всех элементов, удовлетворяющих фильтру.
		/// </summary>
		public ICommand RefreshCommand
		{
			get
			{
				return _refreshCommand;
			}
		}
		#endregion

		#region Команда "Выбрать Документы-основания"
		/// <summary>
		/// Команда "Выбрать документы-основания". 
		/// </summary>
		public ICommand SetDefaultBaseDocumentCommand
		{
			get
			{
				return _setDefaultBaseDocumentCommand;
			}
		}
		#endregion

		/// <summary>
		/// Обновляет состояние модели представления.
		/// </summary>
		private void Refresh()
		{
			// The model is rebuilt from the controller each time, so any resources added in the
			// old row view models are lost on refresh.
			_detailModel = _editDetailStructureController.GetProlongResourcesModel(RootObject);
			UpdateDetailViewModels();
		}

		/// <summary>
		/// Обновляет альтернативные коллекции деталей.
		/// </summary>
		private void UpdateDetails()
		{
			if (_rootObject != null)
			{
				var details = _rootObject.GetDescendants();
				_details = details.ToList();

				// Описание признаков заполнения паспорта - это тяжелая операция. Ради для постоянной работы
				// постоянного кеширования мы предзагружаем только одни раз и коллекция объектов эта с того времени
				// не будет меняться (по идее так лучше, но если изменится, то можно цеплять статье на изменения из DSM-а)
				if (_passportCharacteristics == null)
				{
					// Passport characteristics are loaded once and reused on later refreshes.
					_passportCharacteristics = KlassifikatorPriznakovPasporta.GetAll(_entityManager, _dataStructService.GetModel()).ToArray();
				}
			}
			else
			{
				// Unreachable while the constructor rejects a null rootObject, since the field is
				// readonly.
				_details.Clear();
			}
		}

		/// <summary>
		/// Обновляет модели представления объектов.
		/// </summary>
		private void UpdateDetailViewModels()
		{
			// Selection is captured before the tree is replaced, because the new row view models
			// are different instances and cannot be matched by reference.
			var previouslySelectedItems = this.SelectedItems.ToArray();
			var previouslySelectedDetail = this.CurrentItem;

			var newRoot = new ProlongResourceViewModel(
				this,
				_detailModel.RootDetailModel,
				_uiApplicationService,
				_dataStructService,
				_entityManager,
				_entityCommandFactory,
				_entityRepositoryFactory,
				_uiEntityManager);

			this.DetailViewModels.ReplaceContents(newRoot);

			var visibleItemVms = newRoot.FlattenTree(n => n.VisibleChildren);

			// Old and new rows are matched by their ToirObject, so a selected part that is no
			// longer visible drops out of the selection.
			this.SelectedItems.ReplaceContents(visibleItemVms.Where(
				vi => previouslySelectedItems.Any(pi => Equals(pi.ToirObject, vi.ToirObject))));

			// The previous current item is a row from the old tree, so it is normally not in the
			// new selection and the last matched row becomes current instead, or null if none
			// matched.
			this.CurrentItem = this.SelectedItems.Contains(previouslySelectedDetail)
				? previouslySelectedDetail
				: this.SelectedItems.LastOrDefault();
		}
		
		/// <summary>
		/// Сохраняет изменения.
		/// </summary>
		public bool SaveChanges()
		{
			var root = this.DetailViewModels.FirstOrDefault();
			if (root == null)
			{
				return false;
			}

			// В этот список собираем ресурсы в модели, которые нужно сохранить.
			var addedResources = root.GetAddedResources();
			var checkedDetailViewModels = root
				.FlattenTree(n => n.VisibleChildren)
				.Where(n => n.IsChecked)
				.ToArray();

			// Список ресурсов, которые надо создать
			var resourcesToEmist = new List<Resurs>();

			// Each added resource is copied onto every ticked row, so three resources and four
			// ticked parts give twelve new entities.
			foreach (var addedResource in addedResources)
			{
				foreach (var detailViewModel in checkedDetailViewModels)
				{
					var resourceToCreate = _entityManager.CreateEntity<Resurs>();
					// If an added resource is not a Resurs, the cast yields null and what CopyFrom
					// does with it decides the outcome.
					resourceToCreate.CopyFrom(addedResource as Resurs);
					resourceToCreate.Detail = detailViewModel.ToirObject;
					// Every copy gets the dialog's single basis document, whatever the source
					// resource carried.
					resourceToCreate.Dokument_Osnovanie = this.DefaultBaseDocument;
					resourcesToEmist.Add(resourceToCreate);
				}
			}

			// Соответственно, список ошибок и предупреждений классифицировали по коллекциям.
			var errorList = new List<string>();
			var warningList = new List<string>();

			// StringBuilder для формирования окна.
			var messageBuilder = new StringBuilder();

			foreach (Resurs resource in resourcesToEmist)
			{
				BrokenRuleArgs validationResult;

				// The BrokenRuleArgs is created inside the argument list so that validationResult
				// is assigned before Validate runs and can be read afterwards.
				EntityHelper.Validate(
					resource,
					_expressionEvaluator,
					_expressionParsing,
					_expressionConverter,
					_expressionValidator,
					validationResult = new BrokenRuleArgs(),
					null);

				// Заполняем List
				if (validationResult.IsError)
				{
					errorList.Add($"{resource}: {validationResult.Description}");
				}
				else if (validationResult.IsWarning)
				{
					warningList.Add($"{resource}: {validationResult.Description}");
				}
			}

			// Если список ошибок непустой, то окно ошибки. Остальное - не проверяем.
			if (errorList.Any())
			{
				foreach (string sourceError in errorList)
				{
					messageBuilder.AppendLine(sourceError);
				}

				_uiApplicationService.ShowMessage(messageBuilder.ToString(), "Ошибка при сохранении");

				return false;
			}

			// Дальнейшая обработка происходит, только если список ошибок пуст.
			if (warningList.Any())
			{
				foreach (string sourceWarning in warningList)
				{
					messageBuilder.AppendLine(sourceWarning);
				}

				// The question is added after the warnings so it ends up on the last line of the
				// text.
				messageBuilder.AppendLine("Продолжить сохранение?");

				// Anything but Ok, including closing the box, cancels the whole save and leaves
				// nothing written.
				if (_uiApplicationService.ShowMessageDialog(messageBuilder.ToString(), "Продолжить сохранение?",
											  ButtonsType.OkCancel) != DalritorDialogResult.Ok) return false; // Если OK, идем дальше.
			}

			try
			{
				// Entities are saved only after validation and confirmation; with no ticked parts
				// or no added resources the list is empty and the method still returns true.
				resourcesToEmist.Save(this._entityManager);
			}
			catch (Exception ex)
			{
				// Only the exception message is shown; the caller sees false just as for a
				// validation failure.
				_uiApplicationService.ShowMessage(ex.Message, "Ошибка. Во время сохранения возникло исключение.");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Обработчик <see cref="RefreshCommand"/>. 
		/// </summary>
		private void DoRefresh()
		{
			UpdateDetails();
			Refresh();
		}

		#region Команда "Переключить отметки конвертации"
		/// <summary>
		/// Команда "Переключить отметки конвертации" (переключить признак "Пролончировать всё").
		/// </summary>
		public ICommand SetAllMarksCommand => _setAllMarksCommand;

		/// <summary>
		/// Принадлежит свойству <see cref="AreAllDetailsMarkedForConvertion"/>.
		/// </summary>
		private bool _areAllDetailsMarkedForConvertion;

		/// <summary>
		/// Определяет надо ли обрабатывать все детали - одну или только выбранную.
		/// </summary>
		public bool AreAllDetailsMarkedForConvertion
		{
			get
			{
				return this._areAllDetailsMarkedForConvertion;
			}

			set
			{
				this.SetPropertyValue(
					ref _areAllDetailsMarkedForConvertion,
					value,
					nameof(this.AreAllDetailsMarkedForConvertion),
					nameof(this.SetAllMarksButtonContent));
			}
		}

		/// <summary>
		/// Текст для кнопки <see cref="SetAllMarksCommand"/>.
		/// </summary>
		public string SetAllMarksButtonContent
		{
			get
			{
				if (!AreAllDetailsMarkedForConvertion)
				{
					return Resources.ProlongResourcesViewModel_SetAllMarks;
				}

				return Resources.ProlongResourcesViewModel_RemoveAllMarks;
			}
		}
		#endregion

		/// <summary>
		/// Принадлежит свойству <see cref="CurrentItem"/>.
		/// </summary>
		private ProlongResourceViewModel _currentItem;

		/// <summary>
		/// Текущий объект дерева.
		/// </summary>
		public ProlongResourceViewModel CurrentItem
		{
			get
			{
				return _currentItem;
			}

			set
			{
				this.SetPropertyValue(ref _currentItem, value, nameof(this.CurrentItem));
			}
		}

		/// <summary>
		/// Модель структуры детали.
		/// </summary>
		private EditDetailStructureModel _detailModel;

		/// <summary>
		/// Документ основание. По умолчанию устанавливается для всех ВП.
		/// </summary>
		public BaseDocument DefaultBaseDocument
		{
			get
			{
				return this._defaultBaseDocument;
			}

			set
			{
				// Nothing below runs when the value is unchanged.
				if (!this.SetPropertyValue(
					ref _defaultBaseDocument,
					value,
					nameof(this.IsBaseDocumentSelected),
					nameof(this.DefaultBaseDocumentString)))
				{
					return;
				}

				// Надо обнвоить команды, так как от этого значения зависят их состояния.
				this._setAllMarksCommand.OnCanExecuteChanged(null);

				// При сбросе документа сбрасываем состояние отметок.
				if (value != null) return;

				// The flag is cleared first, because DoSetAllMarks applies the flag's value and
				// here must untick every row.
				this.AreAllDetailsMarkedForConvertion = false;
				this.DoSetAllMarks();
			}
		}
	}
}
