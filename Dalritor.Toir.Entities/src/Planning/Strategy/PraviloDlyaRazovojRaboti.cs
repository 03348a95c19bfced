/*
 * Rule for a one-off job. It keeps all of the base class's properties and its CreateProcess,
 * reports rule order 1, and throws NotSupportedException from GetNextPlanProcessInformation and
 * Matches, so planning calls that go through those two methods fail for this rule.
 */
using NLog;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Algorithms.Plan;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Planning.Strategy
{
    /// <summary>
    /// Правило
    /// </summary>
    public class PraviloDlyaRazovojRaboti : BazovayaStrategiyaPlanirovaniya
	{
        /// <summary>
        /// Hides the base PropertyName while inheriting all of its constants and adding none of its
        /// own.
        /// </summary>
        public new class PropertyName: BazovayaStrategiyaPlanirovaniya.PropertyName
        {
        }

		public const string Type = "Pravilo_dlya_razovoj_raboti";

		public PraviloDlyaRazovojRaboti(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
		{
		}

		public override ISingleProcessInformation GetNextPlanProcessInformation(DateTime previosProcessDate, IPlanDischargeContext planDischargeContext, IDetail detail, DateTime endDate, IResourceManagerContext resourceContext, ILogger logger)
		{
			throw new NotSupportedException();
		}

		public override int GetRuleOrder()
		{
			// Fixed order value, the same for every instance.
			return 1;
		}

		public override ISingleProcessInformation Matches(ISingleProcessInformation process, IEnumerable<ISingleProcessInformation> existingProcesses, IResourceManagerContext resourceContext)
		{
			throw new NotSupportedException();
		}
	}
}
