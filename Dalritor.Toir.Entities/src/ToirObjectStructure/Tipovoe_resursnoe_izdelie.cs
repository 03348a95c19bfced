/*
 * Entity class whose model type is "Tipovoe_izdelie", which is shorter than the class name, so
 * lookups by type string use that value. It is a typical structure element with three nullable
 * yes/no flags. Each flag reads and writes through the base indexer with its own static
 * descriptor, so a flag that was never set reads as null, which is distinct from false.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class Tipovoe_resursnoe_izdelie : BazovijTipovojElementSostavaObjektaToiR
    {
        public const string Type = "Tipovoe_izdelie";

        public Tipovoe_resursnoe_izdelie(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #region Properties

        /// <summary>
        /// Here each model field name equals its C# constant name, so renaming a constant's value
        /// also changes the field it addresses.
        /// </summary>
        public class PropertyName : BazovijTipovojElementSostavaObjektaToiR.PropertyName
        {
            public const string Yavlyaetsya_LPG__BUR__VGU = "Yavlyaetsya_LPG__BUR__VGU";

            public const string Yavlyaetsya_sredstvom_objektivnogo_kontrolya = "Yavlyaetsya_sredstvom_objektivnogo_kontrolya";

            public const string Yavlyaetsya_dop_oborudovaniem = "Yavlyaetsya_dop_oborudovaniem";
        }

        /// <summary>
        /// Setters are internal; each flag accessor uses only its own descriptor, so every
        /// descriptor must be assigned before its flag is touched.
        /// </summary>
        public static IModelPropertyInfo Yavlyaetsya_LPG__BUR__VGUPropertyInfo { get; internal set; }

        /// <summary>
        /// Null means not set. A test such as == true treats an unset flag the same as false, while
        /// GetValueOrDefault() also yields false.
        /// </summary>
        public bool? Yavlyaetsya_LPG__BUR__VGU
        {
            get { return (bool?)this[Yavlyaetsya_LPG__BUR__VGUPropertyInfo]; }
            set { this[Yavlyaetsya_LPG__BUR__VGUPropertyInfo] = value; }
        }

        public static IModelPropertyInfo Yavlyaetsya_sredstvom_objektivnogo_kontrolyaPropertyInfo { get; internal set; }

        public bool? Yavlyaetsya_sredstvom_objektivnogo_kontrolya
        {
            get { return (bool?)this[Yavlyaetsya_sredstvom_objektivnogo_kontrolyaPropertyInfo]; }
            set { this[Yavlyaetsya_sredstvom_objektivnogo_kontrolyaPropertyInfo] = value; }
        }

        public static IModelPropertyInfo Yavlyaetsya_dop_oborudovaniemPropertyInfo { get; internal set; }

        public bool? Yavlyaetsya_dop_oborudovaniem
        {
            get { return (bool?)this[Yavlyaetsya_dop_oborudovaniemPropertyInfo]; }
            set { this[Yavlyaetsya_dop_oborudovaniemPropertyInfo] = value; }
        }

        #endregion Properties
    }
}
