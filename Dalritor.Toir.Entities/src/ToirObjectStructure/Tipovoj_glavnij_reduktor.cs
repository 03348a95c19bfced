/*
 * Entity class for the model type "Tipovoj_glavnij_reduktor", derived from
 * BazovijTipovojElementSostavaObjektaToiR. It adds one entity reference, Tip_dvigatelya, through
 * the base indexer.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class Tipovoj_glavnij_reduktor : BazovijTipovojElementSostavaObjektaToiR
    {
        public const string Type = "Tipovoj_glavnij_reduktor";

        public Tipovoj_glavnij_reduktor(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        public class PropertyName : BazovijTipovojElementSostavaObjektaToiR.PropertyName
        {
            /// <summary>
            /// Uses the same model field name as Tipovoj_dvigatelj, so both types keep this
            /// reference under "Tip_dvigatelya".
            /// </summary>
            public const string Tip_dvigatelya = "Tip_dvigatelya";
        }

        /// <summary>
        /// A separate static descriptor from Tipovoj_dvigatelj's, assigned inside this assembly,
        /// which must be set before the property is used.
        /// </summary>
        public static IModelPropertyInfo Tip_dvigatelyaPropertyInfo { get; internal set; }

        /// <summary>
        /// A reference to ДВИГАТЕЛЬ so we can link a MGR with it.
        /// </summary>
        public IEntity Tip_dvigatelya
        {
            get { return (IEntity)this[Tip_dvigatelyaPropertyInfo]; }
            set { this[Tip_dvigatelyaPropertyInfo] = value; }
        }
    }
}
