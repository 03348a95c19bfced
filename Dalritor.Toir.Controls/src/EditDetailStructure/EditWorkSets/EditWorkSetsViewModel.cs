/*
 * Loads and edits the Nabor_rabot records tied to one Detail, shown as WorkSetViewModel rows in
 * WorkSetsSource. DoRefresh runs several entity queries: the work sets filtered by Objekt_remonta
 * and the repair process type, then the lookup lists of Kontragent organizations, non-calendar
 * counters, the latest calendar between-repair resource value and the allowed strategies. Rows are
 * only flagged Deleted until DoSave, which deletes or saves each row, drops the deleted ones and
 * reloads everything. UpdateCommands re-raises CanExecuteChanged for four commands after any
 * change that affects their availability.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.Planning.Strategy;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;

namespace Dalritor.Toir.Controls.EditDetailStructure.EditWorkSets
{
	/// <summary>
	/// Рабочий набор РООВС.
	/// </summary>
	public class EditWorkSetsViewModel : ViewModelBase
	{
		private readonly IDataStructService _dataStructService;
		private readonly IExpressionParsing _expressionParsing;

		private WorkSetViewModel _workSet;
		private bool _readonly;


		/// <summary>
		/// agregat.
		/// </summary>
		public BaseRealToirObject Detail { get; }
		public IEntityManager EntityManager { get; }
		public ObservableCollection<WorkSetViewModel> WorkSetsSource { get; } = new ObservableCollection<WorkSetViewModel>();
		public BaseOrgStructureElement[] Organizations { get; private set; }

		/// <summary>
		/// Последнее значение календарного ресурса в годах.
		/// </summary>
		public YearsDurationValue ResourceMrrYearsValue { get; private set; }
		public Schetchik[] Counters { get; private set; }
		public BazovayaStrategiyaPlanirovaniya[] Strategies { get; private set; }

		/// <summary>
		/// DoRefresh runs last because it ends in UpdateCommands, which dereferences the command
		/// properties; calling it before they are assigned would throw NullReferenceException.
		/// </summary>
		public EditWorkSetsViewModel(BaseRealToirObject detail, bool allowEdit, IDataStructService dataStructService, IEntityManager entityManager, IExpressionParsing expressionParsing)
		{
			if (detail == null)
				throw new ArgumentNullException(nameof(detail));

			Detail = detail;
			_dataStructService = dataStructService;
			_expressionParsing = expressionParsing;
			EntityManager = entityManager;
			AllowEdit = allowEdit;
			AddCommand = new RelayCommand(DoAdd, CanAdd);
			DeleteCommand = new RelayCommand(DoDelete, CanDelete);
			RefreshCommand = new RelayCommand(DoRefresh, CanRefresh);
			SaveCommand = new RelayCommand(DoSave, CanSave);
			UpdateDischargeCommand = new RelayCommand(DoUpdateDischarge, CanUpdateDischarge);
			DoRefresh();
		}

		private void DoAdd()
		{
			// The row starts with a null entity and gets this view model as its owner.
			WorkSetsSource.Add(new WorkSetViewModel(null, this));
			UpdateCommands();
		}

		private bool CanAdd() => !Readonly;

		private void DoDelete()
		{
			if (WorkSet != null)
			{
				// Only a flag is set here; the entity is deleted and the row removed later in
				// DoSave.
				WorkSet.Deleted = true;
				UpdateCommands();
			}
		}

		private bool CanDelete()
		{
			// Returns false for a row already flagged, so the same row cannot be deleted twice.
			return WorkSet != null && !WorkSet.Deleted;
		}

		private void DoRefresh()
		{
			// Рабочие наборы ремонта для объекта ремонта.
			var model = _dataStructService.GetModel();
			// The dotted path Tipovoj_nabor_rabot.Vid.Klass.Klass is resolved by the query layer
			// and compared with MagicStrings.ProcessTypeRepair, so only repair work sets are
			// loaded.
			var options = new RetrieveOptions<Nabor_rabot>(model)
			{
				Filter = Expression.And(
					Expression.Equal(
						Expression.EntityProperty(nameof(Nabor_rabot.Objekt_remonta)),
						Detail),
					Expression.Equal(Expression.EntityProperty(string.Join(".", "Tipovoj_nabor_rabot", "Vid", "Klass", "Klass")),Expression.Constant(MagicStrings.ProcessTypeRepair))),
				LoadAllChildTypes = true,
				
			};
			var workSets = EntityManager.GetEntities<Nabor_rabot>(options);

			// По ТЗ можно ремонтировать силами любого завода, значит отбираем все предприятия, которые являются авиазаводами или ремзаводами.
			var kontragentOptions = new RetrieveOptions<Kontragent>(model)
			{
				Filter = Expression.EntityProperty(nameof(Kontragent.YavletsyaAviacionnimZavodom)) |
				         Expression.EntityProperty(nameof(Kontragent.YavlyaetsyaRemontnimZavodom)),
				OrderBy = new List<OrderByProperty>
				{
					new OrderByProperty(new CombinedEntityPropertyInfo(EntityTypeHelper.GetPresentationProperty(_dataStructService.GetModel().GetEntityType(nameof(Kontragent)))), SortDirection.Asc)
				}
			};
			// Either flag is enough because the two property expressions are joined with OR, and
			// the result is sorted by the entity type's presentation property.
			Organizations = EntityManager.GetEntities<Kontragent>(kontragentOptions).Cast<BaseOrgStructureElement>().ToArray();

			// Counters are matched on the StandardToirObject of Detail, not on Detail itself.
			var options2 = new RetrieveOptions<Schetchik>(model)
			{
				Filter = Expression.Equal(
					Expression.EntityProperty(nameof(Schetchik.Tipovoj_AiKI)),
					Detail.StandardToirObject),
				LoadAllChildTypes = true,
			};

			// Исключаем календарные счетчики, сортируем по полю "порядок"
			Counters = EntityManager.GetEntities<Schetchik>(options2).Where(c => !c.CounterClass.IsCalendar).OrderBy(c => c.Spravochnik_schetchikov.Poryadok ).ToArray();

			// получаем только результат для календарных ресурсов
			var options3 = new RetrieveOptions<Resurs>(model)
			{
				Filter = Expression.Equal
				(
					Expression.EntityProperty(nameof(Resurs.Tipovoj_AiKI)),
					Detail.StandardToirObject
				)
			};
			// Only calendar resources of kind BetweenRepair count; the newest by Data_s wins, and
			// the as cast yields null when none exist or the value is not a YearsDurationValue.
			ResourceMrrYearsValue = EntityManager.GetEntities<Resurs>(options3).Where(res=>res.CounterClass.IsCalendar && res.ResourceKind == ResourceKind.BetweenRepair).OrderByDescending(res=>res.Data_s).Select(res=>res.Value).FirstOrDefault() as YearsDurationValue;



			// This unsaved entity exists only so ApplyExtendedData can see Objekt_remonta when
			// narrowing the strategy filter.
			var workSetForStrategiyaDummy = EntityManager.CreateEntity<Nabor_rabot>();
			workSetForStrategiyaDummy.Objekt_remonta = Detail;
			var dummyProperty = model.GetEntityType(nameof(Nabor_rabot)).GetProperty(Nabor_rabot.PropertyName.Bazovaya_strategiya_planirovaniya);

			// применяем фильтр и фильтр по типу процесса и типу изделия
			var strategyFilter = Expression.Empty;
			// The property metadata may carry its own filter text; when it is empty,
			// Expression.Empty is the starting point for the conditions that follow.
			var strategyFilterString = ((IObjectMetaPropertyProvider) dummyProperty).GetFilter();
			if (!string.IsNullOrEmpty(strategyFilterString))
			{
				strategyFilter = _expressionParsing.Parse(strategyFilterString);
			}

			// фильтруем только для ремонтных работ
			strategyFilter &= Expression.Equal(Expression.EntityProperty(
				string.Join(".", "Tipovoj_nabor_rabot", "Vid", "Klass", "Klass")),
				Expression.Constant(MagicStrings.ProcessTypeRepair));

			// На стратегию также нужно наложить условие Объекта ремонта
			strategyFilter =
				strategyFilter.ApplyExtendedData(workSetForStrategiyaDummy, dummyProperty.PropertyType);


			// The combined filter applies three conditions: the metadata filter, the repair
			// process type and the Objekt_remonta condition.
			Strategies = EntityManager.GetEntities<BazovayaStrategiyaPlanirovaniya>(
				new RetrieveOptions<BazovayaStrategiyaPlanirovaniya>(_dataStructService.GetModel())
				{
					Filter = strategyFilter,
					LoadAllChildTypes = true,
				}).ToArray();

			// With AllowEdit true but no matching strategies, Readonly is still true, so CanAdd
			// returns false.
			Readonly = !AllowEdit || !Strategies.Any();


			// The collection is rebuilt from fresh view models, which discards any unsaved row
			// edits.
			WorkSetsSource.Clear();
			foreach (var workSet in workSets)
			{
				WorkSetsSource.Add(new WorkSetViewModel(workSet, this));
			}
			UpdateCommands();
		}

		private bool CanRefresh() => true;

		private void DoSave()
		{
			// Deleted rows are gathered in a separate list because removing items from
			// WorkSetsSource while enumerating it would throw InvalidOperationException.
			List<WorkSetViewModel> deleted = new List<WorkSetViewModel>();
			foreach (var workSet in WorkSetsSource)
			{
				if (workSet.Deleted)
				{
					workSet.DeleteEntity();
					deleted.Add(workSet);
				}
				else
				{
					workSet.Save();
				}
			}
			foreach (var workSet in deleted)
			{
				WorkSetsSource.Remove(workSet);
			}

			// Reloading afterwards makes the rows and lookup lists match the stored data.
			DoRefresh();
		}

		/// <summary>
		/// HasChanges is computed on each call, so the Save button refreshes only when
		/// UpdateCommands raises CanExecuteChanged.
		/// </summary>
		private bool CanSave() => this.HasChanges;

		private void DoUpdateDischarge()
		{
			// Merges historical and manual readings for Detail and the selected counter, keeps
			// those dated on or before FinishDate and takes TotalSne of the newest. Readings on
			// days 10, 20 and 30 with totals 100, 150 and 180 and a FinishDate on day 25 give 150.
			if (WorkSet?.CounterClass != null)
			{
				const string wt1 = nameof(DannieIstoricheskie.Realjnij_AiKI);
				const string wt2 = nameof(DannieRuchnie.Realjnij_AiKI);
				const string wt3 = nameof(DannieIstoricheskie.Schetchik);
				const string wt4 = nameof(DannieRuchnie.Schetchik);
				var options1 = new RetrieveOptions<DannieIstoricheskie>(_dataStructService.GetModel())
				{
					Filter = Expression.And(
						Expression.Equal(Expression.EntityProperty(wt1), Detail),
						Expression.Equal(Expression.EntityProperty(wt3), WorkSet.CounterClass.Counter)),
				};
				var worktimes1 = EntityManager.GetEntities<DannieIstoricheskie>(options1).Cast<ICounterTotalValue>();
				var options2 = new RetrieveOptions<DannieRuchnie>(_dataStructService.GetModel())
				{
					Filter = Expression.And(
						Expression.Equal(Expression.EntityProperty(wt2), Detail),
						Expression.Equal(Expression.EntityProperty(wt4), WorkSet.CounterClass.Counter)),
				};
				var worktimes2 = EntityManager.GetEntities<DannieRuchnie>(options2).Cast<ICounterTotalValue>();
				// Besides the query filter, this also requires the reading's Counter to be the
				// same instance as the selected counter.
				var worktimes = worktimes1.Concat(worktimes2).ToArray()
					.Where(wt => ReferenceEquals(wt.Counter, WorkSet.CounterClass.Counter)
				             && wt.DateTime <= WorkSet.FinishDate).ToArray();
				WorkSet.WorkTime = worktimes.OrderByDescending(wt => wt.DateTime).Select(wt => wt.TotalSne).FirstOrDefault();
			}
			// The event is raised even when no counter is selected and WorkTime stays unchanged.
			OnUpdateDischargeCommandExecuted(new EventArgs());
		}

		private bool CanUpdateDischarge() => this.WorkSet != null;

		public WorkSetViewModel WorkSet
		{
			get => _workSet;
			set
			{
				// Commands are refreshed only when SetPropertyValue reports a change.
				if (SetPropertyValue(ref _workSet, value))
				{
					UpdateCommands();
				}
			}
		}

		public void UpdateCommands()
		{
			DeleteCommand.OnCanExecuteChanged();
			SaveCommand.OnCanExecuteChanged();
			AddCommand.OnCanExecuteChanged();
			UpdateDischargeCommand.OnCanExecuteChanged();
		}

		public bool AllowEdit { get; }
		public RelayCommand AddCommand { get; }
		public RelayCommand DeleteCommand { get; }
		public RelayCommand RefreshCommand { get; }
		public RelayCommand SaveCommand { get; }
		public RelayCommand UpdateDischargeCommand { get; }
		public event EventHandler UpdateDischargeCommandExecuted;
		protected virtual void OnUpdateDischargeCommandExecuted(EventArgs e) => UpdateDischargeCommandExecuted?.Invoke(this, e);
		public bool HasChanges => WorkSetsSource.Any(ws => ws.HasChanges);

		public bool Readonly
		{
			get => _readonly;
			// Only DoRefresh sets this value, from AllowEdit and the loaded strategies.
			private set => SetPropertyValue(ref _readonly, value);
		}
	}
}
