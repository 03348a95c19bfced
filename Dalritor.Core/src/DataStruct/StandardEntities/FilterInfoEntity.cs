/*
 * Stores a filter as a pair of strings, an expression and a caption, in entity properties, and
 * shows the caption as its text.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class FilterInfoEntity : RootAdditional
    {
        /// <summary>
        /// Entity type name for filters.
        /// </summary>
        public const string Type = "FilterInfo";

        public override string ToString()
        {
            // Returns the caption as stored, which is null when no caption is set.
            return Caption;
        }

        #region Constructors

        public FilterInfoEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion

        #region Property Model Info

        /// <summary>
        /// Descriptors keying the Expression and Caption values. Both must be assigned before those
        /// properties are used.
        /// </summary>
        public static IModelPropertyInfo ExpressionPropertyInfo { get; internal set; }

        public static IModelPropertyInfo CaptionPropertyInfo { get; internal set; }

        #endregion

        #region Properties 

        /// <summary>
        /// Выражение
        /// </summary>
        public string Expression
        {
             
            get { return (string)this[ExpressionPropertyInfo]; }
            set { this[ExpressionPropertyInfo] = value; }
        }

        /// <summary>
        /// Заголовок
        /// </summary>
        public string Caption
        {
             
            get { return (string)this[CaptionPropertyInfo]; }
            set { this[CaptionPropertyInfo] = value; }
        }

        #endregion

        #region Nested Types

        public new class PropertyName : RootAdditional.PropertyName
        {
            /// <summary>
            /// Names of the two stored values. They match the property names exactly.
            /// </summary>
            public const string Expression = "Expression";
            public const string Caption = "Caption";
        }

        #endregion
    }
}
