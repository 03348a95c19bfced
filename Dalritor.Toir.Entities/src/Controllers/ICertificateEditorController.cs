/*
 * Backs a Spravka editor. It builds the editor model, loads PoleTipovojSpravki either directly or
 * as a catalog on retrieve options, adds flights or lists Rejs flights before or after a date,
 * builds a flight filter for an aircraft, and delivers or reverts one certificate or all of them.
 * DeliverAllCertificates is the only asynchronous member and returns a task of strings. Several
 * methods accept a field list as an optional argument that defaults to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Toir.Entities.Controllers
{
	public interface ICertificateEditorController
	{
		/// <summary>Создает модель контроллера и задает модель данных контроллера</summary>
		CertificateEditorModel GetCertificateEditorModel(Spravka certificate, IEnumerable<PoleTipovojSpravki> standardFileds = null);

		/// <summary>
		/// additionalProperties is a params array, so callers may name zero or more extra
		/// properties to load.
		/// </summary>
		IEnumerable<PoleTipovojSpravki> GetStandardFields(IStandardWorkCertificate standartCertificate, params string[] additionalProperties);

		/// <summary>
		/// Extends the parent RetrieveOptions for SpravkaTipovaya and returns options typed for its
		/// PoleTipovojSpravki.
		/// </summary>
		RetrieveOptions<PoleTipovojSpravki> AddStandardFieldsCatalog(
			RetrieveOptions<SpravkaTipovaya> parentOptions,
			params string[] additionalProperties);

		FlightModel AddNewFlight(Spravka certificate, IEnumerable<PoleTipovojSpravki> standardFields);

		/// <summary>
		/// Both optional lists default to null. GetFutureFlights has the same shape, taking the
		/// same date and lists.
		/// </summary>
		IEnumerable<FlightModel> GetPastFlights(Spravka certificate, System.DateTime dateTime, IEnumerable<PoleTipovojSpravki> standartFieldsList = null, IEnumerable<Rejs> cerificateFlights = null);

		IEnumerable<FlightModel> GetFutureFlights(Spravka certificate, System.DateTime dateTime, IEnumerable<PoleTipovojSpravki> standartFieldsList = null, IEnumerable<Rejs> cerificateFlights = null);
		void DeliverCertificate(Spravka certificate);
		/// <summary>
		/// Builds a filter Expression for the flights of an aircraft, given an array of
		/// forbiddenFlights.
		/// </summary>
		EntityFilter.Expression GetConditionForFlightList(Aircraft vs, Rejs[] forbiddenFlights);

		/// <summary>Выдать все летные задания.</summary>
		/// <param name="dateFrom">Дата начала.</param>
		/// <param name="aircraftNameFilterForTestsOnly">Тестовый фильтр на самолеты у которых в названии есть слово "тест".</param>
		Task<IEnumerable<string>> DeliverAllCertificates(
			System.DateTime? dateFrom,
			string aircraftNameFilterForTestsOnly = null);

		void RevertCertificate(Spravka certificate);
	}
}
