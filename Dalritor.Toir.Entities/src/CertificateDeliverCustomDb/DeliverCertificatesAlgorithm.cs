/*
 * Spreads the values of flight work certificates (counter increments and totals) over the tree of
 * detail placements of an aircraft. It then works out assigned resources and remainders and passes
 * the resulting rows to the save repository. DeliverCertificate and RevertCertificate handle one
 * certificate: each flips its delivered flag, drops its historical rows, loads the structure at
 * the first flight's date and runs each flight through DeliverFlightCertificate.
 * DeliverCertificates rebuilds historical rows for every delivered flight since a date, then
 * actual rows for all current structures, and collects error texts. After delivery,
 * UpdateResources must run before UpdateRemainders, because remainders read the resources it
 * assigns; GetValuesToSave then flattens the tree into rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.DataStruct.Durations;
using Dalritor.ModelServices;
using Dalritor.Toir.Algorithms.Resource;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Entities.Lite;
using Dalritor.Toir.Interfaces.Algorithm;
using Dalritor.Toir.Interfaces.DeliverCertificate;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;
using Dalritor.Toir.Interfaces.Manager;
using CounterType = Dalritor.Toir.Interfaces.Entity.CounterType;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
	/// <summary>
	/// Keeps no state besides the four injected services. Every public call builds its own
	/// DetailWithWorkTimeInfo trees from the load repository and discards them after saving.
	/// </summary>
	public class DeliverCertificatesAlgorithm
	{
		private readonly IDeliverCertificateLoadRepository _deliverCertificateLoadRepository;
		private readonly IDeliverCertificateSaveRepository _deliverCertificateSaveRepository;
		/// <summary>
		/// Supplies flights, certificate fields and the delivered flag, and is also the object on
		/// which Commit is called after a delivery or revert.
		/// </summary>
		private readonly IFlightCertificateRepository _flightCertificateRepository;
		/// <summary>
		/// Used only by Log, so per-counter problems found deep in the calculation go to this
		/// service and not to the ILogService passed into DeliverCertificates.
		/// </summary>
		private readonly IModelLogService _logService;

		public DeliverCertificatesAlgorithm(IDeliverCertificateLoadRepository deliverCertificateLoadRepository, IDeliverCertificateSaveRepository deliverCertificateSaveRepository, IFlightCertificateRepository flightCertificateRepository, IModelLogService logService)
		{
			_deliverCertificateLoadRepository = deliverCertificateLoadRepository;
			_deliverCertificateSaveRepository = deliverCertificateSaveRepository;
			_flightCertificateRepository = flightCertificateRepository;
			_logService = logService;
		}

		#region DeliverCertificate

		/// <summary>
		/// Undoes the delivery of a certificate and returns at once if it is not delivered. If no
		/// other delivered certificate is later, the actual values are recalculated from the
		/// current structure. Otherwise each of the certificate's flights is subtracted from the
		/// stored totals, and only increment rows are saved.
		/// </summary>
		public void RevertCertificate(IWorkCertificate certificate)
		{
			if(!certificate.IsDelivered) return;

			var aircraft = certificate.Target;
			// The flag changes before the latest delivered certificate is looked up; that lookup's
			// result picks one of the two branches below.
			_flightCertificateRepository.SetCertificateDelivered(certificate, false);
			_deliverCertificateSaveRepository.DeleteHistoricalDataForCertificate(certificate);
			var prevLatestDeliveredCertificate = _flightCertificateRepository.GetLatestDeliveredWorkCertificate(aircraft);
			// True when no delivered certificate is found, or the found one is not later than this
			// one. For example, a found certificate at 10:00 and this one at 12:00 gives true, and
			// equal times also give true.
			var isLatestDeliveredCertificate = prevLatestDeliveredCertificate == null || prevLatestDeliveredCertificate.DateTime <= certificate.DateTime;
			var currentDate = DateTime.Now;
			// Flights are sorted by start date, so the first element supplies the date at which
			// the structure is loaded, and later loops handle flights in time order.
			var flights = _flightCertificateRepository.GetFlightsForCertificate(certificate).OrderBy(f => f.StartDate).ToList();
			var firstFlight = flights.FirstOrDefault();
			// With no flights the method ends here, after the flag change and the historical
			// deletion. Commit is not reached.
			if (firstFlight == null) return;

			var firstFlightDate = firstFlight.StartDate;
			IDeliverCertificateData aircraftData;
			DetailWithWorkTimeInfo newRoot;
			IList<Dalritor.Toir.Entities.Lite.CalculatedCounterTotalValue> valuesToSave;
			// The structure and resources are reloaded as they stand at currentDate. PPR totals
			// older than the latest repair are zeroed, and then resources and remainders are
			// recomputed. The rows are saved as UpdateActualDischarges without subtracting any
			// flight.
			if (isLatestDeliveredCertificate) //последний принятый справку, актуализируем текущие актуальные значения
			{
				var rootWithData = _deliverCertificateLoadRepository.GetStructureAtDateWithActualResources(aircraft, firstFlightDate, currentDate);
				aircraftData = rootWithData.Item1;
				newRoot = GetStructureAndDischarges(rootWithData.Item2, aircraftData);
				ZeroPprByRepairs(newRoot, aircraftData, currentDate);
				UpdateResources(newRoot, aircraftData, currentDate);
				UpdateRemainders(newRoot, aircraftData, currentDate);
				valuesToSave = GetValuesToSave(newRoot, null, currentDate, SaveOperation.UpdateActualDischarges);
				_deliverCertificateSaveRepository.SaveActualDischarges(valuesToSave);
				return;
			}

			//не последний - пересчитываем все последующие справки
			var rootWithTotals = _deliverCertificateLoadRepository.GetStructureAtDateWithActualResourcesAndTotals(aircraft, firstFlightDate, currentDate);
			aircraftData = rootWithTotals.Item1;
			var newTotalRoot = GetStructureAndDischarges(rootWithTotals.Item2, aircraftData);

			foreach (var flight in flights)
			{
				var fieldsInfo = CalculateDeliveredFields(flight);
				// DeliverFlightCertificate returns a new tree, and reassigning it makes each
				// flight's subtraction (revertData true) start from the previous flight's result.
				// checkRepairs true keeps PPR unchanged for details repaired after the flight
				// date.
				newTotalRoot = DeliverFlightCertificate(newTotalRoot, flight, aircraftData, fieldsInfo, true, true);
			}

			UpdateResources(newTotalRoot, aircraftData, currentDate);
			UpdateRemainders(newTotalRoot, aircraftData, currentDate);
			// IncrementActualDischarges keeps only rows of non-calendar counters of the Increment
			// type, so total and calendar counters are not written on this path.
			valuesToSave = GetValuesToSave(newTotalRoot, null, currentDate, SaveOperation.IncrementActualDischarges);
			_deliverCertificateSaveRepository.SaveActualDischarges(valuesToSave);
			_flightCertificateRepository.Commit();
		}

		/// <summary>
		/// Delivers a certificate that is not yet delivered. Two trees are run in parallel: one
		/// built on the actual structure, which becomes the actual values, and one built on the
		/// structure at the first flight's date, which yields a historical snapshot for each
		/// flight.
		/// </summary>
		public void DeliverCertificate(IWorkCertificate certificate)
		{
			if(certificate.IsDelivered) return;

			var aircraft = certificate.Target;
			_flightCertificateRepository.SetCertificateDelivered(certificate, true);
			_deliverCertificateSaveRepository.DeleteHistoricalDataForCertificate(certificate);
			var prevLatestDeliveredCertificate = _flightCertificateRepository.GetLatestDeliveredWorkCertificate(aircraft);
			var isLatestDeliveredCertificate = prevLatestDeliveredCertificate == null || prevLatestDeliveredCertificate.DateTime <= certificate.DateTime;
			var currentDate = DateTime.Now;
			var flights = _flightCertificateRepository.GetFlightsForCertificate(certificate).OrderBy(f => f.StartDate).ToList();
			var firstFlight = flights.FirstOrDefault();
			if (firstFlight == null) return;

			var firstFlightDate = firstFlight.StartDate;
			// The latest certificate only needs current resources, because its values replace the
			// actual ones. An earlier certificate loads stored totals too, because its increments
			// are added to them.
			var rootWithData = isLatestDeliveredCertificate
				? _deliverCertificateLoadRepository.GetStructureAtDateWithActualResources(aircraft, firstFlightDate, currentDate)
				: _deliverCertificateLoadRepository.GetStructureAtDateWithActualResourcesAndTotals(aircraft, firstFlightDate, currentDate);
			var aircraftData = rootWithData.Item1;
			var rootPlacement = rootWithData.Item2;

			// Loaded without actual resources; this tree reflects the aircraft as it was at the
			// first flight, and it is advanced flight by flight.
			var historicalRootWithData = _deliverCertificateLoadRepository.GetStructureAtDate(aircraft, firstFlightDate);
			var historicalData = historicalRootWithData.Item1;
			var historicalRootPlacement = historicalRootWithData.Item2;
			var newRoot = GetStructureAndDischarges(rootPlacement, aircraftData);
			var newHistoricalRoot = GetStructureAndDischarges(historicalRootPlacement, historicalData);

			foreach (var flight in flights)
			{
				var fieldsInfo = CalculateDeliveredFields(flight);
				// The actual tree passes checkRepairs true and the historical tree passes false.
				// So a repair finished after the flight date freezes PPR only in the actual
				// values.
				newRoot = DeliverFlightCertificate(newRoot, flight, aircraftData, fieldsInfo, false, true);
				newHistoricalRoot = DeliverFlightCertificate(newHistoricalRoot, flight, historicalData, fieldsInfo, false, false);
				// Resources and remainders of the historical tree are computed at each flight's
				// start date, before that flight's rows are saved. The next flight then starts
				// from totals that already include this one.
				UpdateResources(newHistoricalRoot, historicalData, flight.StartDate);
				UpdateRemainders(newHistoricalRoot, historicalData, flight.StartDate);
				var date = flight.StartDate;
				var flightValues = GetValuesToSave(newHistoricalRoot, flight, date, SaveOperation.CreateHistoricalDischarges);
				_deliverCertificateSaveRepository.SaveHistoricalDischarges(flight, flightValues);
			}

			UpdateResources(newRoot, aircraftData, currentDate);
			UpdateRemainders(newRoot, aircraftData, currentDate);
			// The latest certificate overwrites the actual rows. An earlier one saves only
			// increment-counter rows, like the revert path.
			var saveOperation = isLatestDeliveredCertificate ? SaveOperation.UpdateActualDischarges : SaveOperation.IncrementActualDischarges;
			var valuesToSave = GetValuesToSave(newRoot, null, currentDate, saveOperation);
			_deliverCertificateSaveRepository.SaveActualDischarges(valuesToSave);
			_flightCertificateRepository.Commit();
		}

		#endregion

		/// <summary>
		/// Rebuilds all work values: historical rows for every delivered flight since dateFrom,
		/// then actual rows for every current structure. Each stage updates the status and the log.
		/// Failures of fetching, clearing or loading stop the run and return the errors gathered so
		/// far. Failures of a single flight or placement, or of the final save and update, are only
		/// recorded.
		/// </summary>
		public IEnumerable<string> DeliverCertificates(Dalritor.Core.ModelServices.Interfaces.ILogService logService, DateTime? dateFrom, ILongOperationStatusUpdate status,
		                                               string aircraftNameFilterForTestsOnly = null)
		{
			var errors = new List<string>();

			// Sends every error both to the injected model log service and to the returned list.
			Action<string> addError = msg =>
			                          {
				                          Log(msg);
				                          errors.Add(msg);
			                          };

			status.Indeterminate = true;
			status.Title = "Актуализация ресурсного состояния";
			status.Step = "Получение рейсов";

			logService.AddLogAction(LogAction.ToirCustomMethod, "Получение рейсов");

			IFlight[] flights;
			try
			{
				var flightsEnumerable = _flightCertificateRepository.GetAllDeliveredFlights(dateFrom);
				// When a filter is given, only flights whose Target text contains it are kept.
				flights = aircraftNameFilterForTestsOnly == null
					          ? flightsEnumerable.ToArray()
					          : flightsEnumerable.Where(f => f.Target.ToString().Contains(aircraftNameFilterForTestsOnly)).ToArray();
			}
			catch (Exception e)
			{
				var msg = $"Рейсы (при их получении): {e.GetType()} | {e.Message}";
				addError(msg);
				return errors;
			}

			logService.AddLogAction(LogAction.ToirCustomMethod, "Завершено получение рейсов");

			status.Step = "Очистка исторических данных о наработках";

			logService.AddLogAction(LogAction.ToirCustomMethod, "Очистка исторических данных о наработках");

			try
			{
				// Historical rows from dateFrom are removed before they are rebuilt, so the loop
				// below recreates them.
				_deliverCertificateSaveRepository.ClearHistoricalDischarges(dateFrom);
			}
			catch (Exception e)
			{
				var msg = $"Исторические данные о наработках (при их удалении): {e.GetType()} | {e.Message}";
				addError(msg);
				return errors;
			}

			logService.AddLogAction(LogAction.ToirCustomMethod, "Завершена очистка исторических данных о наработках");

			status.Step = "Формирование исторических данных о наработках";

			logService.AddLogAction(LogAction.ToirCustomMethod, "Формирование исторических данных о наработках");

			status.SetRange(0, flights.Length);
			status.SetProgress(0);
			var curFlight = 0;

			// Each flight is delivered independently onto the structure at its own start date,
			// rather than being chained on a previous flight's tree. Commit runs after each
			// flight's save, inside the try block.
			foreach (var flight in flights)
			{
				try
				{
					// Warnings are cleared at the start of every flight, so the Warnings checked
					// after saving belong to this flight only.
					_deliverCertificateLoadRepository.ClearWarnings();
					var date = flight.StartDate;
					var fieldsInfo = CalculateDeliveredFields(flight);
					var aircraftWithData = _deliverCertificateLoadRepository.GetStructureAtDate(flight.Target, date);
					var root = GetStructureAndDischarges(aircraftWithData.Item2, aircraftWithData.Item1);
					var newRoot = DeliverFlightCertificate(root, flight, aircraftWithData.Item1, fieldsInfo, false, false);
					UpdateResources(newRoot, aircraftWithData.Item1, date);
					UpdateRemainders(newRoot, aircraftWithData.Item1, date);
					var values = GetValuesToSave(newRoot, flight, date, SaveOperation.CreateHistoricalDischarges);
					_deliverCertificateSaveRepository.SaveHistoricalDischarges(flight, values);
					_flightCertificateRepository.Commit();
					if(_deliverCertificateLoadRepository.Warnings.Any())
						errors.AddRange(_deliverCertificateLoadRepository.Warnings);
				}
				catch (Exception e)
				{
					var msg = $"Рейс {flight.Target.Name} от {flight.StartDate} : {e.GetType()} | {e.Message}";
					addError(msg);
				}

				// Progress switches to determinate after the first flight and counts flights
				// handled, including those that failed.
				status.Indeterminate = false;
				status.SetProgress(++curFlight);
			}

			logService.AddLogAction(LogAction.ToirCustomMethod, "Завершено формирование исторических данных о наработках");

			status.Indeterminate = true;
			status.Step = "Очистка актуальных данных о наработках";

			logService.AddLogAction(LogAction.ToirCustomMethod, "Очистка актуальных данных о наработках");

			try
			{
				// Actual rows are cleared only after the historical stage, and a failure here
				// stops the run before any new actual rows are computed.
				_deliverCertificateSaveRepository.ClearActualDischarges();
			}
			catch (Exception e)
			{
				var msg = $"Актуальные данные о наработках (при их удалении): {e.GetType()} | {e.Message}";
				addError(msg);
				return errors;
			}

			logService.AddLogAction(LogAction.ToirCustomMethod, "Завершена очистка актуальных данных о наработках");

			status.Step = "Получение текущих составов объектов ТОиР";

			logService.AddLogAction(LogAction.ToirCustomMethod, "Получение текущих составов объектов ТОиР");

			var currentDate = DateTime.Now;
			IDeliverCertificateData aircraftsData;
			IDetailPlacement[] placements;
			try
			{
				// Returns one shared data object plus the root placements of all current
				// structures; each placement is processed on its own below.
				var d = _deliverCertificateLoadRepository.GetAllStructuresActual(currentDate);
				aircraftsData = d.Item1;
				placements = d.Item2.ToArray();
			}
			catch (Exception e)
			{
				var msg = $"Текущие составы ВС: {e.GetType()} | {e.Message}";
				addError(msg);
				return errors;
			}

			logService.AddLogAction(LogAction.ToirCustomMethod, "Завершено получение текущих составов объектов ТОиР");

			status.Step = "Формирование актуальных данных о наработках";

			logService.AddLogAction(LogAction.ToirCustomMethod, "Формирование актуальных данных о наработках");

			var actualValues = new List<Dalritor.Toir.Entities.Lite.CalculatedCounterTotalValue>();

			status.SetRange(0, placements.Length);
			status.SetProgress(0);
			status.Indeterminate = false;
			var curPlacement = 0;

			foreach (var placement in placements)
			{
				// The value before the increment is passed, so progress reads 0 for the first
				// placement and placements.Length - 1 for the last.
				status.SetProgress(curPlacement++);
				try
				{
					var root = GetStructureAndDischarges(placement, aircraftsData);
					ZeroPprByRepairs(root, aircraftsData, currentDate);
					UpdateResources(root, aircraftsData, currentDate);
					UpdateRemainders(root, aircraftsData, currentDate);
					// Rows from all placements are gathered into one list and saved together in a
					// single call after the loop.
					actualValues.AddRange(GetValuesToSave(root, null, currentDate, SaveOperation.UpdateActualDischarges));
				}
				catch (Exception e)
				{
					var msg = $"Место в составе {placement} : {e.GetType()} | {e.Message}";
					addError(msg);
				}
			}

			logService.AddLogAction(LogAction.ToirCustomMethod, "Завершено формирование актуальных данных о наработках");

			status.Indeterminate = true;
			status.Step = "Сохранение актуальных данных о наработках";

			logService.AddLogAction(LogAction.ToirCustomMethod, "Сохранение актуальных данных о наработках");

			try
			{
				// A failed save is recorded without returning, so UpdateActualDischarges below
				// still runs.
				_deliverCertificateSaveRepository.SaveActualDischarges(actualValues);
			}
			catch (Exception e)
			{
				var msg = $"Актуальные данные о наработках (при их сохранении): {e.GetType()} | {e.Message}";
				addError(msg);
			}
			
			logService.AddLogAction(LogAction.ToirCustomMethod, "Завершено сохранение актуальных данных о наработках");

			status.Step = "Вычисление рассчитываемых при сохранении полей актуальных данных о наработках";

			logService.AddLogAction(LogAction.ToirCustomMethod, "Вычисление рассчитываемых при сохранении полей актуальных данных о наработках");

			try
			{
				_deliverCertificateSaveRepository.UpdateActualDischarges();
			}
			catch (Exception e)
			{
				var msg = $"Актуальные данные о наработках (при их обновлении): {e.GetType()} | {e.Message}";
				addError(msg);
			}

			logService.AddLogAction(LogAction.ToirCustomMethod, "Завершено вычисление рассчитываемых при сохранении полей актуальных данных о наработках");

			status.Step = "Завершено";
			return errors;
		}

		/// <summary>
		/// For every node, replaces each TotalPpr with the zero of its value type when a latest
		/// repair date is known and the value is not dated after it. For example, a value dated 1
		/// March with a repair finished on 5 March becomes zero, while a value dated 10 March is
		/// kept. A detail's LastRepairDate later than now is ignored.
		/// </summary>
		private static void ZeroPprByRepairs(DetailWithWorkTimeInfo root, IDeliverCertificateData toirObjectsData, DateTime now)
		{
			foreach (var detailData in root.FlattenTree(n => n.Children))
			{
				var detailLastRepairDate = detailData.Placement.Detail.LastRepairDate;
				if (detailLastRepairDate > now)
				{
					detailLastRepairDate = null;
				}
				var latestRepair = toirObjectsData.GetLatestRepairBeforeDateForDetail(detailData.Detail);

				foreach (var totalValueInfo in detailData.TotalValueInfos)
				{
					var latestRepairDate = GetLatestRepairDate(latestRepair, detailLastRepairDate);
					totalValueInfo.TotalPpr = GetPprValueAdjustedByRepairs(totalValueInfo.TotalPpr, totalValueInfo.DateTime, latestRepairDate);
				}
			}
		}

		/// <summary>
		/// Chooses which rows GetValuesToSave keeps and how the caller saves them.
		/// </summary>
		private enum SaveOperation
		{
			CreateHistoricalDischarges,
			UpdateActualDischarges,
			IncrementActualDischarges
		}

		/// <summary>
		/// Emits one row for each counter value of each node in the flattened tree, all stamped
		/// with the given date and flight (null for actual rows). Only IncrementActualDischarges
		/// filters, dropping calendar counters and counters whose type is not Increment. Resources
		/// come from the fields UpdateResources filled in; the PPR resource is not stored as a
		/// separate column here.
		/// </summary>
		private static List<Dalritor.Toir.Entities.Lite.CalculatedCounterTotalValue> GetValuesToSave(
			DetailWithWorkTimeInfo root, IFlight flight, DateTime date, SaveOperation saveOperation)
		{
			var rootFlattened = root.FlattenTree(n => n.Children);
			var values = new List<Dalritor.Toir.Entities.Lite.CalculatedCounterTotalValue>();

			foreach (var detailData in rootFlattened)
			{
				var detail = detailData.Detail;
				foreach (var valueInfo in detailData.TotalValueInfos)
				{
					var counter = valueInfo.Counter;
					var counterKind = counter.CounterClass;

					if (saveOperation == SaveOperation.IncrementActualDischarges && (counterKind.IsCalendar || counterKind.CounterType !=
						    CounterType.Increment)) continue;

					values.Add(new Dalritor.Toir.Entities.Lite.CalculatedCounterTotalValue
					           {
						           Counter = counter,
						           Detail = detail,
						           DateTime = date,
						           TotalSne = valueInfo.TotalSne,
						           TotalPpr = valueInfo.TotalPpr,
						           TotalGuarantee = valueInfo.TotalGuarantee,

						           RemainderSne = valueInfo.RemainderSne,
						           RemainderPpr = valueInfo.RemainderPpr,
						           RemainderGuarantee = valueInfo.RemainderGuarantee,

						           Flight = flight,
						           ResourceAssigned = valueInfo.ResourceSne,
						           ResourceBeforeFirstRepair = valueInfo.ResourceBeforeFirstRepair,
						           ResourceBetweenRepair = valueInfo.ResourceBetweenRepairs,
						           ResourceGuarantee = valueInfo.ResourceGuarantee,

						           Increment = valueInfo.Increment
					           });
				}
			}

			return values;
		}

		#region UpdateRemainders

		/// <summary>
		/// Fills in the remainders, and for calendar counters the totals as well. Calendar counters
		/// are measured from a start date chosen by their calendar type. Other counters get their
		/// remainder as resource minus total. A remainder is computed only when the resource has a
		/// value and is not cancelled, so UpdateResources must have run first.
		/// </summary>
		private void UpdateRemainders(DetailWithWorkTimeInfo root, IDeliverCertificateData aircraftData, DateTime date)
		{
			var rootFlattened = root.FlattenTree(n => n.Children);

			foreach (var detailData in rootFlattened)
			{
				var detail = detailData.Detail;

				// A LastRepairDate later than the evaluation date is treated as no repair; a null
				// LastRepairDate compares as false and stays null.
				var detailLastRepairDate = detail.LastRepairDate > date ? null : detail.LastRepairDate;
				var latestRepairDate = GetLatestRepairDate(aircraftData.GetLatestRepairBeforeDateForDetail(detail), detailLastRepairDate);

				foreach (var valueInfo in detailData.TotalValueInfos)
				{
					var counter = valueInfo.Counter;
					if (counter.CounterClass.IsCalendar)
					{
						// Calendar counters must use the years-duration value type; any other type
						// is logged and the counter is skipped, leaving its values as they were.
						if (!ReferenceEquals(counter.CounterClass.ValueType, YearsDurationValue.ValueType))
						{
							var msg = $"Ошибка при разносе наработок для детали {detail.Name}, счётчик {counter.Name}. " +
								$"У календарного счётчика должен быть тип \"Продолжительность в годах\"";
							Log(msg);
							continue;
						}

						var calendarErrorMessage = $"Ошибка при разносе наработок для детали {detail.Name}, счётчик {counter.Name}. ";
						YearsDuration totalSmp = null;
						YearsDuration totalOts = null;
						YearsDuration totalGuarantee = null;
						YearsDuration resourceSmp = null;
						YearsDuration resourceOts = null;
						YearsDuration resourceGuarantee = null;
						Dalritor.Toir.Interfaces.Entity.CalendarCounterType calendarCounterType = counter.CounterClass.CalendarCounterType;
						DateTime? startDate;
						// The start date depends on the calendar type: service start, production
						// date, or this placement's install date. An unknown type is logged and
						// the counter is skipped.
						switch (calendarCounterType)
						{
							case Dalritor.Toir.Interfaces.Entity.CalendarCounterType.FromServiceStartDate:
								startDate = detail.ServiceStartDate;
								break;
							case Dalritor.Toir.Interfaces.Entity.CalendarCounterType.FromProductionDate:
								startDate = detail.ProductionDate;
								break;
							case Dalritor.Toir.Interfaces.Entity.CalendarCounterType.FromInstallDate:
								startDate = detailData.Placement.InstallDate;
								break;
							default:
								calendarErrorMessage += "Алгоритм разноса не умеет работать со счётчиками такого типа";
								Log(calendarErrorMessage);
								continue;
						}

						if (counter.CountSne)
						{
							// The SNE total is the time elapsed from the start date to the given
							// date. The remainder is the time from that date to the start date
							// plus the assigned resource.
							totalSmp = GetOperatingPeriod(startDate, date);
							resourceSmp = GetRemainingOperationgPeriod(startDate, date, valueInfo.ResourceSne);
						}

						if (counter.CountPpr)
						{
							totalOts = GetOperatingPeriod(latestRepairDate, date);
							// The PPR total counts only from the latest repair and is null when
							// there is none. The PPR remainder falls back to the start date, so an
							// unrepaired detail counts its between-repair resource from the start
							// date.
							resourceOts = GetRemainingOperationgPeriod(latestRepairDate ?? startDate, date, valueInfo.ResourcePpr);
						}

						if (counter.CountGuarantee)
						{
							totalGuarantee = GetOperatingPeriod(detail.GuaranteeStartDate, date);
							resourceGuarantee = GetRemainingOperationgPeriod(detail.GuaranteeStartDate, date, valueInfo.ResourceGuarantee);
						}

						// Totals and remainders are converted in separate try blocks, so an
						// overflow in the totals still lets the remainders be set. Within one
						// block, the assignments made before the failing one stay in place.
						try
						{
							valueInfo.TotalSne = YearsDurationValue.FromYearsDuration(totalSmp);
							valueInfo.TotalPpr = YearsDurationValue.FromYearsDuration(totalOts);
							valueInfo.TotalGuarantee = YearsDurationValue.FromYearsDuration(totalGuarantee);
						}
						catch (ArgumentOutOfRangeException)
						{
							var msg = $"Ошибка при разносе наработок для детали {detail.Name}, счётчик {counter.Name}. Время работы получается более 999 лет.";
							Log(msg);
						}

						try
						{
							valueInfo.RemainderSne = YearsDurationValue.FromYearsDuration(resourceSmp);
							valueInfo.RemainderPpr = YearsDurationValue.FromYearsDuration(resourceOts);
							valueInfo.RemainderGuarantee = YearsDurationValue.FromYearsDuration(resourceGuarantee);
						}
						catch (ArgumentOutOfRangeException)
						{
							var msg = $"Ошибка при разносе наработок для детали {detail.Name}, счётчик {counter.Name}. Остаток получается более 999 лет.";
							Log(msg);
						}
					}
					else
					{
						if (counter.CountSne)
						{
							// A missing, valueless or cancelled resource leaves RemainderSne
							// untouched instead of clearing it.
							if (valueInfo.ResourceSne?.Value != null && valueInfo.ResourceSne.Action != ResourceAction.Cancel)
							{
								valueInfo.RemainderSne = valueInfo.ResourceSne.Value.Subtract(valueInfo.TotalSne);
							}
						}

						if (counter.CountPpr)
						{
							if (valueInfo.ResourcePpr?.Value != null && valueInfo.ResourcePpr.Action != ResourceAction.Cancel)
							{
								// PPR is counted from the last repair only when the detail has a
								// repair number and a known repair date; otherwise the SNE total
								// is used. For example, a PPR resource of 1000 with TotalSne 700
								// and RepairNumber 0 gives a remainder of 300.
								var totalOts = detail.RepairNumber > 0 && latestRepairDate != null
									               ? valueInfo.TotalPpr
									               : valueInfo.TotalSne;
								valueInfo.RemainderPpr = valueInfo.ResourcePpr.Value.Subtract(totalOts);
							}
						}

						if (counter.CountGuarantee)
						{
							if (valueInfo.ResourceGuarantee?.Value != null && valueInfo.ResourceGuarantee.Action != ResourceAction.Cancel)
							{
								valueInfo.RemainderGuarantee = valueInfo.ResourceGuarantee.Value.Subtract(valueInfo.TotalGuarantee);
							}
						}
					}
				}
			}
		}

		private void Log(string message)
		{
			_logService.AddLogAction(LogAction.ToirCustomMethod, message);
		}

		/// <summary>
		/// Returns null for a missing start date or for a difference that YearsDuration rejects as
		/// out of range. Time of day is dropped from both dates before the difference is taken.
		/// </summary>
		private static YearsDuration GetOperatingPeriod(DateTime? startDate, DateTime currentDate)
		{
			if(!startDate.HasValue) return null;

			try
			{
				return YearsDuration.Difference(currentDate.Date, startDate.Value.Date);
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
		}

		/// <summary>
		/// The end of the resource is the start date plus the resource duration, and the result is
		/// the span from the current date to that end. A missing start, missing or cancelled
		/// resource, or an out-of-range result gives null. The cast expects a YearsDurationValue,
		/// and only ArgumentOutOfRangeException is caught.
		/// </summary>
		private static YearsDuration GetRemainingOperationgPeriod(DateTime? startDate, DateTime currentDate, IResource resource)
		{
			if (!startDate.HasValue || resource?.Value == null || resource.Action == ResourceAction.Cancel) return null;

			try
			{
				return YearsDuration.Difference(startDate.Value.Date + ((YearsDurationValue) resource.Value).Value, currentDate.Date);
			}
			catch (ArgumentOutOfRangeException)
			{
				return null;
			}
		}

		#endregion

		#region UpdateResources

		/// <summary>
		/// Starts the recursion at the root with nothing inherited.
		/// </summary>
		private static void UpdateResources(DetailWithWorkTimeInfo root, IDeliverCertificateData aircraftData, DateTime date)
		{
			UpdateResources(root, aircraftData, Enumerable.Empty<IResource>(), date);
		}

		/// <summary>
		/// Walks the tree top-down. Each node merges its own resources, those of its standard
		/// detail and those passed from its parent, and the merged set is then handed to its
		/// children, so resources flow down the structure.
		/// </summary>
		private static void UpdateResources(DetailWithWorkTimeInfo branchRoot, IDeliverCertificateData aircraftData, IEnumerable<IResource> inheritedResources, DateTime date)
		{
			var detail = branchRoot.Detail;
			var resources = GetMergedResources(aircraftData, inheritedResources, detail);
			// у военных изделий могут быть пустые даты ремонта, поэтому определяем по номеру ремонта
			var isBeforeFirstRepair = detail.RepairNumber == 0;

			if (!isBeforeFirstRepair)
			{
				var detailLastRepairDate = detail.LastRepairDate > date ? null : detail.LastRepairDate;
				isBeforeFirstRepair = GetLatestRepairDate(aircraftData.GetLatestRepairBeforeDateForDetail(detail), detailLastRepairDate) == null;
			}

			SetResources(branchRoot, resources, isBeforeFirstRepair);

			foreach (var node in branchRoot.Children)
			{
				UpdateResources(node, aircraftData, resources, date);
			}
		}

		/// <summary>
		/// Groups the resources by counter class Uid and, for each counter value, takes the first
		/// resource of each kind. The PPR resource is the before-first-repair one when the detail
		/// is before its first repair and such a resource exists; otherwise it is the
		/// between-repair one, which may be null.
		/// </summary>
		private static void SetResources(DetailWithWorkTimeInfo node, IEnumerable<IResource> resources, bool isBeforeFirstRepair)
		{
			var dictionary = resources
				.GroupBy(_ => ((IUniqueIdentifiable) _.CounterClass)?.Uid)
				.ToDictionary(g => g.Key, g => g.ToList());
			foreach (var valueInfo in node.TotalValueInfos)
			{
				var counterUid = ((IUniqueIdentifiable) valueInfo.Counter.CounterClass)?.Uid;
				var curResources = dictionary.ContainsKey(counterUid)
					                   ? dictionary[counterUid]
					                   : new List<IResource>();
				var resourceSne = curResources.FirstOrDefault(r => r.ResourceKind == ResourceKind.Assigned);
				valueInfo.ResourceSne = resourceSne;
				var resourceBeforeFirstRepair = curResources.FirstOrDefault(r => r.ResourceKind == ResourceKind.BeforeFirstRepair);
				valueInfo.ResourceBeforeFirstRepair = resourceBeforeFirstRepair;
				var resourceBetweenRepairs = curResources.FirstOrDefault(r => r.ResourceKind == ResourceKind.BetweenRepair);
				valueInfo.ResourceBetweenRepairs = resourceBetweenRepairs;

				// For example, a detail with RepairNumber 0 that has both a before-first-repair
				// and a between-repair resource uses the before-first-repair one and sets the
				// flag. With only a between-repair resource, that one is used and the flag is
				// false.
				var isBeforeFirstRepairPpr = isBeforeFirstRepair && resourceBeforeFirstRepair != null;
				var resourcePpr = isBeforeFirstRepairPpr
					                  ? resourceBeforeFirstRepair
					                  : resourceBetweenRepairs;
				valueInfo.ResourcePpr = resourcePpr;
				valueInfo.IsPprResourceHasBeforeFirstRepairType = isBeforeFirstRepairPpr;

				var resourceGuarantee = curResources.FirstOrDefault(r => r.ResourceKind == ResourceKind.Guarantee);
				valueInfo.ResourceGuarantee = resourceGuarantee;
			}
		}

		/// <summary>
		/// Builds the set in order: the detail's own resources, then its standard detail's, then
		/// the inherited ones. Because a HashSet ignores additions that its comparer treats as
		/// equal, an earlier source wins over a later one.
		/// </summary>
		private static HashSet<IResource> GetMergedResources(IDeliverCertificateData aircraftData, IEnumerable<IResource> inheritedResources, IDetail detail)
		{
			var detailResources = aircraftData.GetResourcesForDetail(detail);
			// ресурсы устанавливаются в справочнике стандартных изделий
			var standardResources = detail.StandardDetail == null
				                        ? Enumerable.Empty<IResource>()
				                        : aircraftData.GetResourcesForStandardDetail(detail.StandardDetail);
			var hashset = new HashSet<IResource>(detailResources, _resourceByClassComparer);
			hashset.AddRange(standardResources);
			hashset.AddRange(inheritedResources);

			return hashset;
		}

		private static readonly ResourceCounterClassComparer<IResource> _resourceByClassComparer = new ResourceCounterClassComparer<IResource>();

		#endregion

		/// <summary>
		/// Walks from the given placement up through its parents, including the placement itself.
		/// It returns the first placement whose standard detail declares a counter of the same
		/// class with Individual inheritance, or null at the top. The returned placement's standard
		/// placement identifies which certificate fields apply.
		/// </summary>
		private IDetailPlacement FindParentWithIndividualCounter(IDetailPlacement realPlacement, ICounter counter, IDeliverCertificateData data)
		{
			for (; realPlacement != null; realPlacement = realPlacement.Parent)
			{
				if (realPlacement.Detail.StandardDetail != null &&
				    data.GetCountersForStandardDetail(realPlacement.Detail.StandardDetail).Any(
					    с => Equals(с.CounterClass, counter.CounterClass) && с.Inheritance == CounterInheritance.Individual))
				{
					return realPlacement;
				}
			}

			return null;
		}

		/// <summary>
		/// Combines the detail's own repair date with the finish date of the latest repair process;
		/// either may be null, and both are passed to DateTimeHelper.MaxDateTime.
		/// </summary>
		private static DateTime? GetLatestRepairDate(IProcess latestRepair, DateTime? repairDate)
		{
			var latestRepairDate = latestRepair?.EffectiveFinishDate;

			return DateTimeHelper.MaxDateTime(repairDate, latestRepairDate);
		}

		/// <summary>
		/// Keeps the PPR value when there is no repair date, or when the value is dated after the
		/// repair; otherwise it returns zero of the same type. For example, a value dated 2 June
		/// with a repair on 1 June is kept, and one dated 31 May becomes zero. A null value stays
		/// null.
		/// </summary>
		private static IValue GetPprValueAdjustedByRepairs(IValue basePprValue, DateTime? dateOfBasePprValue, DateTime? latestRepairDate)
		{
			if (basePprValue == null) return null;

			return latestRepairDate == null || dateOfBasePprValue > latestRepairDate ? basePprValue : basePprValue.ValueType.Zero;
		}

		/// <summary>
		/// Builds a new list of counter values for one node after one flight, each dated at the
		/// flight's start date. Counters that cannot be resolved are logged and left out of the
		/// list, so the node loses that entry from then on.
		/// </summary>
		private List<TotalValueInfo> CreateDeliveredValues(DetailWithWorkTimeInfo oldNode, IFlight flight, IDeliverCertificateData aircraftData, List<IWorkCertificateField> fieldsInfo,
			bool revertData, bool checkRepairs)
		{
			var newTotalValueInfos = new List<TotalValueInfo>(oldNode.TotalValueInfos.Count);
			var date = flight.StartDate;
			var detailPlacement = oldNode.Placement;
			var detail = detailPlacement.Detail;

			var detailLastRepairDate = detail.LastRepairDate > date ? null : detail.LastRepairDate;
			var latestRepair = aircraftData.GetLatestRepairBeforeDateForDetail(detail);
			// True only when a latest repair exists and finished after the flight date; a null
			// finish date makes the lifted comparison false.
			var repairDoneAfterDate = latestRepair?.EffectiveFinishDate > date;
			var latestRepairDate = GetLatestRepairDate(latestRepair, detailLastRepairDate);
			// Increment counters use this function, so the same code adds a flight on delivery and
			// subtracts it on revert.
			Func<IValue, IValue, IValue> calculationFunc = revertData ? (Func<IValue, IValue, IValue>) ValueHelper.Subtract : ValueHelper.Add;
			foreach (var valueInfo in oldNode.TotalValueInfos)
			{
				var counter = valueInfo.Counter;
				var newValueInfo = new TotalValueInfo {Counter = counter, DateTime = date};
				var counterKind = counter.CounterClass;
				if (counterKind.IsCalendar)
				{
					// On revert, calendar counters get only the counter and the date, with no
					// increment or totals; their totals are recomputed later by UpdateRemainders.
					if (!revertData)
					{
						DateTime? startDate;
						switch (counterKind.CalendarCounterType)
						{
							case Dalritor.Toir.Interfaces.Entity.CalendarCounterType.FromServiceStartDate:
								startDate = detail.ServiceStartDate;
								break;
							case Dalritor.Toir.Interfaces.Entity.CalendarCounterType.FromProductionDate:
								startDate = detail.ProductionDate;
								break;
							case Dalritor.Toir.Interfaces.Entity.CalendarCounterType.FromInstallDate:
								startDate = detailPlacement.InstallDate;
								break;
							default:
								var msg = $"Ошибка при разносе наработок для детали {detail.Name}, счётчик {counter.Name}. Алгоритм разноса не умеет работать со счётчиками такого типа";
								Log(msg);
								continue;
						}

						// The increment is measured from the later of the counter's start date and
						// the previous value's date up to the flight date. For example, a previous
						// value on 1 January, an install date of 1 March and a flight on 1 April
						// give the span from 1 March to 1 April. A missing previous date makes
						// GetOperatingPeriod return null.
						var operatingStartDate = startDate.HasValue && startDate.Value >= valueInfo.DateTime ? startDate : valueInfo.DateTime;
						try
						{
							var newResourceUsed = GetOperatingPeriod(operatingStartDate, newValueInfo.DateTime);
							newValueInfo.Increment = YearsDurationValue.FromYearsDuration(newResourceUsed);
						}
						catch (ArgumentOutOfRangeException)
						{
							var msg = $"Ошибка при разносе наработок для детали {detail.Name}, счётчик {counter.Name}. Время работы получается более 999 лет.";
							Log(msg);
						}
					}

					newTotalValueInfos.Add(newValueInfo);
				}
				else
				{
					// каждый отдельный счётчик, ищем справку либо в этом месте, либо выше
					var parentDetailPlacement = FindParentWithIndividualCounter(detailPlacement, counter, aircraftData);
					if (parentDetailPlacement == null)
					{
						var msg = $"Ошибка при разносе наработок для детали {detail.Name}, счётчик {counter.Name}. Cчётчику не от кого наследоваться.";
						Log(msg);
						continue;
					}
					switch (counterKind.CounterType)
					{
						case CounterType.Increment:
							// A field matches when its counter class equals the counter's class
							// and its path equals the standard placement of the placement that
							// owns the individual counter.
							var value = fieldsInfo.FirstOrDefault(f => EquatableHelper.Equals<ICounterClass>(f.StandardField.CounterClass, counterKind) && EquatableHelper.Equals<IStandardPlacement>(f.StandardField.Path, parentDetailPlacement.StandardPlacement));
							if (value == null)
							{
								var msg = $"Ошибка при разносе наработок для детали {detail.Name}, счётчик {counter.Name}. В справке не найдено поле для счётчика.";
								Log(msg);
								continue;
							}
							if (value.StandardField.FieldType != WorkCertificateFieldType.Increment)
							{
								var msg = $"Ошибка при разносе наработок для детали {detail.Name}, счётчик {counter.Name}. Не совпадает тип счётчика.";
								Log(msg);
								continue;
							}
							var increment = value.Value;
							newValueInfo.Increment = increment;
							// A repair finished after the flight date (with checkRepairs) keeps
							// the old PPR total. A repaired detail with a known date applies the
							// increment to the repair-adjusted PPR. Otherwise TotalPpr is left
							// null.
							if (counter.CountPpr)
							{
								if (checkRepairs && repairDoneAfterDate)
								{
									newValueInfo.TotalPpr = valueInfo.TotalPpr;
								}
								else if (detail.RepairNumber > 0 && latestRepairDate != null)
								{
									var pprIncrementAdjustedByRepairs = GetPprValueAdjustedByRepairs(valueInfo.TotalPpr, valueInfo.DateTime, latestRepairDate);
									newValueInfo.TotalPpr = calculationFunc(pprIncrementAdjustedByRepairs, increment);
								}
							}
							if (counter.CountSne)
							{
								newValueInfo.TotalSne = calculationFunc(valueInfo.TotalSne, increment);
							}

							if (counter.CountGuarantee)
							{
								newValueInfo.TotalGuarantee = calculationFunc(valueInfo.TotalGuarantee, increment);
							}
							break;

						// Total counters carry absolute values in the certificate. A revert copies
						// the previous totals unchanged, while a delivery reads the SNE, PPR and
						// guarantee fields for the owning placement.
						case CounterType.Total:
							if (revertData)
							{
								newValueInfo.TotalSne = valueInfo.TotalSne;
								newValueInfo.TotalPpr = valueInfo.TotalPpr;
								newValueInfo.TotalGuarantee = valueInfo.TotalGuarantee;
							}
							else
							{
								var totalSneField = fieldsInfo.FirstOrDefault(f => EquatableHelper.Equals<ICounterClass>(f.StandardField.CounterClass, counterKind) &&
								                                                     EquatableHelper.Equals<IStandardPlacement>(f.StandardField.Path, parentDetailPlacement.StandardPlacement) &&
								                                                     f.StandardField.FieldType == WorkCertificateFieldType.TotalSne);
								var totalPprField = fieldsInfo.FirstOrDefault(field =>
								                                              EquatableHelper.Equals<ICounterClass>(field.StandardField.CounterClass, counterKind) &&
								                                              EquatableHelper.Equals<IStandardPlacement>(field.StandardField.Path, parentDetailPlacement.StandardPlacement) &&
								                                              field.StandardField.FieldType == WorkCertificateFieldType.TotalPpr);
								var totalGuaranteeField = fieldsInfo.FirstOrDefault(field =>
								                                                    EquatableHelper.Equals<ICounterClass>(field.StandardField.CounterClass, counterKind) &&
								                                                    EquatableHelper.Equals<IStandardPlacement>(field.StandardField.Path, parentDetailPlacement.StandardPlacement) &&
								                                                    field.StandardField.FieldType == WorkCertificateFieldType.TotalGuarantee);

								// PPR-based values are used only when the detail is repaired with
								// a known date, the previous value is dated after that repair, and
								// no later repair is being held back by checkRepairs.
								var doApplyRepairs = !(checkRepairs && repairDoneAfterDate) && detail.RepairNumber > 0 && latestRepairDate != null && valueInfo.DateTime > latestRepairDate;
								// The increment comes from the first usable field: SNE, then PPR
								// when repairs apply, then guarantee. For example, a previous
								// TotalSne of 1200 and a field of 1250 give an increment of 50.
								// With no usable field, the increment stays null.
								if (totalSneField != null)
								{
									newValueInfo.Increment = ValueHelper.Subtract(totalSneField.Value, valueInfo.TotalSne);
								}
								else if (totalPprField != null && doApplyRepairs)
								{
									newValueInfo.Increment = ValueHelper.Subtract(totalPprField.Value, valueInfo.TotalPpr);
								}
								else if (totalGuaranteeField != null)
								{
									newValueInfo.Increment = ValueHelper.Subtract(totalGuaranteeField.Value, valueInfo.TotalGuarantee);
								}

								if (counter.CountSne)
								{
									// Without an SNE field, the total is carried forward by adding
									// the derived increment to the previous total.
									newValueInfo.TotalSne = totalSneField == null
										                        ? ValueHelper.Add(valueInfo.TotalSne, newValueInfo.Increment)
										                        : totalSneField.Value;
								}

								if (counter.CountPpr)
								{
									// A PPR field always wins. Otherwise a later repair under
									// checkRepairs keeps the old total, and a repaired detail adds
									// the increment to the repair-adjusted total; an unrepaired
									// detail gets no PPR total.
									if (totalPprField != null) newValueInfo.TotalPpr = totalPprField.Value;
									else if (checkRepairs && repairDoneAfterDate) newValueInfo.TotalPpr = valueInfo.TotalPpr;
									else if (detail.RepairNumber > 0 && latestRepairDate != null)
									{
										var pprIncrementAdjustedByRepairs = GetPprValueAdjustedByRepairs(valueInfo.TotalPpr, valueInfo.DateTime, latestRepairDate);
										newValueInfo.TotalPpr = ValueHelper.Add(pprIncrementAdjustedByRepairs, newValueInfo.Increment);
									}
								}

								if (counter.CountGuarantee)
								{
									newValueInfo.TotalGuarantee = totalGuaranteeField == null
										                              ? ValueHelper.Add(valueInfo.TotalGuarantee, newValueInfo.Increment)
										                              : totalGuaranteeField.Value;
								}
							}

							break;
					}

					newTotalValueInfos.Add(newValueInfo);
				}
			}
			return newTotalValueInfos;
		}

		/// <summary>Разносит справку рейса по дереву.</summary>
		/// <param name="root">Корень дерева структуры детали и долгоживущих деталей.</param>
		/// <param name="flight">Сведения о рейсе.</param>
		/// <param name="aircraftData">Впомогательные сведения для справки, такие как значения счётчиков и ремонты.</param>
		/// <param name="fieldsInfo">Значения полей справки.</param>
		/// <param name="revertData">Производить сложение (false) или вычитание (true)</param>
		/// <param name="checkRepairs">Учитывать ли ремонты, завершённые после даты рейса.</param>
		/// <returns>Новое дерево с разнесёнными значениями счётчиков.</returns>
		private DetailWithWorkTimeInfo DeliverFlightCertificate(DetailWithWorkTimeInfo root, IFlight flight, IDeliverCertificateData aircraftData, List<IWorkCertificateField> fieldsInfo,
			bool revertData, bool checkRepairs)
		{
			// Copies the tree so that the copy shares placements and, at first, the old value
			// lists; each copy node then gets a freshly built list, leaving the input tree
			// unchanged. Both trees are flattened, and nodes are paired by index, which relies on
			// the copy having the same shape as the input.
			var newRoot = GetShallowCopyOfTree(root);
			var oldNodes = root.FlattenTree(n => n.Children);
			var newNodes = newRoot.FlattenTree(n => n.Children);

			for (var i = 0; i < oldNodes.Count; i++)
			{
				newNodes[i].TotalValueInfos = CreateDeliveredValues(oldNodes[i], flight, aircraftData, fieldsInfo, revertData, checkRepairs);
			}

			return newRoot;
		}

		#region GetStructureAndDischarges

		/// <summary>
		/// Builds a node for a placement, with its children built recursively first. A detail
		/// without a standard detail gets an empty list of counter values. Otherwise each counter
		/// of the standard detail that has a counter class is seeded from its most recent stored
		/// value, and has null totals and a default date when none is stored.
		/// </summary>
		private static DetailWithWorkTimeInfo GetStructureAndDischarges(IDetailPlacement rootDetailPlacement, IDeliverCertificateData toirObjectsData)
		{
			var children = new List<DetailWithWorkTimeInfo>();
			foreach (var child in rootDetailPlacement.Children)
			{
				children.Add(GetStructureAndDischarges(child, toirObjectsData));
			}

			var newRoot = new DetailWithWorkTimeInfo
			              {
				              Placement = rootDetailPlacement,
				              Children = children,
				              TotalValueInfos = new List<TotalValueInfo>()
			              };

			var detail = rootDetailPlacement.Detail;

			if (detail.StandardDetail == null)
			{
				return newRoot;
			}

			// Values are sorted newest first, so the FirstOrDefault below picks the latest value
			// for each counter.
			var allValues = toirObjectsData.GetTotalValuesForDetail(detail).OrderByDescending(v => v.DateTime).ToList();

			foreach (ICounter counter in toirObjectsData.GetCountersForStandardDetail(detail.StandardDetail).Where(c => c.CounterClass != null))
			{
				var initialCounterValue = allValues.FirstOrDefault(value => counter.Equals(value.Counter));
				var newInitialCounterValue = new TotalValueInfo {Counter = counter};
				if (initialCounterValue != null)
				{
					newInitialCounterValue.TotalSne = initialCounterValue.TotalSne;
					newInitialCounterValue.TotalPpr = initialCounterValue.TotalPpr;
					newInitialCounterValue.TotalGuarantee = initialCounterValue.TotalGuarantee;
					newInitialCounterValue.DateTime = initialCounterValue.DateTime;
				}

				newRoot.TotalValueInfos.Add(newInitialCounterValue);
			}

			return newRoot;
		}

		#endregion

		/// <summary>
		/// Returns the certificate fields used for delivery. Plain standard fields marked for
		/// delivery are included, with an empty field when the flight has none. Formula fields are
		/// always included. Plain field values become named formula parameters, and formula results
		/// are written back to the repository when they differ or are missing.
		/// </summary>
		private List<IWorkCertificateField> CalculateDeliveredFields(IFlight flight)
		{
			var result = new List<IWorkCertificateField>();
			var fieldsInfo = _flightCertificateRepository.GetFieldsOfFlightCertificateWithStandardFields(flight).ToArray();
			// The certificate date and flight date are always available to formulas; a standard
			// field with the same name would overwrite them, because assignment below uses the
			// indexer.
			var calculationParameters = new Dictionary<string, Tuple<Type, object>>
			                            {
				                            {"ДатаСправки", new Tuple<Type, object>(typeof(DateTime), flight.Certificate.DateTime)},
				                            {"ДатаРейса", new Tuple<Type, object>(typeof(DateTime), flight.StartDate)}
			                            };
			var standardFields = _flightCertificateRepository.GetStandardFields(flight.Certificate.StandardCertificate);
			var standardFieldsStandardValues = new List<IStandardWorkCertificateField>();
			var standardFieldsFormulas = new List<IStandardWorkCertificateField>();
			foreach (var standardField in standardFields)
			{
				if (string.IsNullOrWhiteSpace(standardField.Formula))
				{
					standardFieldsStandardValues.Add(standardField);
				}
				else
				{
					standardFieldsFormulas.Add(standardField);
				}
			}

			foreach (var standardField in standardFieldsStandardValues)
			{
				var field = fieldsInfo.FirstOrDefault(f => UniqueIdentifiableHelper.Equals(f.StandardField, standardField));
				if (standardField.UsedInCertificateDelivery)
				{
					if (field != null)
					{
						result.Add(field);
					}
					else
					{
						result.Add(new WorkCertificateField {Flight = flight, StandardField = standardField, Value = null});
					}
				}
				// Every plain field becomes a parameter whether or not it is used for delivery; a
				// field missing from the flight enters as the zero of its value type.
				if (field != null)
				{
					calculationParameters[standardField.Name] = CreateCalculationParameter(standardField.CounterClass.ValueType,
						field.Value);
				}
				else
				{
					calculationParameters[standardField.Name] = CreateCalculationParameter(standardField.CounterClass.ValueType);
				}
			}

			foreach (var standardField in standardFieldsFormulas)
			{
				// If the calculation throws, the error is logged, and a valueType set before the
				// failure still leads to a null value being stored and returned. Only a failure
				// reading the value type skips the field.
				IValue value = null;
				IValueType valueType = null;
				try
				{
					valueType = standardField.CounterClass.ValueType;
					value = valueType.SystemTypeConverter.Convert(FomulaCalculator.CalculateFormula(calculationParameters, standardField.Formula));
				}
				catch (Exception e)
				{
					var msg = $"Рейс {flight.Target} {flight.StartDate}: ошибка при вычислении формулы для поля {standardField}: {e}";
					Log(msg);
				}

				if (valueType != null)
				{
					var field = fieldsInfo.FirstOrDefault(f => UniqueIdentifiableHelper.Equals(f.StandardField, standardField));
					if (field != null)
					{
						if (!Equals(value, field.Value))
						{
							_flightCertificateRepository.UpdateWorkCertificateField(field, value);
						}
					}
					else
					{
						_flightCertificateRepository.CreateWorkCertificateField(flight, standardField, value);
					}
					result.Add(new WorkCertificateField { Flight = flight, StandardField = standardField, Value = value });
				}
			}

			return result;
		}

		/// <summary>
		/// Converts a field value to the system type that formulas expect and pairs it with that
		/// type; a null value becomes the type's zero.
		/// </summary>
		private static Tuple<Type, object> CreateCalculationParameter(IValueType valueType, IValue fieldValue = null)
		{
			var obj = valueType.SystemTypeConverter.ConvertBack(fieldValue ?? valueType.Zero);

			return new Tuple<Type, object>(valueType.SystemType, obj);
		}

		/// <summary>
		/// Only the tree nodes are new; placements and value lists are shared with the original
		/// until DeliverFlightCertificate replaces the lists.
		/// </summary>
		private static DetailWithWorkTimeInfo GetShallowCopyOfTree(DetailWithWorkTimeInfo root)
		{
			return root.Clone(n => n.Children, (n, children) =>
			                                   new DetailWithWorkTimeInfo {Placement = n.Placement, Children = children, TotalValueInfos = n.TotalValueInfos});
		}
	}
}
