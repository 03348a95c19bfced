/*
 * Integer getters and setters for precision and scale.
 */
namespace Dalritor.Core.DataStruct.Meta
{
    public class PrecisionMetaProperty : MetaProperty
    {
        /// <summary>
        /// The getters here do not fall back to these constants; an unset value returns the meta
        /// property's own default.
        /// </summary>
        public const int DEFAULT_PRECISION = 12;

        public const int DEFAULT_SCALE = 2;

        public static int GetPrecision(IObjectMetaPropertyProvider obj)
        {
            return GetValue<int>(obj, EntityMemberInfo.PrecisionIntMetaProperty);
        }

        public static int GetScale(IObjectMetaPropertyProvider obj)
        {
            return GetValue<int>(obj, EntityMemberInfo.ScaleMetaProperty);
        }

        public static void SetPrecision(IObjectMetaPropertyProvider obj, int value)
        {
            SetValue(obj, EntityMemberInfo.PrecisionIntMetaProperty, value);
        }

        public static void SetScale(IObjectMetaPropertyProvider obj, int value)
        {
            SetValue(obj, EntityMemberInfo.ScaleMetaProperty, value);
        }
    }
}
