/*
 * Stores a font as a family name and a nullable size in entity properties. On request, it builds a
 * System.Drawing.Font from them.
 */
using System.Drawing;
using Dalritor.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class FontEntity : RootAdditional
    {
        /// <summary>
        /// Entity type name for fonts.
        /// </summary>
        public const string Type = "Font";

        /// <summary>
        /// Builds a new Font on every read, and the caller owns and must dispose each one. FontSize
        /// must have a value, because casting a null double? to float throws
        /// InvalidOperationException. The size is narrowed from double to float.
        /// </summary>
        public Font Font => new Font(FamilyName, (float)FontSize);

        #region Constructors

        public FontEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion

        #region Property Model Info

        /// <summary>
        /// Descriptors keying the family name and size. Both must be assigned before the properties
        /// are used.
        /// </summary>
        public static IModelPropertyInfo FamilyNamePropertyInfo { get; internal set; }

        public static IModelPropertyInfo FontSizePropertyInfo { get; internal set; }

        #endregion

        #region Properties 

        /// <summary>
        /// Семейство шрифта
        /// </summary>
        public string FamilyName
        {
             
            get { return (string)this[FamilyNamePropertyInfo]; }
            set { this[FamilyNamePropertyInfo] = value; }
        }

        /// <summary>
        /// Размер
        /// </summary>
        public double? FontSize
        {
             
            // Null means no size is set; reading Font in that state throws.
            get { return (double?)this[FontSizePropertyInfo]; }
            set { this[FontSizePropertyInfo] = value; }
        }

        #endregion

        #region Nested Types

        public new class PropertyName : RootAdditional.PropertyName
        {
            public const string FamilyName = "FamilyName";
            public const string FontSize = "FontSize";
        }

        #endregion
    }
}
