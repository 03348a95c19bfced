/*
 * Typed wrapper for a monitoring event-classifier record with two string values, Ispravnostj and
 * Kod_sobitiya, each read and written through the base indexer keyed by its own static property
 * info.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Справочник МОНИТОРИНГ:Классификатор событий
    /// </summary>
    public class Klassifikator_sobytiy_VS : BaseEntity
    {
        public class PropertyName
        {
            public const string Ispravnostj = "Ispravnostj";
            public const string Kod_sobitiya = "Kod_sobitiya";
        }

        /// <summary>
        /// Model type name; it differs from the Klassifikator_sobitij type string, so the two
        /// classes map to separate entity types.
        /// </summary>
        public const string Type = "Klassifikator_sobitij_1";

        public Klassifikator_sobytiy_VS(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo IspravnostjPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Kod_sobitiyaPropertyInfo { get; internal set; }

        public string Ispravnostj
        {
            get { return (string)this[IspravnostjPropertyInfo]; }
            set { this[IspravnostjPropertyInfo] = value; }
        }

        public string Kod_sobitiya
        {
            get { return (string)this[Kod_sobitiyaPropertyInfo]; }
            set { this[Kod_sobitiyaPropertyInfo] = value; }
        }
    }
}
