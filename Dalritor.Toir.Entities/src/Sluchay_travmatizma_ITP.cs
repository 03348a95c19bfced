/*
 * Records an injury case for technical staff, with a description, date, linear station and
 * characteristic. Each property reads and writes through the base indexer, keyed by a static
 * IModelPropertyInfo that must be assigned inside this assembly first.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.OrgStructure;
using System;

namespace Dalritor.Toir.Entities
{
    public class Sluchay_travmatizma_ITP : BaseEntity
    {
        /// <summary>
        /// The entity type name spells Sluchaj, not the class name's Sluchay, so look-ups must use
        /// this exact string.
        /// </summary>
        public const string Type = "Sluchaj_travmatizma_ITP";

        public class PropertyName
        {
            public const string Opisanie = "Opisanie_sluchaya";
            public const string Date = "Data";
            /// <summary>
            /// C# and model names differ here: LineynayaStantsiya maps to Linejnaya_stanciya, and
            /// Opisanie maps to Opisanie_sluchaya.
            /// </summary>
            public const string LineynayaStantsiya = "Linejnaya_stanciya";
            public const string Harakteristika = "Harakteristika";
        }

        public static IModelPropertyInfo OpisaniePropertyInfo { get; internal set; }

        public static IModelPropertyInfo DatePropertyInfo { get; internal set; }

        public static IModelPropertyInfo LineynayaStantsiyaPropertyInfo { get; internal set; }

        public static IModelPropertyInfo HarakteristikaPropertyInfo { get; internal set; }

        /// <summary>
        /// Описание случая
        /// </summary>
        public string Opisanie
        {
            get { return (string)this[OpisaniePropertyInfo]; }
            set { this[OpisaniePropertyInfo] = value; }
        }

        /// <summary>
        /// Дата
        /// </summary>
        public DateTime? Date
        {
            // A stored null date returns null instead of a default DateTime.
            get { return (DateTime?)this[DatePropertyInfo]; }
            set { this[DatePropertyInfo] = value; }
        }

        /// <summary>
        /// Линейная станция
        /// </summary>
        public LinearStation LineynayaStantsiya
        {
            // The cast yields a LinearStation. A stored entity of another type throws
            // InvalidCastException.
            get { return (LinearStation)this[LineynayaStantsiyaPropertyInfo]; }
            set { this[LineynayaStantsiyaPropertyInfo] = value; }
        }

        /// <summary>
        /// Характеристика
        /// </summary>
        public string Harakteristika
        {
            get { return (string)this[HarakteristikaPropertyInfo]; }
            set { this[HarakteristikaPropertyInfo] = value; }
        }

        public Sluchay_travmatizma_ITP(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }
    }
}
