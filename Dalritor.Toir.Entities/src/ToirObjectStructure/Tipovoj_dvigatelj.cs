/*
 * Entity class for the model type "Tipovoj_dvigatelj", derived from
 * BazovijTipovojElementSostavaObjektaToiR. It adds one entity reference, Tip_dvigatelya, kept in
 * the model field of the same name.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class Tipovoj_dvigatelj : BazovijTipovojElementSostavaObjektaToiR
    {
        public const string Type = "Tipovoj_dvigatelj";

        public Tipovoj_dvigatelj(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        public class PropertyName : BazovijTipovojElementSostavaObjektaToiR.PropertyName
        {
            public const string Tip_dvigatelya = "Tip_dvigatelya";
        }

        /// <summary>
        /// Setter is internal; Tip_dvigatelya hands it to the base indexer, so it must be assigned
        /// before use.
        /// </summary>
        public static IModelPropertyInfo Tip_dvigatelyaPropertyInfo { get; internal set; }

        public IEntity Tip_dvigatelya
        {
            get { return (IEntity)this[Tip_dvigatelyaPropertyInfo]; }
            set { this[Tip_dvigatelyaPropertyInfo] = value; }
        }
    }
}
