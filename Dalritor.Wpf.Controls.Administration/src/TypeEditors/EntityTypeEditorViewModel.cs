/*
 * View model for editing one entity type. It gathers the editor pages the current user may edit,
 * combines the pages' save validation, collects dependency text from the dependency providers, and
 * rebuilds the structure model. The title follows the type's Changed event and the HasChanges
 * delegate, which a caller must assign for the asterisk to appear.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using System.Linq;
using Dalritor.Core.Security;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Events;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.Dependency;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Services;
using System;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.StatusBar;

namespace Dalritor.Wpf.Controls.TypeEditors
{
	public class EntityTypeEditorViewModel : ViewModelBase
	{
		private readonly ISecurityService _securityService;
		private readonly IEntityTypeEditorService _entityTypeEditorService;
		private readonly EntityType _entityType;
		private readonly IEntityManager _entityManager;
		private readonly ITimerEventService _timerEventService;
		private readonly ISqlAdapter _sqlAdapter;
		private readonly IStructureProvider _baseStructureProvider;
		private readonly IDalritorDependencyService _dalritorDependencyService;
		private readonly ISystemSettings _systemSettings;
		public ILongOperationExecutor LongOperationExecutor { get; }
		public IUIApplicationService UiApplicationService { get; set; }
		public IDataStructService StructService { get; }

		public EntityTypeEditorViewModel(ISecurityService securityService,
			IEntityTypeEditorService entityTypeEditorService, EntityType entityType,
			IEntityManager entityManager, IDataStructService dataStructService,
			ILongOperationExecutor longOperationExecutor,
			IUIApplicationService uiApplicationService,
			ITimerEventService timerEventService,
			ISqlAdapter sqlAdapter,
			IStructureProvider baseStructureProvider,
			IStatusBarFactory statusBarFactory,
			IDalritorDependencyService dalritorDependencyService,
			ISystemSettings systemSettings)
		{
			LongOperationExecutor = longOperationExecutor;
			UiApplicationService = uiApplicationService;
			_securityService = securityService;
			_entityTypeEditorService = entityTypeEditorService;
			_entityType = entityType;
			_entityManager = entityManager;
			StructService = dataStructService;
			_timerEventService = timerEventService;
			_sqlAdapter = sqlAdapter;
			_baseStructureProvider = baseStructureProvider;
			_dalritorDependencyService = dalritorDependencyService;
			_systemSettings = systemSettings;

			DalritorStatusBarViewModel = statusBarFactory.GetDalritorStatusBarViewModel();

			// Any change to the entity type raises PropertyChanged for Title, so bound views
			// re-read the caption and change marker.
			_entityType.Changed += (sender, args) => UpdateTitle();
		}

		/// <summary>
		/// Выполняет перестройку структуры и обработку при ее появлении
		/// </summary>
		public void ProvideStructure(ILongOperationStatusUpdate status)
		{
			// The timer job is stopped before the model is rebuilt and restarted afterwards, with
			// a callback that does nothing, every five minutes.
			_timerEventService.StopWork("checkInternalEmails");
			_baseStructureProvider.ProvideModel(StructService.GetModel(), status, true, true);
			// The entity manager and SQL adapter are refreshed only after ProvideModel, so they
			// read the newly provided model.
			_entityManager.Refresh();
			_sqlAdapter.Refresh();
			_timerEventService.StartWork("checkInternalEmails", (obj) => { }, TimeSpan.FromMinutes(5));
		}

		public string Title
		{
			get
			{
				var result = "Редактирование типа " + _entityType.GetCaption();
				// A null delegate counts as no changes. For a caption "Client" with changes, the
				// result is "*Редактирование типа Client".
				if (HasChanges != null && HasChanges())
				{
					result = "*" + result;
				}
				return result;
			}
		}

		public void UpdateTitle()
		{
			OnPropertyChanged("Title");
		}

		/// <summary>
		/// Assigned from outside; Title calls it on every read.
		/// </summary>
		public Func<bool> HasChanges { get; set; }

		public Dictionary<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetPages()
		{
			// A page description is kept only if the user has the editing right on its security id
			// and it accepts this entity type. Descriptions that return null from
			// GetEditorWithViewModel are dropped. ToDictionary throws ArgumentException if two
			// descriptions return the same page control.
			return
				_entityTypeEditorService.GetEntityTypeEditorPages().
					Where(
						pageDescription =>
							_securityService.IsSecurityAllowed(pageDescription.GetSoid(), SecurityRightTypes.Editing) && pageDescription.IsAllowedForType(_entityType))
					.Select(pageDescription => pageDescription.GetEditorWithViewModel(_entityType, this))
					.Where(pageDescription => pageDescription != null)
					.ToDictionary(pageDescription => pageDescription.Item1, pageDescription => pageDescription.Item2);
		}

		/// <summary>
		/// Concatenates every provider's results with no separator and appends a newline after each
		/// provider's group. For provider A returning ["x","y"] and provider B returning nothing,
		/// the result is "xy" plus one Environment.NewLine. With no results at all, it returns an
		/// empty string.
		/// </summary>
		public string GetDependeciesForEntityType()
		{
			var results = new List<string>();
			var providers = _dalritorDependencyService.GetDependencyProviders().ToList();
			foreach (var provider in providers)
			{
				var dependentEntities = provider.SearchDependencies(_entityType);
				// Materialises the results once so that Any and AddRange do not enumerate the
				// provider's sequence twice.
				var enumerable = dependentEntities as string[] ?? dependentEntities.ToArray();
				if (enumerable.Any())
				{
					results.AddRange(enumerable);
					results.Add(Environment.NewLine);
				}
			}
			return string.Join("", results);
		}

		/// <summary>
		/// Same aggregation as GetDependeciesForEntityType, asking each provider about a single
		/// property instead of the whole type.
		/// </summary>
		public string GetDependeciesForEntityPropertyInfo(IRuntimePropertyInfo property)
		{
			var results = new List<string>();
			var providers = _dalritorDependencyService.GetDependencyProviders().ToList();
			foreach (var provider in providers)
			{
				var dependentEntities = provider.SearchDependencies(property);
				var enumerable = dependentEntities as string[] ?? dependentEntities.ToArray();
				if (enumerable.Any())
				{
					results.AddRange(enumerable);
					results.Add(Environment.NewLine);
				}
			}
			return string.Join("", results);
		}

		public DalritorStatusBarViewModel DalritorStatusBarViewModel { get; }

		/// <summary>
		/// Validates every registered page, without the security or type filter used by GetPages.
		/// Each page's ValidateOnSave runs once when the results are sorted. Results are ordered by
		/// descending enum value, so messages from pages with the highest result come first.
		/// </summary>
		public ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages)
		{
			var errors = new List<ValidationModelResult>();
			var result = ValidationOnSaveResult.OK;
			foreach (var tuple in
				_entityTypeEditorService.GetEntityTypeEditorPages().Select(page =>
					{
						IEnumerable<ValidationModelResult> pageMessages;
						return new { ValidationResult = page.ValidateOnSave(out pageMessages), Messages = pageMessages };

					}).OrderByDescending(item => item.ValidationResult))
			{
				// OK pages add neither flags nor messages. Any other results are OR-ed into the
				// starting OK value, so the return value is OK only if every page returned OK.
				if (tuple.ValidationResult != ValidationOnSaveResult.OK)
				{
					result |= tuple.ValidationResult;
					errors.AddRange(tuple.Messages);
				}
			}

			messages = errors;
			return result;
		}

		/// <summary>
		/// Признак успешного сохранения изменений в EntityType
		/// </summary>
		public bool IsSaved { get; set; }

		public bool AllowErrorModelSaving
		{
			get
			{
				// A missing setting gives null and so false. Only "1" or "true" after trimming
				// count, compared case-sensitively, so " true " gives true but "True" gives false.
				var value = _systemSettings.GetValue("AllowErrorModelSaving")?.Trim();
				return (value == "1" || value == "true");
			}
		}
	}
}
