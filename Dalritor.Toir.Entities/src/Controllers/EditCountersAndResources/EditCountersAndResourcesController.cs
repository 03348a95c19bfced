using System.Linq;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Controllers.EditCountersAndResources
{
	/// <summary>
	/// Контроллер окна "Редактировать счетчики и ресурсы"
	/// </summary>
	public class EditCountersAndResourcesController : IEditCountersAndResourcesController
	{
		/// <summary>
		/// Получить наследуемость счетчиков ресурсов СТО для ТЭУ
		/// </summary>
		/// <param name="standardToirObject">Записи СТО ТЭУ</param>
		/// <returns>Наследуемость счетчиков ресурсов</returns>
		public CountersInheritance GetCountersInheritance(BaseStandardToirObject standardToirObject)
		{
			// A null object is treated as having no counters rather than throwing, so the caption
			// falls back to an empty string.
			if (standardToirObject == null)
			{
				return CountersInheritance.NoCounters;
			}

			// The list is materialised once because it is scanned up to three times below.
			var counters = standardToirObject.GetCounters(false).ToList();
			if (!counters.Any())
				return CountersInheritance.NoCounters;

			var hasOwnCounters = counters.Any(c => c.Inheritance == CounterInheritance.Individual);
			var hasUsedCounters = counters.Any(c => c.Inheritance == CounterInheritance.Inherited);

			// Individual together with Inherited gives Mixed; Individual alone gives Individual.
			if (hasOwnCounters)
			{
				return hasUsedCounters ? CountersInheritance.Mixed : CountersInheritance.Individual;
			}
			// Reached when counters exist but none is Individual, so any counter that is not Individual counts
			// as inherited here.
			return CountersInheritance.Inherited;
		}

		/// <summary>
		/// Получить надпись наследуемости счетчиков ресурсов СТО КД
		/// </summary>
		/// <param name="standardToirObject">Записи СТО ТЭУ</param>
		/// <returns>Надпись наследуемости счетчиков ресурсов наработки</returns>
		public string GetCountersInheritanceCaption(BaseStandardToirObject standardToirObject)
		{
			// Any result outside the three named values, including NoCounters, shows an empty
			// caption.
			var inheritance = GetCountersInheritance(standardToirObject);
			switch (inheritance)
			{
				case CountersInheritance.Individual:
					return @"Индивидуальные";
				case CountersInheritance.Inherited:
					return @"Наследуемые";
				case CountersInheritance.Mixed:
					return @"Смешанные";
				default:
					return string.Empty;
			}
		}
	}
}
