/*
 * Abstract base for planning-strategy entities. Each property reads and writes the entity indexer,
 * keyed by a static IModelPropertyInfo. Subclasses supply the rule order, the next planned process
 * and process matching. CreateProcess turns a planned discharge into a saved Nabor_rabot, then
 * saves one DanniePlan per counter in the DischargeInfo, then copies five kinds of standard
 * requirements from Tipovoj_nabor_rabot onto the new process. The execution place comes from
 * GetProcessExecutionPlace, and ModifyDischarge lets a planned process add SNE discharge to a
 * matching non-calendar counter.
 */
using System;
using System.Collections.Generic;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using NLog;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Interfaces.Planning;
using System.Diagnostics;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Helpers;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Toir.Entities.Planning.Strategy
{
    /// <summary>
    /// Базовая стратегия планирования
    /// </summary>
    public abstract class BazovayaStrategiyaPlanirovaniya : BaseEntity, IPlanningStrategy
	{
		/// <summary>
		/// Entity type name for this model. PraviloDlyaRazovojRaboti declares its own Type, which
		/// hides this one, so the two class-qualified constants resolve to different strings.
		/// </summary>
		public const string Type = "Bazovaya_strategiya_planirovaniya";

		#region PropertyID: 01d9c7c6-b1e4-4b4c-bb79-2c0d6b2c2178

		/// <summary>
		/// Типовые изделия
		/// </summary>
		public static IModelPropertyInfo Tipovie_izdeliyaPropertyInfo { get; internal set; }

		/// <summary>
		/// Has no setter, so callers work with the array object that the indexer returns and cannot
		/// replace it.
		/// </summary>
		public IArrayType<BaseStandardToirObject> Tipovie_izdeliya
		{
			// The cast throws InvalidCastException if the stored value is of another type; a null
			// stored value comes back as null.
			get { return (IArrayType<BaseStandardToirObject>)this[Tipovie_izdeliyaPropertyInfo]; }
		}
		#endregion PropertyID

		#region PropertyID: 0a5df3d4-2634-40e6-80dd-a55234e67cfe

		/// <summary>
		/// Типовой набор работ
		/// </summary>
		public static IModelPropertyInfo Tipovoj_nabor_rabotPropertyInfo { get; internal set; }

		/// <summary>
		/// The typed view behind StandardProcess, and the key that CreateProcess uses to find every
		/// standard requirement it copies.
		/// </summary>
		public Tipovoj_nabor_rabot Tipovoj_nabor_rabot
		{
			get { return (Tipovoj_nabor_rabot)this[Tipovoj_nabor_rabotPropertyInfo]; }
			set { this[Tipovoj_nabor_rabotPropertyInfo] = value; }
		}
		#endregion PropertyID

		#region PropertyID: 0cfc3049-bb52-4086-a41f-b3a73d101fc4

		/// <summary>
		/// Изделия назначения
		/// </summary>
		public static IModelPropertyInfo IzdeliyaPropertyInfo { get; internal set; }

		public IArrayType<BaseRealToirObject> Izdeliya
		{
			get { return (IArrayType<BaseRealToirObject>)this[IzdeliyaPropertyInfo]; }
		}
		#endregion PropertyID

		/// <summary>
		/// The base strategy reports RulePriorityAndCompatibility.None; subclasses override this to
		/// declare a priority.
		/// </summary>
		public virtual RulePriorityAndCompatibility Prioritet
		{
            get
            {
                return RulePriorityAndCompatibility.None;
            }
		}

		#region PropertyID: b38443fc-f1bf-44cf-85dc-681f35646a27

		/// <summary>
		/// Изделия (страх)
		/// </summary>
		public static IModelPropertyInfo grid_IzdeliyaPropertyInfo { get; internal set; }

		public string grid_Izdeliya
		{
			get { return (string)this[grid_IzdeliyaPropertyInfo]; }
			set { this[grid_IzdeliyaPropertyInfo] = value; }
		}
		#endregion PropertyID

		#region PropertyID: ba1dd630-e6da-4878-9def-157ed2ecbcfd

		/// <summary>
		/// Типовые изделия (страх)
		/// </summary>
		public static IModelPropertyInfo grid_Tipovie_izdeliyaPropertyInfo { get; internal set; }

		public string grid_Tipovie_izdeliya
		{
			get { return (string)this[grid_Tipovie_izdeliyaPropertyInfo]; }
			set { this[grid_Tipovie_izdeliyaPropertyInfo] = value; }
		}
		#endregion PropertyID

		#region PropertyID: bd3637bd-40ff-42e3-9106-97f9691f72e6

		/// <summary>
		/// Допуск
		/// </summary>
		public static IModelPropertyInfo DopuskPropertyInfo { get; internal set; }

		/// <summary>
		/// Nullable, so an unset tolerance reads as null rather than zero.
		/// </summary>
		public decimal? Dopusk
		{
			get { return (decimal?)this[DopuskPropertyInfo]; }
			set { this[DopuskPropertyInfo] = value; }
		}
		#endregion PropertyID

		#region PropertyID: d8ffa95e-30b8-4e22-844f-617c1d380d8b

		/// <summary>
		/// Место проведения работ по месту приписки 
		/// </summary>
		public static IModelPropertyInfo Mesto_provedeniya_rabot_po_mestu_pripiskiPropertyInfo { get; internal set; }

		/// <summary>
		/// Место проведения работ по месту приписки 
		/// </summary>
		public bool Mesto_provedeniya_rabot_po_mestu_pripiski
		{
			// Unboxes to a non-nullable bool, so a null stored value throws NullReferenceException
			// rather than reading as false.
			get { return (bool)this[Mesto_provedeniya_rabot_po_mestu_pripiskiPropertyInfo]; }
			set { this[Mesto_provedeniya_rabot_po_mestu_pripiskiPropertyInfo] = value; }
		}
		#endregion PropertyID

		#region PropertyID: f91781bc-c10b-4c88-8683-a9702c428bc2

		/// <summary>
		/// Место проведения 
		/// </summary>
		public static IModelPropertyInfo Mesto_provedeniyaPropertyInfo { get; internal set; }

		/// <summary>
		/// Место проведения 
		/// </summary>
		public BaseOrgStructureElement Mesto_provedeniya
		{
			get { return (BaseOrgStructureElement)this[Mesto_provedeniyaPropertyInfo]; }
			set { this[Mesto_provedeniyaPropertyInfo] = value; }
		}
		#endregion PropertyID

		#region PropertyID: fff1e6c2-a277-4499-8dd6-f10d33c63715

		/// <summary>
		/// Документ
		/// </summary>
		public static IModelPropertyInfo DokumentPropertyInfo { get; internal set; }

		/// <summary>
		/// Документ
		/// </summary>
		public BaseDocument Dokument
		{
			get { return (BaseDocument)this[DokumentPropertyInfo]; }
			set { this[DokumentPropertyInfo] = value; }
		}
		#endregion PropertyID

		#region PropertyID: 21c874e0-18c2-403a-80f8-d009b4254be4

		/// <summary>
		/// Допуск (-)
		/// </summary>
		public static IModelPropertyInfo Dopusk_minusPropertyInfo { get; internal set; }

		public decimal? Dopusk_minus
		{
			get { return (decimal?)this[Dopusk_minusPropertyInfo]; }
			set { this[Dopusk_minusPropertyInfo] = value; }
		}
		#endregion PropertyID

		/// <summary>
		/// Interface view of Tipovoj_nabor_rabot. The setter casts, so a value of any other
		/// IStandardProcessData type throws InvalidCastException, while null passes through.
		/// </summary>
		public IStandardProcessData StandardProcess
		{
			get { return this.Tipovoj_nabor_rabot; }
			set { this.Tipovoj_nabor_rabot = (Tipovoj_nabor_rabot)value; }
		}

		public BazovayaStrategiyaPlanirovaniya(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
		{
		}

		/// <summary>
		/// Subclasses return their position among rules; PraviloDlyaRazovojRaboti returns 1.
		/// </summary>
		public abstract int GetRuleOrder();

		public abstract ISingleProcessInformation GetNextPlanProcessInformation(System.DateTime previosProcessDate, IPlanDischargeContext planDischargeContext, IDetail detail, System.DateTime endDate, IResourceManagerContext resourceContext, ILogger logger);

		public abstract ISingleProcessInformation Matches(ISingleProcessInformation process, IEnumerable<ISingleProcessInformation> existingProcesses, IResourceManagerContext resourceContext);
		
		/// <summary>
		/// Resolves the execution place in three steps. If the flag is off, the fixed
		/// Mesto_provedeniya is returned as is, even when null. Otherwise the discharge context's
		/// place for onDate is used. If that is null, the StorageSite of the nearest parent
		/// Aircraft of the detail is used.
		/// </summary>
		BaseOrgStructureElement GetProcessExecutionPlace(IDetail detail, IPlanDischargeContext dischargeContext, System.DateTime onDate)
		{
			if (!Mesto_provedeniya_rabot_po_mestu_pripiski) return Mesto_provedeniya;

			// The cast throws InvalidCastException if the context returns anything that is not a
			// BaseOrgStructureElement.
			BaseOrgStructureElement exec = (BaseOrgStructureElement)dischargeContext.GetProcessExecutionPlace(onDate);
			if (exec != null) return exec;

			// Gives null when the detail has no Aircraft parent, so the caller can receive no
			// place at all.
			return detail.FindParentDetail<Aircraft>()?.StorageSite;
		}

		/// <summary>
		/// Builds and saves one planned process for the detail, stamps it with this strategy, then
		/// saves its plan data and its requirement lists. Tipovoj_nabor_rabot must be set, because
		/// its duration components are read directly.
		/// </summary>
		public virtual IProcessData CreateProcess(IDetail detail, IValue planDischarge, IProcessData mainProcess, ICounterClass counterClass, System.DateTime startDate, IPlanningObject planningObject, DischargeInfo dischargeInfo, IResourceManagerContext resourceManager, IPlanDischargeContext dischargeContext, ILogger logger)
		{
			var result = this.EntityManager.CreateEntity<Nabor_rabot>();
			result.CounterClass = counterClass;
			// Stores the planned discharge converted back through its own value type's converter,
			// not the IValue itself.
			result.Narabotka_znachenie = planDischarge.ValueType.Converter.ConvertBack(planDischarge);
			result.Tipovoj_nabor_rabot = this.Tipovoj_nabor_rabot;
			result.ToiRObject = detail;
			result.IsPlan = true;
			result.PlanStartDate = startDate;
			result.Strategy = this;
			// Marks the process stage with the fixed text "Автоматический" (automatic).
			result.Stadiya = "Автоматический";
			// Copies each duration component one at a time from the standard duration into the
			// process's own planned duration.
			result.Dliteljnostj_planovaya.DaysNumber = Tipovoj_nabor_rabot.Tipovaya_dliteljnostj.DaysNumber;
			result.Dliteljnostj_planovaya.HoursNumber = Tipovoj_nabor_rabot.Tipovaya_dliteljnostj.HoursNumber;
			result.Dliteljnostj_planovaya.MinutesNumber = Tipovoj_nabor_rabot.Tipovaya_dliteljnostj.MinutesNumber;
			result.Dliteljnostj_planovaya.MonthsNumber = Tipovoj_nabor_rabot.Tipovaya_dliteljnostj.MonthsNumber;
			result.Dliteljnostj_planovaya.SecondsNumber = Tipovoj_nabor_rabot.Tipovaya_dliteljnostj.SecondsNumber;
			result.Dliteljnostj_planovaya.YearsNumber = Tipovoj_nabor_rabot.Tipovaya_dliteljnostj.YearsNumber;
			// Resolved for the planned start date, so a place that changes over time is taken as
			// of startDate.
			result.Mesto_provedeniya = this.GetProcessExecutionPlace(result.ToiRObject, dischargeContext, startDate);
			// Location is read from result after ToiRObject has been set, so the comparison uses
			// the location of the new process's object.
			if (mainProcess != null && mainProcess.Location == result.Location) result.ParentProcess = mainProcess; // Процессы одного типа на одно местоположение будут связаны между собой

			// Saved before the DanniePlan and requirement records that point at result are created
			// and saved.
			result.Save();

			logger.Info($"Создан процесс {result.Tipovoj_nabor_rabot.Name} на {result.ToiRObject.Name} на дату {result.PlanStartDate} при наработе {result.Narabotka_znachenie} по счетчику {result.CounterClass.Name}.");

			var nlist = new List<DanniePlan>();

			// One DanniePlan is created per counter entry in the discharge info; an empty Values
			// list yields no plan-data records.
			foreach (var dischargeItem in dischargeInfo.Values)
			{
				var newDanniePlan = this.EntityManager.CreateEntity<DanniePlan>();
				// The cast throws InvalidCastException if the detail is not a BaseRealToirObject.
				newDanniePlan.BaseRealToirObject = (BaseRealToirObject) detail;
				newDanniePlan.Data = dischargeItem.DateTime;
				newDanniePlan.Nabor_rabot = result;

				// The out date from each resource lookup is discarded; only the resource value is
				// kept.
				System.DateTime dt;
				newDanniePlan.ResursDo1goRemonta = resourceManager.GetBeforeFirstRepairResource(dischargeItem.DateTime, dischargeItem.CounterClass, detail, out dt).ValueToDecimal();
				newDanniePlan.ResursMezhremontnij = resourceManager.GetBetweenRepairsResource(dischargeItem.DateTime, dischargeItem.CounterClass, detail, out dt).ValueToDecimal();
				newDanniePlan.ResursNaznachennij = resourceManager.GetAssignedResource(dischargeItem.DateTime, dischargeItem.CounterClass, detail, out dt).ValueToDecimal();
				newDanniePlan.ResursGarantiya = resourceManager.GetGuaranteeResource(dischargeItem.DateTime, dischargeItem.CounterClass, detail, out dt).ValueToDecimal();

				newDanniePlan.Narabotka_SNE = dischargeItem.TotalSne.ValueToDecimal();

				// PPR discharge is recorded only when a before-first-repair or between-repairs
				// resource exists, and only when it differs from SNE. With TotalSne 1200 and
				// TotalPpr 300, Narabotka_PPR becomes 300. With both at 1200 it stays unset.
				if (newDanniePlan.ResursDo1goRemonta != null || newDanniePlan.ResursMezhremontnij != null)
				{
					if (!dischargeItem.TotalPpr.Equals(dischargeItem.TotalSne))
						newDanniePlan.Narabotka_PPR = dischargeItem.TotalPpr.ValueToDecimal();
				}
				newDanniePlan.Narabotka_Garantiya = dischargeItem.TotalGuarantee.ValueToDecimal();
				newDanniePlan.Counter_Class = (SpravochnikVidovSchetchikov)dischargeItem.CounterClass;

				// Remaining assigned resource is the assigned resource minus total SNE. For
				// example, 5000 − 1200 gives an Ostatok_SNE of 3800. The resource manager is
				// queried again here rather than the stored decimal being reused.
				if (newDanniePlan.ResursNaznachennij != null)
				{
					if (newDanniePlan.Narabotka_SNE != null) newDanniePlan.Ostatok_SNE = resourceManager.GetAssignedResource(dischargeItem.DateTime, dischargeItem.CounterClass, detail, out dt).Subtract(dischargeItem.TotalSne).ValueToDecimal();
				}

				// Remaining guarantee is computed the same way, from the guarantee resource minus
				// TotalGuarantee, and only when both are present.
				if (newDanniePlan.ResursGarantiya != null)
				{
					if (newDanniePlan.Narabotka_Garantiya != null) newDanniePlan.Ostatok_Garantiya = resourceManager.GetGuaranteeResource(dischargeItem.DateTime, dischargeItem.CounterClass, detail, out dt).Subtract(dischargeItem.TotalGuarantee).ValueToDecimal();
				}

				// Depends on Narabotka_PPR, so when PPR equals SNE and Narabotka_PPR was left
				// unset, Ostatok_PPR is also left unset.
				if (newDanniePlan.ResursMezhremontnij != null)
				{
					if (newDanniePlan.Narabotka_PPR != null) newDanniePlan.Ostatok_PPR = resourceManager.GetBetweenRepairsResource(dischargeItem.DateTime, dischargeItem.CounterClass, detail, out dt).Subtract(dischargeItem.TotalPpr).ValueToDecimal();
				}

				logger.Trace($"Добавлено значение {newDanniePlan.Narabotka_SNE} плановой наработки СНЭ по счетчику {newDanniePlan.Counter_Class} на дату {newDanniePlan.Data}");
				nlist.Add(newDanniePlan);
			}

			// All plan-data records are saved in one call after the loop, not one at a time.
			this.EntityManager.SaveEntities(nlist, true);

			//Потребности
			//гсм
			var tipovoj_perechenj_potrebnostej_v_GSMs = EntityManager.GetEntities<Plan_Tipovoj_perechenj_potrebnostej_v_GSM>(new RetrieveOptions<Plan_Tipovoj_perechenj_potrebnostej_v_GSM>(EntityType.GetModel()) { LoadAllProperties = true, Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Tipovoj_nabor_rabot"), EntityFilter.Expression.Constant(this.Tipovoj_nabor_rabot)) });
			var ngsmlist = new List<Plan_Potrebnostj_v_GSM>();

			foreach (var tipovoj_GSM in tipovoj_perechenj_potrebnostej_v_GSMs)
			{
				var newPlan_Potrebnostj_v_GSM = this.EntityManager.CreateEntity<Plan_Potrebnostj_v_GSM>();

				// Each copy points at the new process and takes its unit, item and quantity from
				// the standard row. The tools, consumables and spare-parts blocks below repeat
				// this pattern.
				newPlan_Potrebnostj_v_GSM.Nabor_rabot = result;
				newPlan_Potrebnostj_v_GSM.Edinica_izmereniya = tipovoj_GSM.Edinica_izmereniya;
				newPlan_Potrebnostj_v_GSM.GSM = tipovoj_GSM.Tipovoj_GSM;
				newPlan_Potrebnostj_v_GSM.Kolichestvo = tipovoj_GSM.Kolichestvo;
			

				ngsmlist.Add(newPlan_Potrebnostj_v_GSM);
			}
			// An empty standard list still reaches SaveEntities, with an empty list.
			this.EntityManager.SaveEntities(ngsmlist, true);

			//инструменты
			var tipovoj_perechenj_potrebnostej_v_InStrumentahs = EntityManager.GetEntities<Plan_Tipovoj_perechenj_potrebnostej_v_instrumentah>(new RetrieveOptions<Plan_Tipovoj_perechenj_potrebnostej_v_instrumentah>(EntityType.GetModel()) { LoadAllProperties = true, Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Tipovoj_nabor_rabot"), EntityFilter.Expression.Constant(this.Tipovoj_nabor_rabot)) });
			var ninstlist = new List<Plan_Potrebnostj_v_instrumentah>();

			foreach (var tipovoj_instrument in tipovoj_perechenj_potrebnostej_v_InStrumentahs)
			{
				var newPlan_Potrebnostj_v_instrumentah = this.EntityManager.CreateEntity<Plan_Potrebnostj_v_instrumentah>();

				newPlan_Potrebnostj_v_instrumentah.Nabor_rabot = result;
				newPlan_Potrebnostj_v_instrumentah.Edinica_izmereniya = tipovoj_instrument.Edinica_izmereniya;
				newPlan_Potrebnostj_v_instrumentah.Instrument = tipovoj_instrument.Tipovoj_instrument;
				newPlan_Potrebnostj_v_instrumentah.Kolichestvo = tipovoj_instrument.Kolichestvo;
		
				ninstlist.Add(newPlan_Potrebnostj_v_instrumentah);
			}
			this.EntityManager.SaveEntities(ninstlist, true);

			//расходные материалы
			var tipovoj_perechenj_potrebnostej_v_RashodnihMaterialahs = EntityManager.GetEntities<Plan_Tipovoj_perechenj_potrebnostej_v_rashodnih_materialah>(new RetrieveOptions<Plan_Tipovoj_perechenj_potrebnostej_v_rashodnih_materialah>(EntityType.GetModel()) { LoadAllProperties = true, Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Tipovoj_nabor_rabot"), EntityFilter.Expression.Constant(this.Tipovoj_nabor_rabot)) });
			var nmateriallist = new List<Plan_Potrebnostj_v_rashodnih_materialah>();

			foreach (var tipovoj_material in tipovoj_perechenj_potrebnostej_v_RashodnihMaterialahs)
			{
				var newPlan_Potrebnostj_v_rashodnih_materialah = this.EntityManager.CreateEntity<Plan_Potrebnostj_v_rashodnih_materialah>();

				newPlan_Potrebnostj_v_rashodnih_materialah.Nabor_rabot = result;
				newPlan_Potrebnostj_v_rashodnih_materialah.Edinica_izmereniya = tipovoj_material.Edinica_izmereniya;
				newPlan_Potrebnostj_v_rashodnih_materialah.Material = tipovoj_material.Tipovoj_rashodnij_material;
				newPlan_Potrebnostj_v_rashodnih_materialah.Kolichestvo = tipovoj_material.Kolichestvo;
	
				nmateriallist.Add(newPlan_Potrebnostj_v_rashodnih_materialah);
			}
			this.EntityManager.SaveEntities(nmateriallist, true);

			//трудовые ресурсы
			var tipovoj_perechenj_potrebnostej_v_TrudoviehResursahs = EntityManager.GetEntities<Plan_Tipovoj_perechenj_potrebnostej_v_trudovih_resursah>(new RetrieveOptions<Plan_Tipovoj_perechenj_potrebnostej_v_trudovih_resursah>(EntityType.GetModel()) { LoadAllProperties = true, Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Tipovoj_nabor_rabot"), EntityFilter.Expression.Constant(this.Tipovoj_nabor_rabot)) });
			var ntrudlist = new List<Plan_Potrebnostj_v_trudovih_resursah>();

			foreach (var tipovoj_trud in tipovoj_perechenj_potrebnostej_v_TrudoviehResursahs)
			{
				var newPlan_Potrebnostj_v_trudovih_resursah = this.EntityManager.CreateEntity<Plan_Potrebnostj_v_trudovih_resursah>();

				newPlan_Potrebnostj_v_trudovih_resursah.Nabor_rabot = result;
				// Labour requirements carry Normochasi instead of a unit of measure, unlike the
				// other four kinds.
				newPlan_Potrebnostj_v_trudovih_resursah.Normochasi = tipovoj_trud.Normochasi;
				newPlan_Potrebnostj_v_trudovih_resursah.Trudovoj_resurs = tipovoj_trud.Tipovoj_trudovoj_resurs;
				newPlan_Potrebnostj_v_trudovih_resursah.Kolichestvo = tipovoj_trud.Kolichestvo;
		
				ntrudlist.Add(newPlan_Potrebnostj_v_trudovih_resursah);
			}
			this.EntityManager.SaveEntities(ntrudlist, true);

			//запчасти
			var tipovoj_perechenj_potrebnostej_v_ZapchastyahList = EntityManager.GetEntities<Plan_Tipovoj_perechenj_potrebnostej_v_zapchastyah>(new RetrieveOptions<Plan_Tipovoj_perechenj_potrebnostej_v_zapchastyah>(EntityType.GetModel()) { LoadAllProperties = true, Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Tipovoj_nabor_rabot"), EntityFilter.Expression.Constant(this.Tipovoj_nabor_rabot)) });
			var nzapchastlist = new List<Plan_Potrebnostj_v_zapchastyah>();

			foreach (var tipovaya_zapchastj in tipovoj_perechenj_potrebnostej_v_ZapchastyahList)
			{
				var newPlan_Potrebnostj_v_zapchastyah = this.EntityManager.CreateEntity<Plan_Potrebnostj_v_zapchastyah>();

				newPlan_Potrebnostj_v_zapchastyah.Nabor_rabot = result;
				newPlan_Potrebnostj_v_zapchastyah.Edinica_izmereniya = tipovaya_zapchastj.Edinica_izmereniya;
				newPlan_Potrebnostj_v_zapchastyah.Zapchastj = tipovaya_zapchastj.Tipovaya_zapchastj;
				newPlan_Potrebnostj_v_zapchastyah.Kolichestvo = tipovaya_zapchastj.Kolichestvo;

				nzapchastlist.Add(newPlan_Potrebnostj_v_zapchastyah);
			}
			this.EntityManager.SaveEntities(nzapchastlist, true);

			// Returns the process saved earlier. The plan-data and requirement records reach it
			// only through their Nabor_rabot references.
			return result;
		}

		public IStation GetProcessExecutionStation(IDetail detail, IPlanDischargeContext dischargeContext, System.DateTime onDate)
		{
			// Uses as, so a place that does not implement IStation, or no place at all, gives
			// null.
			return this.GetProcessExecutionPlace(detail, dischargeContext, onDate) as IStation;
		}

		/// <summary>
		/// Adds the planned process's remaining SNE delta to a counter's discharge. With a delta of
		/// 100 and an IncrementSne of 40, 60 is added at the counter's DateTime and the method
		/// returns true. With an IncrementSne of 120 the result is −20, so nothing is added. A
		/// result of exactly zero is not negative, so zero is added and true is returned.
		/// </summary>
		public virtual bool ModifyDischarge(CounterClassDischargeInfo dischargeInfo, ISingleProcessInformation planProcess)
		{
			// Counters of another class, and calendar counters, are never modified.
			if (dischargeInfo.CounterClass != planProcess.CounterClass || dischargeInfo is CalendarCounterClassDischargeInfo) return false;
			var newSne = planProcess.PlanDischargeSneDelta.Subtract(dischargeInfo.IncrementSne);
			if (!newSne.IsNegative())
			{
				dischargeInfo.AddDischarge(newSne, dischargeInfo.DateTime);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Default does nothing; subclasses override it to adjust resources for a planned process.
		/// </summary>
		public virtual void ModifyResources(IResourceManagerContext manager, ISingleProcessInformation planProcess)
		{}

		/// <summary>
		/// String constants equal to the property names; CreateProcess filters by the same
		/// "Tipovoj_nabor_rabot" text as a literal.
		/// </summary>
		public class PropertyName
		{
			#region PropertyID: 01d9c7c6-b1e4-4b4c-bb79-2c0d6b2c2178

			/// <summary>
			/// Типовые изделия
			/// </summary>
			public const string Tipovie_izdeliya = "Tipovie_izdeliya";

			#endregion PropertyID

			#region PropertyID: 0a5df3d4-2634-40e6-80dd-a55234e67cfe

			/// <summary>
			/// Типовой набор работ
			/// </summary>
			public const string Tipovoj_nabor_rabot = "Tipovoj_nabor_rabot";

			#endregion PropertyID

			#region PropertyID: 0cfc3049-bb52-4086-a41f-b3a73d101fc4

			/// <summary>
			/// Изделия назначения
			/// </summary>
			public const string Izdeliya = "Izdeliya";

			#endregion PropertyID

			#region PropertyID: b38443fc-f1bf-44cf-85dc-681f35646a27

			/// <summary>
			/// Изделия (страх)
			/// </summary>
			public const string grid_Izdeliya = "grid_Izdeliya";

			#endregion PropertyID

			#region PropertyID: ba1dd630-e6da-4878-9def-157ed2ecbcfd

			/// <summary>
			/// Типовые изделия (страх)
			/// </summary>
			public const string grid_Tipovie_izdeliya = "grid_Tipovie_izdeliya";

			#endregion PropertyID

			#region PropertyID: bd3637bd-40ff-42e3-9106-97f9691f72e6

			/// <summary>
			/// Допуск
			/// </summary>
			public const string Dopusk = "Dopusk";

			#endregion PropertyID

			#region PropertyID: d8ffa95e-30b8-4e22-844f-617c1d380d8b

			/// <summary>
			/// Место проведения работ по месту приписки 
			/// </summary>
			public const string Mesto_provedeniya_rabot_po_mestu_pripiski = "Mesto_provedeniya_rabot_po_mestu_pripiski";

			#endregion PropertyID

			#region PropertyID: f91781bc-c10b-4c88-8683-a9702c428bc2

			/// <summary>
			/// Место проведения 
			/// </summary>
			public const string Mesto_provedeniya = "Mesto_provedeniya";

			#endregion PropertyID

			#region PropertyID: fff1e6c2-a277-4499-8dd6-f10d33c63715

			/// <summary>
			/// Документ
			/// </summary>
			public const string Dokument = "Dokument";

			#endregion PropertyID

			#region PropertyID: 21c874e0-18c2-403a-80f8-d009b4254be4

			/// <summary>
			/// Допуск (-)
			/// </summary>
			public const string Dopusk_minus = "Dopusk_minus";

			#endregion PropertyID

		}
	}
}
