/*
 * Builds a FlightModel for a Rejs from standard fields. A second overload also takes the
 * PoleRealjnojSpravki values.
 */
using System.Collections.Generic;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models;

namespace Dalritor.Toir.Entities.Controllers
{
	public interface IFlightController
	{
		FlightModel GetFlightModel(
			Rejs flight,
			IEnumerable<PoleTipovojSpravki> standartFields);

		FlightModel GetFlightModel(
			Rejs flight,
			IEnumerable<PoleTipovojSpravki> standartFields,
			IEnumerable<PoleRealjnojSpravki> realFields);
	}
}
