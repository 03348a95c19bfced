/*
 * Builds the data the certificate editor shows and hands certificate delivery to algorithms
 * supplied by a factory. GetCertificateEditorModel, GetPastFlights and GetFutureFlights each
 * filter Rejs entities, ask the entity manager to load every matching flight together with a
 * catalog of the PoleRealjnojSpravki rows that reference it, and turn each flight into a
 * FlightModel through the flight controller, using the standard fields of the certificate's type.
 * Those standard fields come from GetStandardFields unless the caller passes a list in, which lets
 * one query serve several calls. The delivery methods pick a FullUpdate or Small algorithm, and
 * the full run goes through the long-operation executor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Threading.Tasks;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Helpers;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;
using ListExpressions = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;

namespace Dalritor.Toir.Entities.Controllers
{
    // ReSharper disable ArrangeAccessorOwnerBody
    public class CertificateEditorController : ICertificateEditorController
    {
        #region Dependencies

        #region AdditionalProperties

        /// <summary>
        /// Property paths loaded with each standard field for the editor model. The expression body
        /// builds a new array on every read, so a caller that changes the returned array does not
        /// affect later reads.
        /// </summary>
        public static string[] AdditionalProperties => new[]
        {
            "Name", "Spravochnik_schetchikov", "Spravochnik_schetchikov.Kalendarnij",
            "Spravochnik_schetchikov.Edinica_izmereniya",
            "Spravochnik_schetchikov.Edinica_izmereniya.Tip_dannih",
            "Spravochnik_schetchikov.Edinica_izmereniya.CanBeNegative", "Spravochnik_schetchikov.Inkrement_Narabotka"
        };

        #endregion

        /// <summary>
        /// Supplies the FullUpdate and Small delivery algorithms used by DeliverAllCertificates,
        /// DeliverCertificate and RevertCertificate.
        /// </summary>
        private readonly IDeliverCertificateAlgorithmFactory _deliverCertificateAlgorithmFactory;
        private readonly ISecurityService _securityService;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly ILogService _logService;
        /// <summary>
        /// Turns each loaded Rejs, the standard fields and that flight's field rows into a
        /// FlightModel; every flight list in this class goes through it.
        /// </summary>
        private readonly IFlightController _flightController;
        /// <summary>
        /// Runs the full delivery as a long operation and gives it a status callback.
        /// </summary>
        private readonly ILongOperationExecutor _longOperationExecutor;

        #endregion

        #region Constructors

        /// <summary>
        /// All seven services are stored as given, with no checks.
        /// </summary>
        public CertificateEditorController(IDeliverCertificateAlgorithmFactory deliverCertificateAlgorithmFactory,
            ISecurityService securityService, IEntityManager entityManager, IDataStructService dataStructService,
            ILogService logService, IFlightController flightController, ILongOperationExecutor longOperationExecutor)
        {
            _deliverCertificateAlgorithmFactory = deliverCertificateAlgorithmFactory;
            _securityService = securityService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _logService = logService;
            _flightController = flightController;
            _longOperationExecutor = longOperationExecutor;
        }

        #endregion

        #region Methods

        /// <summary> Get certificate editor model </summary>
        public CertificateEditorModel GetCertificateEditorModel(Spravka certificate,
            IEnumerable<PoleTipovojSpravki> standardFileds = null)
        {
            // Only certificate and Tipovaya_spravka are checked; StandardCertificate and VS are
            // dereferenced below without checks, so they must be set as well.
            if (certificate == null) throw new ArgumentNullException(nameof(certificate));
            if (certificate.Tipovaya_spravka == null)
                throw new EntityPropertyValueException("У справки не означено свойство \"Типовая справка\"");
            // MinDate never falls below DateTimeHelper.MinimumDateTimeInDalritor, so a standard
            // certificate with an earlier date still yields a date the editor accepts.
            var model = new CertificateEditorModel
            {
                MinDate = certificate.Tipovaya_spravka.DateTime > DateTimeHelper.MinimumDateTimeInDalritor
                    ? certificate.Tipovaya_spravka.DateTime
                    : DateTimeHelper.MinimumDateTimeInDalritor,
                IsDelivered = certificate.Spravka_raznesena,
                StandardCertificateUid = certificate.StandardCertificate.Uid,
                AircraftUid = certificate.VS.Uid,
                Uid = certificate.Uid,
            };
            // A list passed in is used as it is; otherwise the fields are loaded with the
            // AdditionalProperties paths, so the flight models get the related reference data too.
            var standartFields = standardFileds ?? GetStandardFields(certificate.StandardCertificate, AdditionalProperties).ToList();
            // Если это существующая справка, то ее рейсы тоже есть.
            if (!certificate.IsNew)
            {
                // Selects the flights whose Spravka_o_nalete is this certificate, that is the
                // flights already saved under it.
                var baseCertificateFilter = EntityFilter.Expression
                    .Equal(EntityFilter.Expression.EntityProperty("Spravka_o_nalete"), certificate);
                var certificateParameterEntityType = BaseDalritorModelEntity.GetEntityType<PoleRealjnojSpravki>(certificate.EntityType.Model);
                // Flights are ordered by StartDate descending, so the newest flight of the
                // certificate comes first in PresentFlights.
                var flightParameterOption = new RetrieveOptions<Rejs>(certificate.EntityType.Model)
                {
                    Filter = baseCertificateFilter,
                    OrderBy = new List<OrderByProperty>
                    {
                        new OrderByProperty(_dataStructService.GetModel().GetEntityType(nameof(Rejs)).GetProperty(nameof(Rejs.StartDate)), SortDirection.Descending)
                    },
                };
                var flightProperty = certificateParameterEntityType.GetProperty(nameof(PoleRealjnojSpravki.Rejs));
                // Registers a catalog over the Rejs property of PoleRealjnojSpravki, so each
                // returned flight carries the field rows that point to it, with all their
                // properties loaded; the returned key is what indexes f.Catalogs below.
                var catalogOptions =
                    flightParameterOption.AddCatalogToLoad(
                                             new RetrieveProperty(flightProperty, flightParameterOption)
                                             { LoadAllProperties = true }, _securityService);
                var presentFlights = _entityManager.GetEntitiesEx(flightParameterOption).Entities;
                // Each flight is paired with its own catalog rows, cast to PoleRealjnojSpravki,
                // and the list is built at once rather than left as a lazy query.
                model.PresentFlights = presentFlights
                    .Select(f => _flightController.GetFlightModel((Rejs)f.Entity, standartFields,
                        f.Catalogs[catalogOptions].Select(ent => ent.Entity).Cast<PoleRealjnojSpravki>())).ToList();
            }
            else
            {
                // A new certificate has no saved flights yet, so an empty list is set and callers
                // never see null.
                model.PresentFlights = new List<FlightModel>();
            }
            return model;
        }

        /// <summary>
        /// Returns up to five flights of the same aircraft that belong to other certificates of the
        /// same standard certificate and start strictly before dateTime, newest first.
        /// </summary>
        public IEnumerable<FlightModel> GetPastFlights(Spravka certificate, DateTime dateTime, IEnumerable<PoleTipovojSpravki> standartFieldsList = null, IEnumerable<Rejs> cerificateFlights = null)
        {
            // A missing certificate, standard certificate or aircraft gives an empty array instead
            // of an exception.
            if (certificate?.Tipovaya_spravka == null || certificate.VS == null) return new FlightModel[0];
            var tipovayaSpravka = certificate.Tipovaya_spravka;
            var vs = certificate.VS;
            var flightFilter = EntityFilter.Expression
                .Equal(EntityFilter.Expression.EntityProperty("Spravka_o_nalete.Tipovaya_spravka"), tipovayaSpravka)
                .And(EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Objekt_remonta"), vs))
                .And(EntityFilter.Expression.NotEqual(EntityFilter.Expression.EntityProperty("Spravka_o_nalete"), certificate))
                .And(EntityFilter.Expression.Less(EntityFilter.Expression.EntityProperty("StartDate"), dateTime));
            // Flights already shown in the editor are excluded by UID; only saved ones can match
            // stored rows, so new ones are dropped from the list, and when none are saved the In
            // clause is not added at all.
            if (cerificateFlights != null && cerificateFlights.Any(it => !it.IsNew))
            {
                flightFilter = flightFilter.And(
                    EntityFilter.Expression.Not(EntityFilter.Expression.In(EntityFilter.Expression.EntityProperty("UID"),
                        cerificateFlights.Where(it => !it.IsNew))));
            }

            // The Rejs property of the field row type is the link used to load each flight's field
            // rows.
            var flightProperty = BaseDalritorModelEntity.GetEntityType<PoleRealjnojSpravki>(certificate.EntityType.Model).GetProperty(nameof(PoleRealjnojSpravki.Rejs));

            // Top 5 with descending StartDate keeps the five latest flights before the date. For
            // example, with flights starting on days 1, 3, 5, 7, 9 and 11 and dateTime on day 10,
            // the result is 9, 7, 5, 3, 1.
            var flightParameterOption = new RetrieveOptions<Rejs>(certificate.EntityType.Model)
            {
                Filter = flightFilter,
                Top = 5,
                OrderBy = new List<OrderByProperty>
                {
                    new OrderByProperty(_dataStructService.GetModel().GetEntityType(nameof(Rejs)).GetProperty(nameof(Rejs.StartDate)), SortDirection.Descending)
                },
            };
            // Same catalog as in GetCertificateEditorModel: the key indexes each flight's
            // PoleRealjnojSpravki rows in f.Catalogs.
            var catalogOptions = flightParameterOption.AddCatalogToLoad(
                                                          new RetrieveProperty(flightProperty, flightParameterOption)
                                                          { LoadAllProperties = true }, _securityService);
            var pastFlights = _entityManager.GetEntitiesEx(flightParameterOption).Entities;
            // Unlike GetCertificateEditorModel, fields loaded here get no AdditionalProperties
            // paths.
            var standartFields = standartFieldsList ?? GetStandardFields(certificate.StandardCertificate).ToList();
            return pastFlights.Select(f => _flightController.GetFlightModel((Rejs)f.Entity, standartFields,
                                                                f.Catalogs[catalogOptions].Select(ent => ent.Entity).Cast<PoleRealjnojSpravki>()))
                              .ToList();
        }

        /// <summary>
        /// Mirror of GetPastFlights: up to five flights starting strictly after dateTime, earliest
        /// first. Because both filters are strict, a flight starting exactly at dateTime is in
        /// neither list.
        /// </summary>
        public IEnumerable<FlightModel> GetFutureFlights(Spravka certificate, DateTime dateTime, IEnumerable<PoleTipovojSpravki> standartFieldsList = null, IEnumerable<Rejs> cerificateFlights = null)
        {
            // A missing certificate, standard certificate or aircraft gives an empty array.
            if (certificate == null || certificate.Tipovaya_spravka == null || certificate.VS == null)
                return new FlightModel[0];
            var tipovayaSpravka = certificate.Tipovaya_spravka;
            var vs = certificate.VS;
            var flightFilter = EntityFilter.Expression
                .Equal(EntityFilter.Expression.EntityProperty("Spravka_o_nalete.Tipovaya_spravka"), tipovayaSpravka)
                .And(EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty("Objekt_remonta"), vs))
                .And(EntityFilter.Expression.NotEqual(EntityFilter.Expression.EntityProperty("Spravka_o_nalete"), certificate))
                .And(EntityFilter.Expression.More(EntityFilter.Expression.EntityProperty("StartDate"), dateTime));

            // Saved flights already held by the editor are excluded by UID; new ones cannot match
            // stored rows and are skipped.
            if (cerificateFlights != null)
            {
                if (cerificateFlights.Any(it => !it.IsNew))
                {
                    flightFilter = flightFilter.And(
                        EntityFilter.Expression.Not(EntityFilter.Expression.In(EntityFilter.Expression.EntityProperty("UID"),
                            cerificateFlights.Where(it => !it.IsNew))));
                }
            }

            var flightProperty = BaseDalritorModelEntity.GetEntityType<PoleRealjnojSpravki>(certificate.EntityType.Model).GetProperty(nameof(PoleRealjnojSpravki.Rejs));
            // Top 5 with ascending StartDate keeps the five earliest flights after the date. For
            // example, with dateTime on day 10 and flights on days 11 to 16, the result is 11, 12,
            // 13, 14, 15.
            var flightParameterOption = new RetrieveOptions<Rejs>(certificate.EntityType.Model)
            {
                Filter = flightFilter,
                Top = 5,
                OrderBy = new List<OrderByProperty>
                {
                    new OrderByProperty(_dataStructService.GetModel().GetEntityType(nameof(Rejs))
                                                          .GetProperty(nameof(Rejs.StartDate)), SortDirection.Ascending)
                },
            };
            // The key returned here indexes each future flight's field rows in ff.Catalogs.
            var catalogOptions = flightParameterOption.AddCatalogToLoad(
                                                          new RetrieveProperty(flightProperty, flightParameterOption)
                                                          { LoadAllProperties = true }, _securityService);
            var futureFlights = _entityManager.GetEntitiesEx(flightParameterOption).Entities;
            // No AdditionalProperties paths are loaded when the fields are fetched here.
            var standartFields = standartFieldsList ?? GetStandardFields(certificate.StandardCertificate).ToList();
            return futureFlights.Select(ff => _flightController.GetFlightModel((Rejs)ff.Entity, standartFields,
                                                                ff.Catalogs[catalogOptions].Select(ent => ent.Entity).Cast<PoleRealjnojSpravki>()))
                                .ToList();
        }

        /// <summary> Получить стандартные параметры справки </summary>
        /// <param name="standartCertificate">Типовая справка</param>
        public IEnumerable<PoleTipovojSpravki> GetStandardFields(IStandardWorkCertificate standartCertificate, params string[] additionalProperties)
        {
            // ReSharper disable once PossibleInvalidOperationException
            var poleTipovojSpravkiType = _dataStructService.GetModel().GetEntityType("Pole_tipovoj_spravki");
            // Keeps only fields of this standard certificate whose Spravochnik_schetchikov is set;
            // fields without it never reach the editor.
            var filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty(nameof(PoleTipovojSpravki.Tipovaya_spravka)), standartCertificate)
                .And(EntityFilter.Expression.IsNotNull(EntityFilter.Expression.EntityProperty(nameof(PoleTipovojSpravki.Spravochnik_schetchikov))));
            var retrieveOptions = new RetrieveOptions<PoleTipovojSpravki>(_dataStructService.GetModel())
            {
                Filter = filter
            };
            // Each path, dotted ones included, is resolved against the Pole_tipovoj_spravki type;
            // with no paths only the default properties are loaded.
            foreach (var prop in additionalProperties)
            {
                retrieveOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(poleTipovojSpravkiType, prop));
            }
            var standartParameters = _entityManager.GetEntities(retrieveOptions);
            return standartParameters;
        }

        /// <summary>
        /// Same selection as GetStandardFields, but attached as a catalog to a SpravkaTipovaya
        /// query, so the fields of many standard certificates load in one retrieval with their
        /// parents.
        /// </summary>
        public RetrieveOptions<PoleTipovojSpravki> AddStandardFieldsCatalog(RetrieveOptions<SpravkaTipovaya> parentOptions, params string[] additionalProperties)
        {    
            var model = _dataStructService.GetModel();
            var poleTipovojSpravkiType = model.GetEntityType("Pole_tipovoj_spravki");
            var catalogOptions = parentOptions.AddCatalogToLoad<PoleTipovojSpravki>(model);
            // Instead of one fixed certificate, Tipovaya_spravka is compared with the parent rows'
            // UID through ArrayContainerPropertyExpression; the Spravochnik_schetchikov condition
            // matches GetStandardFields.
            catalogOptions.Filter = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty(nameof(PoleTipovojSpravki.Tipovaya_spravka)), new ArrayContainerPropertyExpression(nameof(SpravkaTipovaya.UID), 1))
                .And(EntityFilter.Expression.IsNotNull(EntityFilter.Expression.EntityProperty(nameof(PoleTipovojSpravki.Spravochnik_schetchikov))));
            foreach (var prop in additionalProperties)
            {
                catalogOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(poleTipovojSpravkiType, prop));
            }
            // The caller keeps these options as the key for reading the loaded fields from the
            // parent results, as f.Catalogs[catalogOptions] does above.
            return catalogOptions;
        }

        /// <summary> Получить условие для выборки полетов </summary>
        public EntityFilter.Expression GetConditionForFlightList(Aircraft vs,
            Rejs[] forbiddenFlights)
        {
            // Without an aircraft no condition is built and Empty is returned.
            if (vs == null) return EntityFilter.Expression.Empty;

            var expressionAircraft = EntityFilter.Expression
                .Equal(EntityFilter.Expression.EntityProperty(nameof(Rejs.Objekt_remonta)), vs);

            // Only flights with IsPlan false are offered; AddNewFlight creates flights with the
            // same flag.
            var expressionIsMonitoringFalse = EntityFilter.Expression.Equal(EntityFilter.Expression.EntityProperty(nameof(Rejs.IsPlan)), false);

            // Counts the PoleRealjnojSpravki rows whose Rejs is the flight and requires zero, so
            // flights that already hold field values are left out.
            var expressionHasNoRealParameters = EntityFilter.Expression.
                Equal(
                    new ListExpressions.ListCountFunction(
                        new ListExpressions.CreateReferencedListFunction(
                            new AggregatePropertyArgumentExpression("Pole_realjnoj_spravki.Rejs"),
                            EntityFilter.Expression.Constant(true))),
                    0);

            // forbiddenFlights must not be null, since Any is called on it; an empty array adds no
            // exclusion.
            var expressionForbiddenFlights = forbiddenFlights.Any()
                ? new EntityFilter.Expressions.LogicalExpressions.NotOpExpression(
                    EntityFilter.Expression.In(EntityFilter.Expression.EntityProperty("UID"),
                        forbiddenFlights.Cast<IEntity>()))
                : EntityFilter.Expression.Empty;

            // All four conditions are combined with And, so a flight must be on the aircraft, not
            // planned, without field rows and not forbidden.
            var expression = EntityFilter.Expression.And(new[]
            {
                expressionAircraft,
                expressionIsMonitoringFalse,
                expressionHasNoRealParameters,
                expressionForbiddenFlights
            });
            return expression;
        }

        /// <summary> Get filter expression for aircraft </summary>
        /// <param name="standartCertificate">Standard certificate</param>
        public static EntityFilter.Expression GetFilterForVs(SpravkaTipovaya standartCertificate)
        {
            //filter by modificationn  of VS [ArrayContains]
            var aircraftFilter = EntityFilter.Expression.ArrayContains(EntityFilter.Expression.Constant(standartCertificate.Modifikacii_VS),
                EntityFilter.Expression.EntityProperty(Aircraft.PropertyName.StandardToirObject));
            return aircraftFilter;
        }

        public FlightModel AddNewFlight(Spravka certificate, IEnumerable<PoleTipovojSpravki> standardFields)
        {
            // The new flight gets the certificate's aircraft, IsPlan false, the current local time
            // as StartDate and the certificate as owner.
            var flight = _entityManager.CreateEntity<Rejs>();
            flight.Objekt_remonta = certificate.VS;
            flight.IsPlan = false;
            flight.StartDate = DateTime.Now;
            flight.Spravka_o_nalete = certificate;
            // A new flight has no field rows, so an empty sequence is passed and the model shows
            // only the standard fields.
            return _flightController.GetFlightModel(flight, standardFields, Enumerable.Empty<PoleRealjnojSpravki>());
        }

        /// <summary> Recreates all certificates store </summary>
        /// <param name="dateFrom">Date from which history will be re-counted</param>
        /// <param name="aircraftNameFilterForTestsOnly">Filter by aircraft name for testing (if null no filter is applyed)</param>
        /// <returns>History choice errors (if any)</returns>
        public async Task<IEnumerable<string>> DeliverAllCertificates(DateTime? dateFrom, string aircraftNameFilterForTestsOnly = null)
        {
            // The algorithm is created inside the long operation and gets its status callback, so
            // progress comes from the delivery run; the returned strings are the errors it
            // reports.
            return await _longOperationExecutor.ExecuteTaskAsync(longOperationStatusUpdate =>
            {
                // FullUpdate is used only here, for rebuilding the whole store from dateFrom.
                var algorithm = _deliverCertificateAlgorithmFactory.GetDeliverCertificatesAlgorithm(DeliverCertificateRepositoryType.FullUpdate);
                return algorithm.DeliverCertificates(_logService, dateFrom, longOperationStatusUpdate, aircraftNameFilterForTestsOnly);
            });
        }

        /// <summary> Recreates store for certificate </summary>
        /// <param name="certificate">Certificate to recreate store for</param>
        public void DeliverCertificate(Spravka certificate)
        {
            // A single certificate uses the Small algorithm.
            var algorithm = _deliverCertificateAlgorithmFactory.GetDeliverCertificatesAlgorithm(DeliverCertificateRepositoryType.Small);
            algorithm.DeliverCertificate(certificate);
        }

        /// <summary> Removes certificate from store </summary>
        /// <param name="certificate">Certificate to remove from store</param>
        public void RevertCertificate(Spravka certificate)
        {
            // Reverting uses the same Small algorithm kind as DeliverCertificate.
            var algorithm = _deliverCertificateAlgorithmFactory.GetDeliverCertificatesAlgorithm(DeliverCertificateRepositoryType.Small);
            algorithm.RevertCertificate(certificate);
        }

        #endregion
    }
    // ReSharper restore ArrangeAccessorOwnerBody
}
