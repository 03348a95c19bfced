/*
 * Stores and reads flight work-certificate data through an entity manager. Delivery threads queue
 * converted field values under a shared lock, and Commit writes the whole queue in one batch,
 * while a certificate's delivered flag is saved at once. GetAllDeliveredFlights loads delivered
 * flights together with their real certificate fields in one query and caches those fields per
 * flight, so GetFieldsOfFlightCertificateWithStandardFields can answer from memory. Standard
 * fields are loaded on first request and grouped by standard certificate. Values passed to the
 * create and update methods reach the database only after Commit is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Manager;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Manager;
using EntityFilter = Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
    /// <summary>
    /// An instance keeps a pending-save list and two caches between calls, so its results depend on
    /// which of its methods were called earlier.
    /// </summary>
    public class FlightCertificateRepository : IFlightCertificateRepository
    {
        #region Поля
        /// <summary>
        /// Объект для работы с сущностями
        /// </summary>
        private readonly IEntityManager _entityManager;

        /// <summary>
        /// Объект для работы со структурой сущностей
        /// </summary>
        private readonly IDataStructService _dataStructService;

        /// <summary>
        /// Закэшированные поля справок для типовых справок
        /// </summary>
        private Dictionary<IStandardWorkCertificate, IStandardWorkCertificateField[]>
            _fieldsForStandardCertificate;

        /// <summary>
        /// Закэшированные поля справок для полетов в пакете
        /// </summary>
        private Dictionary<IFlight, IEnumerable<DeliverWorkCertificateField>> _fieldsForCertificates;

        /// <summary>
        /// Объект для синхронизации потоков
        /// Данные на запись - в нескольких потоках разносят справки записывают данные в БД.
        /// </summary>
        private readonly object _syncObject = new object();

        /// <summary>
        /// Поля справок, которые надо сохранить в БД
        /// </summary>
        private readonly List<PoleRealjnojSpravki> _fieldsToSave = new List<PoleRealjnojSpravki>();
        #endregion

        public FlightCertificateRepository(IEntityManager entityManager,
            IDataStructService dataStructService)
        {
            _entityManager = entityManager;
            _dataStructService = dataStructService;
        }

        #region Сохранение данных в БД
        public void CreateWorkCertificateField(IFlight flight,
            IStandardWorkCertificateField standardField, IValue value)
        {
            // Several delivery threads can call this at once, and the lock also keeps the list
            // from being cleared by Commit while a field is being added.
            lock (_syncObject)
            {
                // Если просто тег, то выходим - созданных просто для справки.
                if (standardField.CounterClass == null)
                    return;

                var fieldToSave = _entityManager.CreateEntity<PoleRealjnojSpravki>();
                // The counter class's value type converter turns the IValue back into the form
                // stored in Znachenie.
                var valueToSave = standardField.CounterClass.ValueType.Converter.ConvertBack(value);

                // The standard field must be either a PoleTipovojSpravki entity or a
                // DeliverStandardWorkCertificateField wrapper built in GetAllDeliveredFlights; for
                // any other type the cast throws InvalidCastException.
                fieldToSave.Pole_tipovoj_spravki = standardField is PoleTipovojSpravki
                    ? (PoleTipovojSpravki)standardField
                    : ((DeliverStandardWorkCertificateField)standardField).Entity;

                // The flight must be a Rejs entity, or the cast throws.
                fieldToSave.Rejs = (Rejs)flight;
                fieldToSave.Znachenie = valueToSave;
                // The new entity is only queued here, and it is written to the database by Commit.
                _fieldsToSave.Add(fieldToSave);
            }
        }

        public void UpdateWorkCertificateField(IWorkCertificateField field, IValue value)
        {
            lock (_syncObject)
            {
                //Если поля нет в справке, то выходим
                if (field.StandardField?.CounterClass == null)
                    return;

                // Real fields are unwrapped the same way; wrappers from the _fieldsForCertificates
                // cache carry their entity in Entity.
                var fieldToSave = field is PoleRealjnojSpravki
                    ? (PoleRealjnojSpravki)field
                    : ((DeliverWorkCertificateField)field).Entity;

                var valueToSave = field.StandardField.CounterClass.ValueType.Converter.ConvertBack(value);

                fieldToSave.Znachenie = valueToSave;
                // The list does not remove duplicates, so updating one field twice before Commit
                // adds the same entity twice.
                _fieldsToSave.Add(fieldToSave);
            }
        }

        public void SetCertificateDelivered(IWorkCertificate certificate, bool delivered)
        {
            var sourceCertificate = ToirEntityHelper.GetEntityFrom<Spravka>(certificate, _entityManager);

            sourceCertificate.Spravka_raznesena = delivered;

            // Marking a certificate delivered also closes data entry. Passing false leaves
            // Vvod_dannih_zakonchen as it was.
            if (delivered)
            {
                sourceCertificate.Vvod_dannih_zakonchen = true;
            }

            // This save happens at once, outside the lock and apart from the queue that Commit
            // flushes.
            _entityManager.SaveEntity(sourceCertificate, true);
        }

        /// <summary>
        /// Подтверждает все изменения сохраняемых данных
        /// В потоках разносящих справки в таблице сохранения не должны вызываться (чтобы время поиска для каждого потока было
        /// как можно короче)
        /// </summary>
        public void Commit()
        {
            // Сохраняем данные - синхронизируем потоки - разносят справки по авиапредприятиям в БД 
            lock (_syncObject)
            {
                // With nothing queued, the database call is skipped.
                if (_fieldsToSave.Count > 0)
                {
                    _entityManager.SaveEntities(_fieldsToSave, true, false, null);
                    // The queue is cleared after saving so that the next Commit does not write the
                    // same entities again.
                    _fieldsToSave.Clear();
                }
            }
        }
        #endregion

        #region Получение данных из БД
        /// <summary>
        /// The cache is filled only by GetAllDeliveredFlights. Before that call, or for a flight
        /// missing from its result, the fields are loaded from the Rejs entity itself.
        /// </summary>
        public IEnumerable<IWorkCertificateField> GetFieldsOfFlightCertificateWithStandardFields(IFlight flight)
        {
            // Поля для полетов вытаскивем все заранее
            if (_fieldsForCertificates != null && _fieldsForCertificates.ContainsKey(flight))
                return _fieldsForCertificates[flight];

            return ((Rejs)flight).GetFields();
        }

        public IEnumerable<IFlight> GetAllDeliveredFlights(DateTime? dateFrom)
        {
            var dataStruct = _dataStructService.GetModel();

            #region Загружаем статику
            // Measure units, standard fields and counter kinds are loaded with all properties.
            // They are not read later; the GC.KeepAlive calls at the end keep them reachable until
            // the flight query and the mapping are done.
            var measureUnitsOptions =
                new RetrieveOptions<EdinicaIzmereniyaResursov>(_dataStructService.GetModel())
                {
                    LoadAllProperties = true
                };

            var measureUnits = _entityManager.GetEntities(measureUnitsOptions).ToArray();

            var fieldOptions = new RetrieveOptions<PoleTipovojSpravki>(_dataStructService.GetModel())
            {
                LoadAllProperties = true
            };

            var fields = _entityManager.GetEntities(fieldOptions).ToArray();

            var countersOptions = new RetrieveOptions<SpravochnikVidovSchetchikov>(_dataStructService.GetModel())
            {
                LoadAllProperties = true
            };

            var counters = _entityManager.GetEntities(countersOptions).ToArray();
            #endregion

            // Все рейсы, справка которых разнесена, начиная с указанной даты
            var unDeliveredFilter = EntityFilter.Expression.EntityProperty(nameof(Rejs.Spravka_o_nalete)
                + "." + nameof(Spravka.Spravka_raznesena));
            var startDateFilter = EntityFilter.Expression.EntityProperty(nameof(Rejs.StartDate));
            // The base filter keeps flights whose Spravka_o_nalete has Spravka_raznesena equal to
            // true.
            var filter = EntityFilter.Expression.Equal(unDeliveredFilter, true);

            // A dateFrom adds StartDate >= dateFrom, so an earlier flight is left out even when
            // delivered. A null dateFrom returns delivered flights of any date.
            if (dateFrom.HasValue)
                filter &= EntityFilter.Expression.MoreOrEqual(startDateFilter, dateFrom.Value);

            var rejsType = dataStruct.GetEntityType(nameof(Rejs));
            dataStruct.GetEntityType("Lyuboe_sobitie_VS");
            dataStruct.GetEntityType("AnyEvent");

            // This property is used for the OrderBy below, so flights come back in ascending
            // start-date order.
            var startDateProperty = rejsType.GetProperty(nameof(Rejs.StartDate));

            var getDeliveredFlightOpts = new RetrieveOptions<Rejs>(_dataStructService.GetModel())
            {
                Filter = filter,
                LoadReferencePropertyEntityTypes = true,
                LoadAllChildTypes = true,
                OrderBy = new[]
                            {
                                new OrderByProperty(startDateProperty, SortDirection.Ascending)
                            }
            };

            // Only StartDate and Objekt_remonta are requested from the flight itself.
            getDeliveredFlightOpts.AddProperties(_dataStructService.GetModel().GetEntityType(nameof(Rejs)),
                new[] { nameof(Rejs.StartDate), nameof(Rejs.Objekt_remonta) });

            // The certificate reference is loaded as a nested entity with all properties and child
            // types. Its Tipovaya_spravka reference is then added so each certificate arrives with
            // its standard certificate.
            var certificateOptions = getDeliveredFlightOpts
                .AddPropertyToLoad(nameof(Rejs.Spravka_o_nalete), null, true);
            certificateOptions.LoadAllProperties = true;
            certificateOptions.LoadAllChildTypes = true;

            certificateOptions.AddPropertyToLoad(new CombinedEntityPropertyInfo(dataStruct
                .GetEntityType(nameof(Spravka))
                .GetProperty(nameof(Spravka.Tipovaya_spravka), true)), true);

            // A catalog of real certificate fields is attached to the query, so each flight result
            // carries its own fields, read below through Catalogs[fieldsCatalog].
            var fieldsCatalog = getDeliveredFlightOpts.AddCatalogToLoad(_dataStructService.GetModel().GetEntityType(
                "Pole_realjnoj_spravki"));

            fieldsCatalog.Filter = EntityFilter.Expression.Equal(
                EntityFilter.Expression.EntityProperty(nameof(PoleRealjnojSpravki.Rejs)),
                EntityFilter.Expression.ArrayContainerPropertyExpression());
            fieldsCatalog.LoadAllProperties = true;

            // Все рейсы с разнесённой справкой
            var flights = _entityManager.GetEntitiesEx(getDeliveredFlightOpts);

            // Each call replaces the whole cache, and a flight appearing twice as a key would make
            // ToDictionary throw. Each field is wrapped with Entity pointing back to its
            // PoleRealjnojSpravki, and its standard field with Entity set to Pole_tipovoj_spravki,
            // so the update and create methods can unwrap them. Select without ToArray is
            // deferred, so fresh wrappers are built each time a cached sequence is enumerated.
            _fieldsForCertificates = flights.Entities.ToDictionary(
                flightResult => (IFlight)flightResult.Entity,
                certificateResult => certificateResult.Catalogs[fieldsCatalog].Select(fieldResult =>
                {
                    var field = (PoleRealjnojSpravki)fieldResult.Entity;

                    return new DeliverWorkCertificateField
                    {
                        Uid = field.Uid,
                        Entity = field,
                        Value = field.Value,
                        Flight = field.Flight,
                        StandardField = new DeliverStandardWorkCertificateField()
                        {
                            Uid = field.StandardField.Uid,
                            Entity = field.Pole_tipovoj_spravki,
                            Name = field.StandardField.Name,
                            CounterClass = field.StandardField.CounterClass,
                            FieldType = field.StandardField.FieldType,
                            Formula = field.StandardField.Formula,
                            Owner = field.StandardField.Owner,
                            Path = field.StandardField.Path,
                            UsedInCertificateDelivery = field.StandardField.UsedInCertificateDelivery
                        }
                    };
                }));


            GC.KeepAlive(measureUnits);
            GC.KeepAlive(fields);
            GC.KeepAlive(counters);
            // This sequence is also deferred and keeps the StartDate order set by the query.
            return flights.Entities.Select(er => (IFlight)er.Entity);
        }

        public IEnumerable<IStandardWorkCertificateField> GetStandardFields(IStandardWorkCertificate standardCertificate)
        {
            // Standard fields are loaded on the first call and reused afterwards without refresh.
            if (_fieldsForStandardCertificate == null)
                _fieldsForStandardCertificate = GetAllStandardFields();

            return _fieldsForStandardCertificate.MultiGet(standardCertificate);
        }

        private Dictionary<IStandardWorkCertificate, IStandardWorkCertificateField[]> GetAllStandardFields()
        {
            var fieldOpts = new RetrieveOptions<PoleTipovojSpravki>(_dataStructService.GetModel())
            {
                LoadAllProperties = true,
                LoadAllChildTypes = true
            };

            // Fields without a Tipovaya_spravka are dropped. Each remaining group becomes an array
            // keyed by its standard certificate entity.
            return _entityManager.GetEntities(fieldOpts)
                .GroupBy(field => field.Tipovaya_spravka).Where(group => group.Key != null)
                .ToDictionary(group => (IStandardWorkCertificate)group.Key, group => group.ToArray<IStandardWorkCertificateField>());
        }

        public IEnumerable<IFlight> GetFlightsForCertificate(IWorkCertificate certificate)
        {
            // The certificate must be a Spravka entity, or the cast throws.
            return ((Spravka)certificate).GetFlights();
        }

        public IWorkCertificate GetLatestDeliveredWorkCertificate(IDetail aircraft)
        {
            // The aircraft is resolved to its BaseRealToirObject entity, and that entity finds its
            // latest delivered certificate.
            var entity = ToirEntityHelper.GetEntityFrom<BaseRealToirObject>(aircraft, _entityManager);

            return entity.GetLatestDeliveredWorkCertificate();
        }

        #endregion

    }
}
