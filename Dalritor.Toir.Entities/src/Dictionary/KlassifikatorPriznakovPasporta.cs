/*
 * Typed wrapper for a stored passport-attribute classifier record. Kod reads and writes its value
 * through the base indexer, keyed by the static KodPropertyInfo. GetAll asks the entity manager
 * for every record of this class, with all properties loaded.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Классификатор признаков паспортов
    /// </summary>
    public class KlassifikatorPriznakovPasporta : BaseEntity
    {
        public class PropertyName
        {
            public const string Kod = "Kod";
        }

        public const string Type = "Spravochnik_priznakov_pasporta"; //Классификатор признаков паспорта

        public static IEnumerable<KlassifikatorPriznakovPasporta> GetAll(IEntityManager entityManager, IModel model)
        {
            return entityManager.GetEntities<KlassifikatorPriznakovPasporta>(new RetrieveOptions<KlassifikatorPriznakovPasporta>(model) { LoadAllProperties = true });
        }

        public KlassifikatorPriznakovPasporta(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        /// <summary>
        /// Shared by all instances; only code in this assembly can assign it.
        /// </summary>
        public static IModelPropertyInfo KodPropertyInfo { get; internal set; }

        public string Kod
        {
            get { return (string)this[KodPropertyInfo]; }
            set { this[KodPropertyInfo] = value; } 
        }
    }
}
