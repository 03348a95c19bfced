/*
 * Typed wrapper for an event-classifier record whose one mapped value, Kod_1, goes through the
 * base indexer keyed by Kod_1PropertyInfo.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Классификатор событий
    /// </summary>
    public class Klassifikator_sobitij : BaseEntity
    {
        public class PropertyName
        {
            public const string Kod_1 = "Kod_1";
        }
        
        public const string Type = "Klassifikator_sobitij";

        public Klassifikator_sobitij(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo Kod_1PropertyInfo { get; internal set; }

        /// <summary>
        /// The int? cast gives null for a null value and throws if the stored object is not a boxed
        /// int.
        /// </summary>
        public int? Kod_1
        {
            get { return (int?)this[Kod_1PropertyInfo]; }
            set { this[Kod_1PropertyInfo] = value; }
        }
    }
}
