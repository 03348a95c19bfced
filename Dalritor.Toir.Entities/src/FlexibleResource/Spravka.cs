/*
 * Represents a work certificate for an aircraft as a typed entity over the base property storage,
 * and adapts it to the work-certificate interface. Nullable flags are mapped to plain booleans,
 * with null read as false, and a missing date becomes the platform minimum date. Flights are not
 * stored on the certificate. GetFlights and HasSavedFlights query Rejs entities through the entity
 * manager, filtering on a Spravka_o_nalete reference equal to this instance, so they see only the
 * flights the manager can retrieve.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Справка.
    /// </summary>
    public class Spravka : BaseEntity, IWorkCertificate, IUniqueIdentifiable
    {
        #region Public constants
        /// <summary>
        /// Строковое значение, хранящее идентификатор сущности "Spravka" в БД.
        /// </summary>
        public new const string Type = "Spravka";

        /// <summary>
        /// String names of the stored properties, each equal to the C# property name below, for
        /// name-based access to the model.
        /// </summary>
        public class PropertyName
        {
            public const string Data = "Data";
            public const string Tipovaya_spravka = "Tipovaya_spravka";
            public const string VS = "VS";
            public const string Spravka_raznesena = "Spravka_raznesena";
            public const string Vvod_dannih_zakonchen = "Vvod_dannih_zakonchen";
            public const string Status_spravki = "Status_spravki";
            public const string Reason = "Reason";
            public const string IsMobile = "IsMobile";
        }
        #endregion

        #region Public / protected methods and operators
        /// <inheritdoc />
        public IStandardWorkCertificate StandardCertificate
        {
            get { return Tipovaya_spravka; }
        }

        /// <inheritdoc />
        public IDetail Target
        {
            get { return VS; }
        }

        /// <inheritdoc />
        public DateTime DateTime
        {
            get { return Data ?? Core.Helpers.DateTimeHelper.MinimumDateTimeInDalritor; }
        }

        /// <inheritdoc />
        public bool IsDelivered
        {
            // Null and false both mean not delivered; only an explicit true in Spravka_raznesena
            // reports true.
            get { return Spravka_raznesena ?? false; }
        }

        /// <inheritdoc />
        public bool DataInputIsOver
        {
            // The same null-as-false rule applies to Vvod_dannih_zakonchen.
            get { return Vvod_dannih_zakonchen ?? false; }
        }

        /// <inheritdoc />
        public bool CreatedInMobile
        {
            // The same rule applies again, so a record saved without the IsMobile flag counts as
            // not created in mobile.
            get { return IsMobile ?? false; }
        }

        /// <inheritdoc />
        public IUniqueIdentifier Uid
        {
            get { return UID; }
        }

        /// <inheritdoc />
        public IEnumerable<IFlight> GetFlights()
        {
            // The Rejs entity type is looked up only to resolve the Nachalo_aktualjnoe property
            // used for sorting; the filter names its property by string.
            var flightType = this.EntityType.Model.GetEntityType("Rejs");
            // Orders flights by Nachalo_aktualjnoe in descending order, so the latest comes first,
            // and loads all properties and child types for each flight.
            RetrieveOptions<Rejs> flightTypeOption = new RetrieveOptions<Rejs>(EntityType.GetModel())
            {
                Filter = (Expression.Equal(Expression.EntityProperty("Spravka_o_nalete"), this)),
                OrderBy = new[] { new OrderByProperty(flightType.GetProperty("Nachalo_aktualjnoe"), SortDirection.Descending) },
                LoadAllProperties = true,
                LoadAllChildTypes = true
            };
            return this.EntityManager.GetEntities(flightTypeOption);
        }

        /// <inheritdoc />
        public bool HasSavedFlights()
        {
            var entityManager = this.EntityManager;
            // Uses the same filter as GetFlights but with no ordering and with LoadAllProperties
            // false, since only a count is requested. LoadAllChildTypes stays true, so the count
            // covers the same set that GetFlights would return.
            var flightTypeOption = new RetrieveOptions<Rejs>(EntityType.GetModel())
            {
                Filter = Expression.Equal(Expression.EntityProperty("Spravka_o_nalete"), this),
                LoadAllProperties = false,
                LoadAllChildTypes = true
            };
            // A count above zero means that at least one stored flight refers to this certificate.
            return entityManager.GetEntitiesCount(flightTypeOption) > 0;
        }
        #endregion
        #region Constructor.
        /// <inheritdoc />
        public Spravka(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        #endregion
        #region Child class.
        #endregion
        #region Model
        /// <summary>
        /// Static storage keys shared by all instances and assigned from within this assembly; the
        /// accessors below pass them to the base indexer.
        /// </summary>
        public static IModelPropertyInfo DataPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tipovaya_spravkaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo VSPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Spravka_raznesenaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Vvod_dannih_zakonchenPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Status_spravkiPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ReasonPropertyInfo { get; internal set; }
        public static IModelPropertyInfo IsMobilePropertyInfo { get; internal set; }


        /// <summary>
        /// Дата создания записи. Значение свойства заполняется автоматически.
        /// </summary>
        public System.DateTime? Data
        {
            // Casts the indexer's object: a boxed value of exactly that type or null passes, and
            // anything else throws InvalidCastException.
            get { return (System.DateTime?)this[DataPropertyInfo]; }
            set { this[DataPropertyInfo] = value; }
        }
        /// <summary>
        /// Тип справки.
        /// </summary>
        public Toir.Entities.FlexibleResource.SpravkaTipovaya Tipovaya_spravka
        {
            get { return (Toir.Entities.FlexibleResource.SpravkaTipovaya)this[Tipovaya_spravkaPropertyInfo]; }
            set { this[Tipovaya_spravkaPropertyInfo] = value; }
        }
        /// <summary>
        /// Воздушный судно, по которому составляется справка.
        /// </summary>
        public Toir.Entities.ToirObjectStructure.Aircraft VS
        {
            get { return (Toir.Entities.ToirObjectStructure.Aircraft)this[VSPropertyInfo]; }
            set { this[VSPropertyInfo] = value; }
        }
        /// <summary>
        /// Данные после сохранения разнесены по остальным сущностям.
        /// </summary>
        public bool? Spravka_raznesena
        {
            get { return (bool?)this[Spravka_raznesenaPropertyInfo]; }
            set { this[Spravka_raznesenaPropertyInfo] = value; }
        }
        /// <summary>
        /// Справка считается сохраненной.
        /// </summary>
        public bool? Vvod_dannih_zakonchen
        {
            get { return (bool?)this[Vvod_dannih_zakonchenPropertyInfo]; }
            set { this[Vvod_dannih_zakonchenPropertyInfo] = value; }
        }
        /// <summary>
        /// Статус справки. По окончании редактирования свойство заполняется автоматически.
        /// </summary>
        public string Status_spravki
        {
            get { return (string)this[Status_spravkiPropertyInfo]; }
            set { this[Status_spravkiPropertyInfo] = value; }
        }
        /// <summary>
        /// Reason, like Status_spravki, is a plain string with no interface counterpart.
        /// </summary>
        public string Reason
        {
            get { return (string)this[ReasonPropertyInfo]; }
            set { this[ReasonPropertyInfo] = value; }
        }
        /// <summary>
        /// Если создана в мобильном.
        /// </summary>
        public bool? IsMobile
        {
            get { return (bool?)this[IsMobilePropertyInfo]; }
            set { this[IsMobilePropertyInfo] = value; }
        }

        #endregion
    }
}
