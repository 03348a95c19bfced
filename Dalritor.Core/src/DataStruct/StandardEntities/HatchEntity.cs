/*
 * Stores a hatch fill as an optional HatchStyle plus a name in entity properties. Unlike the font
 * and rectangle entities, it builds no drawing object from them.
 */
using System;
using Dalritor.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class HatchEntity : RootAdditional
    {
        /// <summary>
        /// Entity type name for hatches.
        /// </summary>
        public const string Type = "Hatch";

        #region Constructors

        public HatchEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion

        #region Property Model Info

        /// <summary>
        /// Descriptors keying the style and name. Both must be assigned before the properties are
        /// used.
        /// </summary>
        public static IModelPropertyInfo StylePropertyInfo { get; internal set; }

        public static IModelPropertyInfo NamePropertyInfo { get; internal set; }

        #endregion

        #region Properties 

        /// <summary>
        /// Стиль штриховки
        /// </summary>
        public HatchStyle? Style
        {
             
            // Null means no style is chosen; otherwise the stored value is unboxed as a
            // HatchStyle.
            get { return (HatchStyle?)this[StylePropertyInfo]; }
            set { this[StylePropertyInfo] = value; }
        }

        /// <summary>
        /// Имя штриховки
        /// </summary>
        public string Name
        {
             
            get { return (string)this[NamePropertyInfo]; }
            set { this[NamePropertyInfo] = value; }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Names of the two stored values. Each matches its property name.
        /// </summary>
        public new class PropertyName : RootAdditional.PropertyName
        {
            public const string Style = "Style";
            public const string Name = "Name";
        }

        #endregion
    }
}
