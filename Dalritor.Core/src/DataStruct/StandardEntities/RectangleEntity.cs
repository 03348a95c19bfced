/*
 * Stores a rectangle as four nullable doubles, X and Y for the top-left corner plus width and
 * height, in entity properties. It builds a System.Drawing.RectangleF from them.
 */
using System.Drawing;
using Dalritor.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class RectangleEntity : RootAdditional
    {
        /// <summary>
        /// Entity type name for rectangles. It is RectangleF, not the class name.
        /// </summary>
        public const string Type = "RectangleF";

        /// <summary>
        /// Creates a new struct on every read. All four values must be set, since .Value on a null
        /// double? throws InvalidOperationException. Each value is narrowed to float, so precision
        /// beyond float is lost.
        /// </summary>
        public RectangleF RectangleF => new RectangleF((float)X.Value, (float)Y.Value, (float)Width.Value, (float)Height.Value);

        #region Constructors

        public RectangleEntity(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #endregion

        #region Property Model Info

        /// <summary>
        /// Descriptors keying the four coordinates. Each must be assigned before its property is
        /// used.
        /// </summary>
        public static IModelPropertyInfo XPropertyInfo { get; internal set; }

        public static IModelPropertyInfo YPropertyInfo { get; internal set; }

        public static IModelPropertyInfo WidthPropertyInfo { get; internal set; }

        public static IModelPropertyInfo HeightPropertyInfo { get; internal set; }

        #endregion

        #region Properties 

        /// <summary>
        /// Координата X верхнего левого угла
        /// </summary>
        public double? X
        {
             
            // Null means unset; reading RectangleF in that state throws.
            get { return (double?)this[XPropertyInfo]; }
            set { this[XPropertyInfo] = value; }
        }

        /// <summary>
        /// Координата Y верхнего левого угла
        /// </summary>
        public double? Y
        {
             
            get { return (double?)this[YPropertyInfo]; }
            set { this[YPropertyInfo] = value; }
        }

        /// <summary>
        /// Ширина
        /// </summary>
        public double? Width
        {
             
            get { return (double?)this[WidthPropertyInfo]; }
            set { this[WidthPropertyInfo] = value; }
        }

        /// <summary>
        /// Высота
        /// </summary>
        public double? Height
        {
             
            get { return (double?)this[HeightPropertyInfo]; }
            set { this[HeightPropertyInfo] = value; }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Names of the four stored values. Each matches its property name.
        /// </summary>
        public new class PropertyName : RootAdditional.PropertyName
        {
            public const string X = "X";
            public const string Y = "Y";
            public const string Width = "Width";
            public const string Height = "Height";
        }

        #endregion
    }
}
