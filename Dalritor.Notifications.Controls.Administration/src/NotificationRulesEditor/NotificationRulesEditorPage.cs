/*
 * Adds a page for editing notification rules to the entity type editor. The constructor takes its
 * services by injection. GetEditorWithViewModel passes them to a new view model and view for the
 * selected entity type. Validation asks the rules service to check its rules and turns the results
 * into a save outcome. The page also fills a structure tree column with the number of rules for
 * each type. When a type is removed from the model, its rules are deleted and saved straight away.
 */
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Dependency;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Security;
using Dalritor.ExpressReport;
using Dalritor.Notifications;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.TypeEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;

namespace Dalritor.Notifications.Controls.NotificationRulesEditor
{
	/// <summary>
	/// Страница управления правилами запуска триггеров
	/// </summary>
	public class NotificationRulesEditorPage : IEntityTypeEditorPage
	{
		/// <summary>
		/// The constructor stores these services without checks. Most of them are only handed on to
		/// the view model that GetEditorWithViewModel creates.
		/// </summary>
		private readonly INotificationRulesService _notificationRulesService;
		private readonly ISysUserRepository _sysUserRepository;
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IDataStructService _dataStructService;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IReportManager _reportManager;
		private readonly IExpressionConverter _expressionConverter;
		private readonly ILongOperationExecutor _longOperationExecutor;
		private readonly IDalritorDependencyService _dalritorDependencyService;
		private readonly IConfigurationService _configurationService;
		private readonly ITriggersService _triggersService;

		/// <summary>Порядковый номер страницы редактора</summary>
		public int Order { get; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public ImageSource Image { get; set; }

		public NotificationRulesEditorPage(INotificationRulesService notificationRulesService, ISysUserRepository sysUserRepository,
			IExpressionEditorFactory expressionEditorFactory, IUIApplicationService uiApplicationService, IDataStructService dataStructService,
			IExpressionParsing expressionParsing, IReportManager reportManager, IExpressionConverter expressionConverter,
			ILongOperationExecutor longOperationExecutor, IDalritorDependencyService dalritorDependencyService,
			IConfigurationService configurationService, ITriggersService triggersService)
		{
			_notificationRulesService = notificationRulesService;
			_sysUserRepository = sysUserRepository;
			_expressionEditorFactory = expressionEditorFactory;
			_uiApplicationService = uiApplicationService;
			_dataStructService = dataStructService;
			_expressionParsing = expressionParsing;
			_reportManager = reportManager;
			_expressionConverter = expressionConverter;
			_longOperationExecutor = longOperationExecutor;
			_dalritorDependencyService = dalritorDependencyService;
			_configurationService = configurationService;
			_triggersService = triggersService;
		}

		/// <summary>
		/// Возвращает редактор для работы с типом, атрибуты, расширения свойств
		/// </summary>
		/// <param name="type">Тип, атрибуты и свойства которого будут редактироваться</param>
		public Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetEditorWithViewModel(EntityType type, EntityTypeEditorViewModel parentViewModel)
		{
			// A new view model is built on each call, and the report list is read at that moment.
			// The parentViewModel argument is not passed to it.
			var viewModel = new NotificationRulesEditorViewModel(type, _reportManager.GetReports(), _notificationRulesService, _expressionParsing, _expressionEditorFactory, _dataStructService, _uiApplicationService, _sysUserRepository, _expressionConverter, _longOperationExecutor, _dalritorDependencyService, _configurationService, _triggersService);
			// The same view model instance is both the view's DataContext and the second tuple
			// item, so the caller and the view share its state.
			return new Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel>(new NotificationRulesEditor { DataContext = viewModel }, viewModel);
		}

		public object GetSoid()
		{
			// The same security object is returned whatever entity type is being edited.
			return SecurityObject.EditFormTriggersSO;
		}

		/// <summary>
		/// Валидация модели
		/// </summary>
		/// <returns>Результаты проверки</returns>
		public IEnumerable<ValidationModelResult> Validate()
		{
			var res = new List<ValidationModelResult>();
			// The rules service validates its own set of rules, and this method adds no per-type
			// filtering. The results are copied into a new list.
			res.AddRange(_notificationRulesService.Validate());
			return res;
		}

		/// <summary>
		/// Указывает допустимо ли использовать редактор с типом типом
		/// </summary>
		public bool IsAllowedForType(EntityType type)
		{
			// The page is offered only when the helper classes the type as a business entity type.
			return DalritorEntityTypeHelper.IsBusinessEntityType(type);
		}

		/// <summary>
		/// Валидация при сохранении
		/// </summary>
		/// <returns>Проверка выполнена успешно</returns>
		public ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages)
		{
			// ToArray makes Validate run once, so the emptiness check, the level check and the
			// returned messages all use the same results.
			var validationResults = Validate().ToArray();
			if (!validationResults.Empty())
			{
				messages = validationResults;
				// Only the Error level is checked. One warning plus one error gives
				// ErrorOrWarning, while warnings alone give Information.
				return validationResults.Any(vr => vr.Level == ValidationResultLevel.Error) ? ValidationOnSaveResult.ErrorOrWarning : ValidationOnSaveResult.Information;
			}
			// With no results, messages is set to the empty array and the result is Success, so
			// the out parameter is assigned on every path.
			messages = validationResults;
			return ValidationOnSaveResult.Success;
		}

		/// <summary>
		/// Команды вкладки страницы
		/// </summary>
		public BarItem EditCommandItem { get; }

		/// <summary>
		/// Колонка дерева структуры для отображения информации типа
		/// </summary>
		public TreeListColumn ModelStructureColumn
		{
			get
			{
				// Each read of the property creates a new column. Its binding reads the
				// NotificationsCount key from AdditionalInfo, which must match the key that
				// GetModelStructureColumnInfo returns.
				return new TreeListColumn
				{
					Header = "Уведомления",
					Binding = new System.Windows.Data.Binding("AdditionalInfo[NotificationsCount]"),
					Tag = "NotificationRulesRibbonPage"
				};
			}
		}

		/// <summary>
		/// Получить информацию для колонки дерева структуры
		/// </summary>
		/// <param name="entityType">Сущность, для которой запрашивается информация</param>
		/// <returns>
		/// Item1 - Тип информации, string.Empty - если отобразить нечего
		/// Item2 - Значение информации
		/// </returns>
		public Tuple<string, object> GetModelStructureColumnInfo(EntityType entityType)
		{
			// The key is never empty, so a type with no rules shows 0. For example, three rules
			// give ("NotificationsCount", 3).
			return new Tuple<string, object>("NotificationsCount", _notificationRulesService.GetRulesForEntityType(entityType).Count());
		}

		/// <summary>
		/// Уведомление о том, что тип удален из модели
		/// </summary>
		/// <param name="currentItemEntityType">Удаляемый тип</param>
		public void RemoveEntityType(EntityType currentItemEntityType)
		{
			// Every rule the service returns for the removed type is deleted one at a time.
			foreach (var rule in _notificationRulesService.GetRulesForEntityType(currentItemEntityType))
			{
				_notificationRulesService.RemoveRule(rule);
			}
			// Changes are saved at once with the model's tags and the local current time, not when
			// the editor saves.
			_notificationRulesService.SaveChanges(_dataStructService.GetModel().Tags, DateTime.Now);
		}
	}
}
