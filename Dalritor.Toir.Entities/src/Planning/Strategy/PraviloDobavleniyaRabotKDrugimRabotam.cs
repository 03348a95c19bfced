/*
 * Holds one setting, Vid_processa, a classifier of the kind of process to add to other processes.
 * Its planning methods create nothing themselves: GetNextPlanProcessInformation and Matches always
 * return null, the order is fixed at 1 and the priority is OneTime.
 */
using System;
using System.Collections.Generic;
using NLog;
using Dalritor.Core.DataStruct;using Dalritor.Core.DataStruct.CustomModel;using Dalritor.Toir.Algorithms.Plan;using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Planning.Strategy
{
	public class PraviloDobavleniyaRabotKDrugimRabotam : BazovayaStrategiyaPlanirovaniya
	{
		public class PropertyName: BazovayaStrategiyaPlanirovaniya.PropertyName
		{
			public const string Vid_processa = "Vid_processa";
		}
		#region Property definitions
		public static IModelPropertyInfo Vid_processaPropertyInfo { get; internal set; }
		
		#endregion Property definitions	
		
		#region Relative objects
		
		
		#endregion Relative objects	
		
		#region Custom propeties	
		/// <summary>
		/// Вид процесса, который нужно добавить к остальным процессам, определенным в стратегии планирования
		/// </summary>
		public Klassifikator_vidov_naborov_rabot Vid_processa {
			get {
				return (Klassifikator_vidov_naborov_rabot) this[Vid_processaPropertyInfo];
			}
			set {
				this[Vid_processaPropertyInfo] = value;
			}
		}
        #endregion Custom propeties

		public PraviloDobavleniyaRabotKDrugimRabotam (EntityType entityType, IEntityManager entityManager)
			: base(entityType, entityManager) {}

		public const string Type = "Pravilo_dobavleniya_rabot_k_drugim_rabotam";

		public override ISingleProcessInformation GetNextPlanProcessInformation(
			DateTime previosProcessDate,
			IPlanDischargeContext planDischargeContext,
			IDetail detail,
			DateTime endDate,
			IResourceManagerContext resourceContext,
			ILogger logger)
		{
			// Always returns null, so this rule never produces a planned process by itself.
			return null;
		}

		public override int GetRuleOrder()
		{
			// Fixed order of 1, the same value PraviloPoDostizheniyuNarabotki uses.
			return 1;
		}

		public override ISingleProcessInformation Matches(
			ISingleProcessInformation process,
			IEnumerable<ISingleProcessInformation> existingProcesses,
			IResourceManagerContext resourceContext)
		{
			// Always null: no existing process is ever matched to this rule.
			return null;
		}

		public override RulePriorityAndCompatibility Prioritet
		{
			get
			{
				return RulePriorityAndCompatibility.OneTime;
			}
		}
	}
}
