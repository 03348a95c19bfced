using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Entities.Controllers.SelectStandartCertificate;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.CertificateListViewer;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Controllers.CertificateListViewer
{
	/// <summary>
	/// Контроллер окна просмотра списка справок
	/// </summary>
	public class CertificateListViewerController : ICertificateListViewerController
	{
		private readonly ISecurityService _securityService;
		private readonly IEntityManager _entityManager;
		private readonly IDataStructService _dataStructService;
		private readonly ISelectStandartCertificateController _selectStandartCertificateController;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="securityService">Сервис безопасности БД</param>
		/// <param name="entityManager">Менеджер сущностей БД</param>
		/// <param name="dataStructService">Сервис данных приложения</param>
		/// <param name="selectStandartCertificateController">Контроллер окна "Выбор типовой справки"</param>
		public CertificateListViewerController(
			ISecurityService securityService,
			IEntityManager entityManager,
			IDataStructService dataStructService,
			ISelectStandartCertificateController selectStandartCertificateController)
		{
			_securityService = securityService;
			_entityManager = entityManager;
			_dataStructService = dataStructService;
			_selectStandartCertificateController = selectStandartCertificateController;
		}

		/// <summary>
		/// Получить справки
		/// </summary>
		/// <param name="standartCertificate">Типовая справка</param>
		/// <param name="aircraft">ВС</param>
		/// <param name="standardFields">Стандартные поля</param>
		/// <param name="timePeriodTypes">Текущий отработанный период</param>
		/// <returns>Список справок</returns>
		public List<CertificateModel> GetCertificates(SpravkaTipovaya standartCertificate, Aircraft aircraft, List<PoleTipovojSpravki> standardFields = null,
			TimePeriodTypeEnum timePeriodTypes = TimePeriodTypeEnum.All)
		{
			DateTime? startDate;
			DateTime? endDate;
			// Converts the period kind into optional bounds; a null bound leaves that side of the
			// date range open.
			TimePeriodTypes.GetPeriodDates(timePeriodTypes, out startDate, out endDate);
			return GetCertificates(standartCertificate, aircraft, standardFields, startDate, endDate);
		}

		/// <summary>
		/// Получить справки
		/// </summary>
		/// <param name="standartCertificate">Типовая справка</param>
		/// <param name="aircraft">ВС</param>
		/// <param name="standardFields">Стандартные поля</param>
		/// <param name="startDate">Дата с</param>
		/// <param name="endDate">Дата по</param>
		/// <returns>Список справок</returns>
		public List<CertificateModel> GetCertificates(SpravkaTipovaya standartCertificate, Aircraft aircraft, List<PoleTipovojSpravki> standardFields = null,
			DateTime? startDate = null, DateTime? endDate = null)
		{
			var flightEntityType = BaseDalritorModelEntity.GetEntityType<Rejs>(_dataStructService.GetModel());
			var fieldEntityType = BaseDalritorModelEntity.GetEntityType<PoleRealjnojSpravki>(_dataStructService.GetModel());

			// The certificate type is always required. Aircraft and date bounds are added only
			// when given, so a null aircraft matches all aircraft.
			var filter = Expression.Equal(Expression.EntityProperty("Tipovaya_spravka"), Expression.Constant(standartCertificate));

			if (aircraft != null)
			{
				filter &= Expression.Equal(Expression.EntityProperty("VS"), Expression.Constant(aircraft));
			}

			if (startDate != null)
			{
				// Both bounds are inclusive on the certificate date.
				filter &= Expression.MoreOrEqual(Expression.EntityProperty("Data"), Expression.Constant(startDate));
			}

			if (endDate != null)
			{
				filter &= Expression.LessOrEqual(Expression.EntityProperty("Data"), Expression.Constant(endDate));
			}

			// Newest certificates come first.
			var certificateOptions = new RetrieveOptions<Spravka>(_dataStructService.GetModel())
			{
				Filter = filter,
				OrderBy = new List<OrderByProperty>
				{
					new OrderByProperty(_dataStructService.GetModel().GetEntityType("Spravka").GetProperty("Data"), SortDirection.Descending),
				}
			};
			// The certificates load with their flights, and each flight loads with its actual
			// fields. The flightOptions and fieldOptions keys are used below to read these nested catalogs.
			var flightOptions = certificateOptions.AddCatalogToLoad(new RetrieveProperty(flightEntityType.GetProperty("Spravka_o_nalete"), certificateOptions), _securityService);
			var fieldOptions = flightOptions.AddCatalogToLoad(new RetrieveProperty(fieldEntityType.GetProperty("Rejs"), flightOptions) { LoadAllProperties = true }, _securityService);
			// Loads the "distributed" flag together with the certificate.
			certificateOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(_dataStructService.GetModel().GetEntityType("Spravka"), "Spravka_raznesena"));

			var flightCert = _entityManager.GetEntitiesEx(certificateOptions);
			var result = new List<CertificateModel>();

			// When no fields are passed, the type's fields are read, so the totals always cover
			// every requested field.
			var stdFields = standardFields ?? standartCertificate.GetFields().Cast<PoleTipovojSpravki>().ToList();
			foreach (var catalogCertificate in flightCert.Entities)
			{
				var cert = (Spravka)catalogCertificate.Entity;
				var certModel = new CertificateModel
				{
					Entity = cert,
					FieldsTotals = new Dictionary<PoleTipovojSpravki, IValue>()
				};

				// One sequence per flight, each holding the entities of that flight's actual
				// fields.
				var certFlights = catalogCertificate.Catalogs[flightOptions].Select(ent => ent.Catalogs[fieldOptions].Select(ce => ce.Entity));

				foreach (var standartField in stdFields)
				{
					IValue summSost = null;
					if (certFlights.Any())
					{
						// Increment counters are summed across flights. For example, flights with
						// 1.5 and 2.0 give 3.5.
						if (standartField.Spravochnik_schetchikov.CounterType == CounterType.Increment)
						{
							var currentFlight = certFlights.First().Cast<PoleRealjnojSpravki>()
								.FirstOrDefault(f => f.StandardField == standartField);
							if (currentFlight != null || certFlights.Skip(1).Any())
							{
								// The running total starts from the first flight's value, if it has
								// the field. Later flights without the field are skipped.
								summSost = currentFlight != null ? currentFlight.Value : null;
								foreach (var fly in certFlights.Skip(1))
								{
									var workFly = fly.Cast<PoleRealjnojSpravki>().FirstOrDefault(f => f.StandardField == standartField);
									if (workFly != null)
									{
										var val = workFly.Value;
										// A null total is replaced by the next value instead of
										// being added to.
										summSost = summSost != null ? summSost.Add(val) : val;
									}
								}
							}
						}
						else
						{
							// Non-increment counters take the largest non-null value over all
							// flights. For example, 120 and 135 give 135.
							var fly = certFlights
								.Select(p => p.Cast<PoleRealjnojSpravki>()
									.FirstOrDefault(f => f.StandardField == standartField && f.Value != null))
								.Where(field => field != null).ToList();

							if (fly.Any())
							{
								var pr = fly.Select(f => f.Value).ToList();
								if (pr.Any())
									summSost = pr.Max();
							}
						}
					}
					// A field with no flights or no values shows zero, so every field has a total.
					if (summSost == null)
					{
						summSost = new DecimalValue(0.0m);
					}

					// Dictionary.Add throws if the same standard field appears twice in the field
					// list.
					certModel.FieldsTotals.Add(standartField, summSost);
				}

				result.Add(certModel);
			}
			return result;
		}

		/// <summary>
		/// Получение справок стандартного формата (не необходимо ИСУ)
		/// </summary>
		/// <param name="standardCertificate">Типовая справка</param>
		/// <returns>Лист "стандартных" справок</returns>
		public List<PoleTipovojSpravki> GetStandardFields(SpravkaTipovaya standardCertificate)
		{
			var listProperty = new[] { "Spravochnik_schetchikov.Kalendarnij", "Spravochnik_schetchikov.Inkrement_Narabotka", "Spravochnik_schetchikov.Edinica_izmereniya.Tip_dannih" };

			return standardCertificate.GetFields(listProperty).Cast<PoleTipovojSpravki>().ToList();
		}

		/// <summary>
		/// Получение списка всех ВС
		/// </summary>
		/// <returns>Список экземпляров ВС</returns>
		public IEnumerable<Aircraft> GetAircrafts()
		{
			return _entityManager.GetEntities<Aircraft>();
		}

		#region Справки

		/// <summary>
		/// Возвращает новый экземпляр справки о налете
		/// </summary>
		/// <param name="aircraft">Текущий ВС</param>
		/// <returns>Новый экземпляр справки о налете</returns>
		private Spravka GetNewCertificate(Aircraft aircraft)
		{
			var newCert = _entityManager.CreateEntity<Spravka>();
			// A new certificate is dated now and starts as not distributed.
			newCert.Data = DateTime.Now;
			newCert.Spravka_raznesena = false;

			SpravkaTipovaya spravkaTipovaya = null;
			var standartCertificates = GetStandardCertificates(aircraft).ToList();
			// A standard certificate is preselected only when exactly one is available. With none
			// or several, it stays null for the user to choose.
			if (standartCertificates.Count == 1)
			{
				spravkaTipovaya = standartCertificates.First();
			}
			newCert.Tipovaya_spravka = spravkaTipovaya;
			newCert.VS = aircraft;
			return newCert;
		}

		/// <summary>
		/// Возвращает павильную справку о налете (существующиую или новую)
		/// </summary>
		/// <param name="entityId">Идентификатор справки</param>
		/// <param name="aircraft">Текущий ВС</param>
		/// <returns>Справка о налете</returns>
		public Spravka GetCertificate(UniqueIdentifierGuid entityId, Aircraft aircraft)
		{
			// если сделана новая справка, используем ее, иначе берем из БД
			// новую справку заполняем дефолтными значениями
			return entityId != null
				? _entityManager.GetEntity<Spravka>(entityId)
				: GetNewCertificate(aircraft);
		}

		#endregion

		public IEnumerable<SpravkaTipovaya> GetStandardCertificates(Aircraft aircraft)
		{
			var standardCertificateFields = new[] { "Name", "Forma_redaktirovaniya" };
			// With no aircraft, every standard certificate is returned, loading only the name and
			// edit form. Otherwise the choice is narrowed to the aircraft.
			if (aircraft == null)
			{
				var type = _dataStructService.GetModel().GetEntityType("Spravka_tipovaya");
				var options = new RetrieveOptions<SpravkaTipovaya>(_dataStructService.GetModel());
				foreach (var field in standardCertificateFields)
				{
					options.AddPropertyToLoad(new CombinedEntityPropertyInfo(type, field));
				}
				return _entityManager.GetEntities<SpravkaTipovaya>(options);
			}

			return _selectStandartCertificateController.GetStandardCertificatesForVs(aircraft, standardCertificateFields);
		}
	}
}
