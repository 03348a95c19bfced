/*
 * Entity class for the model type "Modifikaciya_tipa_VS", derived from BaseStandardToirObject. It
 * holds a reference to an aircraft type, two type-code references, names, and capacity and weight
 * limits. Each property pairs a model name in PropertyName with a static descriptor. The getter
 * casts the indexer's object result to the declared type, so the model field must hold exactly
 * that type or null, or the cast throws InvalidCastException.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class StandardAircraftModification : BaseStandardToirObject
    {
        public const string Type = "Modifikaciya_tipa_VS";

        public StandardAircraftModification(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #region Properties

        /// <summary>
        /// Model field names. StandardAircraft maps to "Tip_VS", the same string that
        /// StandardAircraft.Type holds, while MaximumCarryingCapacity maps to a differently named
        /// field, "Maksimaljnaya_gruzopodjemnostj".
        /// </summary>
        public class PropertyName : BaseStandardToirObject.PropertyName
        {
            public const string Kod_tipa_VS__IKAR_ = "Kod_tipa_VS__IKAR_";

            public const string MaximumCarryingCapacity = "Maksimaljnaya_gruzopodjemnostj";

            public const string StandardAircraft = "Tip_VS";

            public const string Naimenovanie_modifikacii = "Naimenovanie_modifikacii";

            public const string Kod_tipa_VS__ICAO_ = "Kod_tipa_VS__ICAO_";

            public const string Maksimaljnaya_passazhirovmestimostj = "Maksimaljnaya_passazhirovmestimostj";

            public const string Osobennostj_modifikacii = "Osobennostj_modifikacii";

            public const string Maksimaljnij_vzletnij_ves = "Maksimaljnij_vzletnij_ves";
        }

        /// <summary>
        /// Setters are internal, so each descriptor is assigned inside this assembly; every
        /// accessor below depends on its own descriptor being set first.
        /// </summary>
        public static IModelPropertyInfo Kod_tipa_VS__IKAR_PropertyInfo { get; internal set; }

        /// <summary> Код типа ВС ИКАР </summary>
        public IEntity Kod_tipa_VS__IKAR_
        {
            get { return (IEntity)this[Kod_tipa_VS__IKAR_PropertyInfo]; }
            set { this[Kod_tipa_VS__IKAR_PropertyInfo] = value; }
        }

        public static IModelPropertyInfo MaximumCarryingCapacityPropertyInfo { get; internal set; }

        /// <summary> Максимальная грузоподъемность ВС </summary>
        public decimal? MaximumCarryingCapacity
        {
            get { return (decimal?)this[MaximumCarryingCapacityPropertyInfo]; }
            set { this[MaximumCarryingCapacityPropertyInfo] = value; }
        }

        public static IModelPropertyInfo StandardAircraftPropertyInfo { get; internal set; }

        /// <summary> Стандартный ВС </summary>
        public BaseStandardToirObject StandardAircraft
        {
            get { return (BaseStandardToirObject)this[StandardAircraftPropertyInfo]; }
            set { this[StandardAircraftPropertyInfo] = value; }
        }

        public static IModelPropertyInfo Naimenovanie_modifikaciiPropertyInfo { get; internal set; }

        /// <summary> Полное коммерческое название модификации ВС </summary>
        public string Naimenovanie_modifikacii
        {
            get { return (string)this[Naimenovanie_modifikaciiPropertyInfo]; }
            set { this[Naimenovanie_modifikaciiPropertyInfo] = value; }
        }

        public static IModelPropertyInfo Kod_tipa_VS__ICAO_PropertyInfo { get; internal set; }

        /// <summary> Код типа ВС ИКАО </summary>
        public IEntity Kod_tipa_VS__ICAO_
        {
            get { return (IEntity)this[Kod_tipa_VS__ICAO_PropertyInfo]; }
            set { this[Kod_tipa_VS__ICAO_PropertyInfo] = value; }
        }

        public static IModelPropertyInfo Maksimaljnaya_passazhirovmestimostjPropertyInfo { get; internal set; }

        /// <summary> Максимальная пассажировместимость </summary>
        public int? Maksimaljnaya_passazhirovmestimostj
        {
            get { return (int?)this[Maksimaljnaya_passazhirovmestimostjPropertyInfo]; }
            set { this[Maksimaljnaya_passazhirovmestimostjPropertyInfo] = value; }
        }

        public static IModelPropertyInfo Osobennostj_modifikaciiPropertyInfo { get; internal set; }

        /// <summary> Линейка воздушных судов, к которым относится модификация. </summary>
        public string Osobennostj_modifikacii
        {
            get { return (string)this[Osobennostj_modifikaciiPropertyInfo]; }
            set { this[Osobennostj_modifikaciiPropertyInfo] = value; }
        }

        public static IModelPropertyInfo Maksimaljnij_vzletnij_vesPropertyInfo { get; internal set; }

        /// <summary> максимальная взлетная масса </summary>
        public decimal? Maksimaljnij_vzletnij_ves
        {
            get { return (decimal?)this[Maksimaljnij_vzletnij_vesPropertyInfo]; }
            set { this[Maksimaljnij_vzletnij_vesPropertyInfo] = value; }
        }
        #endregion Properties
    }
}
