/*
 * Entity class for the model type "Tipovaya_VSU", derived from
 * BazovijTipovojElementSostavaObjektaToiR. It adds one entity reference, Kod_tipa, read and
 * written through the base indexer.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class Tipovaya_VSU : BazovijTipovojElementSostavaObjektaToiR
    {
        public const string Type = "Tipovaya_VSU";

        public Tipovaya_VSU(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        public class PropertyName : BazovijTipovojElementSostavaObjektaToiR.PropertyName
        {
            public const string Kod_tipa = "Kod_tipa";
        }

        /// <summary>
        /// Setter is internal; Kod_tipa passes this descriptor straight to the indexer, so it must
        /// be assigned first.
        /// </summary>
        public static IModelPropertyInfo Kod_tipaPropertyInfo { get; internal set; }

        public IEntity Kod_tipa
        {
            get { return (IEntity)this[Kod_tipaPropertyInfo]; }
            set { this[Kod_tipaPropertyInfo] = value; }
        }
    }
}
