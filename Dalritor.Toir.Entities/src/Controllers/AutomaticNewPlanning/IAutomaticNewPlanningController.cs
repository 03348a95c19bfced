/*
 * Supplies the defaults for a planning run: a start date, an end date (either a default or one
 * derived from an Expression), the entity types, a filter built from given objects, and a title.
 * Plan then consumes the chosen values and reports progress through ILongOperationStatusUpdate.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.LongOperation;

namespace Dalritor.Toir.Entities.Controllers.AutomaticNewPlanning
{
	public interface IAutomaticNewPlanningController
	{
		DateTime GetStartDate();
		DateTime GetDefaultEndDate();
		DateTime GetEndDate(Expression expression);
		IEnumerable<EntityType> GetEntityTypes();
		Expression GetDefaultExpression(IEnumerable<AnyToirObject> toirObjects);

		string GetTitle();

		void Plan(
			DateTime start,
			DateTime end,
			IEnumerable<EntityType> selectedPlanningTypes,
			Expression filterExpression,
			bool shouldCreatePlanForChildObjects,
			ILongOperationStatusUpdate update);
	}
}
