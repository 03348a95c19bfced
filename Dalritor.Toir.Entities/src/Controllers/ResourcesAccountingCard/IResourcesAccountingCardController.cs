/*
 * Produces the rows of a real object's resources accounting card, using either an optional date
 * range or a TimePeriodTypeEnum choice. It also exposes the EntityType of the historical data,
 * gives a text label for each row data source, and lists the object's Schetchik counters.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Common;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.ResourcesAccountingCard;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.ResourcesAccountingCard
{
	public interface IResourcesAccountingCardController
	{
		EntityType HystoricalDataType { get; }

		/// <summary>
		/// Карточка учета ресурсов
		/// </summary>
		List<ResourcesAccountingCardRowModel> GetResourcesAccountingCardData(
			BaseRealToirObject realToirObject,
			DateTime? startDate = null,
			DateTime? endDate = null);

		List<ResourcesAccountingCardRowModel> GetResourcesAccountingCardData(
			BaseRealToirObject realToirObject,
			TimePeriodTypeEnum timePeriodTypes = default);

		string GetDataSourceString(ResourcesAccountingCardRowDataSourceEnum dataSource);
		List<Schetchik> GetCounters(BaseRealToirObject realToirObject);
	}
}
