/*
 * Exposes an EntityType and builds a HistoricalWorkingTimeModel from a filter and a date range
 * whose end may be null.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.Models;

namespace Dalritor.Toir.Entities.Controllers
{
	public interface IHistoricalWorkingTimeController
	{
		EntityType EntityType { get; }

		HistoricalWorkingTimeModel GetModel(Expression filter, DateTime dateFrom, DateTime? dateTo, bool refreshFromDb);
	}
}
