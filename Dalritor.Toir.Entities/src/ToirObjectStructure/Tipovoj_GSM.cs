/*
 * Entity class for the model type "Tipovoj_GSM", derived from
 * BazovijTipovojElementSostavaObjektaToiR. It holds an entity reference, Sort_masla, and a
 * TemperaturnijRezhimDlyaGsm value, both read through the base indexer by static descriptors.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.Dictionary;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class Tipovoj_GSM : BazovijTipovojElementSostavaObjektaToiR
    {
        public const string Type = "Tipovoj_GSM";

        public Tipovoj_GSM(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #region Properties

        /// <summary>
        /// The C# name Temperaturnij_rezhim_dlya_GSM maps to the shorter model field
        /// "Temperaturnij_rezhim", so the two names must not be assumed equal.
        /// </summary>
        public class PropertyName : BazovijTipovojElementSostavaObjektaToiR.PropertyName
        {
            public const string Sort_masla = "Sort_masla";

            public const string Temperaturnij_rezhim_dlya_GSM = "Temperaturnij_rezhim";
        }

        public static IModelPropertyInfo Sort_maslaPropertyInfo { get; internal set; }

        public IEntity Sort_masla
        {
            get { return (IEntity)this[Sort_maslaPropertyInfo]; }
            set { this[Sort_maslaPropertyInfo] = value; }
        }

        public static IModelPropertyInfo Temperaturnij_rezhim_dlya_GSMPropertyInfo { get; internal set; }

        /// <summary>
        /// The getter casts the stored value to TemperaturnijRezhimDlyaGsm, so the model field must
        /// hold that type or null.
        /// </summary>
        public TemperaturnijRezhimDlyaGsm Temperaturnij_rezhim_dlya_GSM
        {
            get { return (TemperaturnijRezhimDlyaGsm)this[Temperaturnij_rezhim_dlya_GSMPropertyInfo]; }
            set { this[Temperaturnij_rezhim_dlya_GSMPropertyInfo] = value; }
        }

        #endregion Properties
    }
}
