/*
 * Aircraft relocation history entity. Each value lives in the inherited property storage, keyed by
 * a static descriptor shared by all instances, and each typed property casts the stored object on
 * read. The IAircraftRebaseHistory members re-expose the aircraft, the date and the new place
 * under interface types, so interface callers get them without these casts.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Interfaces.Planning;
using System;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Core.Helpers;

namespace Dalritor.Toir.Entities.History
{
    public class IstoriyaPeremescheniyaVS : BaseHistory, IAircraftRebaseHistory
    {
        /// <summary>
        /// This hides BaseHistory.Type, so the value read depends on whether the constant is
        /// reached through this class or through the base.
        /// </summary>
        public const string Type = "Istoriya_peremescheniya_VS";

        public IstoriyaPeremescheniyaVS(EntityType entityType, IEntityManager entityManager)
        : base(entityType, entityManager) { }

        /// <summary> Класс имен свойств для запросов </summary>
        public new class PropertyName : BaseHistory.PropertyName
        {
            /// <summary>
            /// Inheriting BaseHistory.PropertyName keeps Date reachable here; these constants are
            /// the model names used in queries, and some differ from the C# member name, e.g.
            /// Novoe_mesto_propiski is stored as "Kuda_pribil".
            /// </summary>
            public const string VS = "VS";
            public const string Novoe_mesto_propiski = "Kuda_pribil";
            public const string LinearStation = "Proshloe_mesto_bazirovaniya";
            public const string Osnovanie_dlya_peremescheniya = "Osnovanie_dlya_peremescheniya";
            public const string virt_Peremescheniya = "virt_Peremescheniya";
            public const string Kod_peremescheniya = "Kod_peremescheniya";
        }

        /// <summary>
        /// These descriptors are assigned internally; each must be set before the matching accessor
        /// below is used.
        /// </summary>
        public static IModelPropertyInfo VSPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Novoe_mesto_propiskiPropertyInfo { get; internal set; }

        public static IModelPropertyInfo LinearStationPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Osnovanie_dlya_peremescheniyaPropertyInfo { get; internal set; }

        public static IModelPropertyInfo virt_PeremescheniyaPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Kod_peremescheniyaPropertyInfo { get; internal set; }

        public Aircraft VS
        {
            get
            {
                return (Aircraft)this[VSPropertyInfo];
            }
            set
            {
                this[VSPropertyInfo] = value;
            }
        }

        /// <summary> Место прописки </summary>
        public BaseOrgStructureElement Novoe_mesto_propiski
        {
            get
            {
                return (BaseOrgStructureElement)this[Novoe_mesto_propiskiPropertyInfo];
            }
            set
            {
                this[Novoe_mesto_propiskiPropertyInfo] = value;
            }
        }

        /// <summary>
        /// LinearStation is stored under the model name "Proshloe_mesto_bazirovaniya", not under
        /// its own name.
        /// </summary>
        public BaseOrgStructureElement LinearStation
        {
            get
            {
                return (BaseOrgStructureElement)this[LinearStationPropertyInfo];
            }
            set
            {
                this[LinearStationPropertyInfo] = value;
            }
        }

        public string Osnovanie_dlya_peremescheniya
        {
            get
            {
                return (string)this[Osnovanie_dlya_peremescheniyaPropertyInfo];
            }
            set
            {
                this[Osnovanie_dlya_peremescheniyaPropertyInfo] = value;
            }
        }

        public string virt_Peremescheniya
        {
            get
            {
                return (string)this[virt_PeremescheniyaPropertyInfo];
            }
            set
            {
                this[virt_PeremescheniyaPropertyInfo] = value;
            }
        }

        /// <summary>
        /// The stored value must be a Dictionary.Klassifikator_sobitij or null; anything else makes
        /// the getter throw InvalidCastException.
        /// </summary>
        public Dictionary.Klassifikator_sobitij Kod_peremescheniya
        {
            get
            {
                return (Dictionary.Klassifikator_sobitij)this[Kod_peremescheniyaPropertyInfo];
            }
            set
            {
                this[Kod_peremescheniyaPropertyInfo] = value;
            }
        }

        #region IAircraftRebaseHistory implementation

        /// <summary>
        /// Target is the aircraft itself, typed as IDetail.
        /// </summary>
        public IDetail Target { get { return VS; } }

        /// <summary>
        /// An undated record reports DateTimeHelper.MinimumDateTimeInDalritor instead of null, so
        /// interface consumers always get a date.
        /// </summary>
        DateTime IAircraftRebaseHistory.Date { get { return Date ?? DateTimeHelper.MinimumDateTimeInDalritor; } }
        /// <summary>
        /// Only the new place is exposed as the stationing place; LinearStation has no interface
        /// counterpart.
        /// </summary>
        public IStation StationingPlace { get { return Novoe_mesto_propiski; } }

        #endregion
    }
}
