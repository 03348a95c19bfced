/*
 * Describes a standard work-certificate template: the aircraft modifications it applies to and,
 * through a query, the field definitions that belong to it. PossibleTargets presents the stored
 * Modifikacii_VS array as standard aircraft modifications. GetFields loads Pole_tipovoj_spravki
 * entities whose Tipovaya_spravka reference equals this instance, and it can widen what is loaded
 * with extra property names.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using System.Linq;
namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Типовая справка.
    /// </summary>
    public class SpravkaTipovaya : BaseEntity, IStandardWorkCertificate, IUniqueIdentifiable
    {
        #region Public constants
        /// <summary>
        /// Строковое значение, хранящее идентификатор сущности "Spravka_tipovaya" в БД.
        /// </summary>
        public new const string Type = "Spravka_tipovaya";

        /// <summary>
        /// Names of the stored properties, each matching the C# property below.
        /// </summary>
        public class PropertyName
        {
            public const string Data = "Data";
            public const string Modifikacii_VS = "Modifikacii_VS";
            public const string Forma_redaktirovaniya = "Forma_redaktirovaniya";
        }
        #endregion

        #region Public / protected methods and operators
        /// <inheritdoc />
        public IUniqueIdentifier Uid
        {
            get { return UID; }
        }

        /// <inheritdoc />
        public IEnumerable<IStandardDetail> PossibleTargets
        {
            get
            {
                // Enumerable.Cast throws at once if the array is null. An element that is not a
                // StandardAircraftModification throws InvalidCastException only when the sequence
                // is enumerated.
                return Modifikacii_VS.Cast<ToirObjectStructure.StandardAircraftModification>();
            }
        }

        /// <inheritdoc />
        public IEnumerable<IStandardWorkCertificateField> GetFields(params string[] additionalProperties)
        {
            var filter = Expression.Equal(Expression.EntityProperty("Tipovaya_spravka"), this);
            // Loads all properties, the entity types of reference properties, and child types for
            // every matching field.
            RetrieveOptions<PoleTipovojSpravki> options = new RetrieveOptions<PoleTipovojSpravki>(this.EntityType.GetModel())
            {
                Filter = filter,
                LoadAllProperties = true,
                LoadReferencePropertyEntityTypes = true,
                LoadAllChildTypes = true
            };
            var entityType = this.EntityType.GetModel().GetEntityType("Pole_tipovoj_spravki");
            // Each extra name is added on top of the full load. A call with no arguments adds
            // nothing, while an explicit null array makes the foreach throw.
            foreach (var prop in additionalProperties)
            {
                options.AddPropertyToLoad(new CombinedEntityPropertyInfo(entityType, prop), null, true);
            }
            return EntityManager.GetEntities(options);
        }

        /// <inheritdoc />
        public DateTime DateTime
        {
            // A null Data is reported as the platform minimum date.
            get { return Data ?? Core.Helpers.DateTimeHelper.MinimumDateTimeInDalritor; }
        }
        #endregion
        #region Constructor.
        /// <inheritdoc />
        public SpravkaTipovaya(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }
        #endregion
        #region Child class.
        #endregion
        #region Model
        /// <summary>
        /// Static storage keys for the accessors below, assigned from within this assembly through
        /// the internal setters.
        /// </summary>
        public static IModelPropertyInfo DataPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Modifikacii_VSPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Forma_redaktirovaniyaPropertyInfo { get; internal set; }


        public System.DateTime? Data
        {
            get { return (System.DateTime?)this[DataPropertyInfo]; }
            set { this[DataPropertyInfo] = value; }
        }
        /// <summary>
        /// Модификации ВС, к которым относится справка.
        /// </summary>
        public IArrayType<IEntity> Modifikacii_VS
        {
            get { return (IArrayType<IEntity>)this[Modifikacii_VSPropertyInfo]; }
            set { this[Modifikacii_VSPropertyInfo] = value; }
        }
        public string Forma_redaktirovaniya
        {
            get { return (string)this[Forma_redaktirovaniyaPropertyInfo]; }
            set { this[Forma_redaktirovaniyaPropertyInfo] = value; }
        }

        #endregion
    }
}
