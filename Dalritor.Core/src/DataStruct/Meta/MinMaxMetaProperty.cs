/*
 * Min and max bounds are stored as object, so any value type round-trips as it was set; an unset
 * bound returns the meta property's default, and a null provider skips writes.
 */
namespace Dalritor.Core.DataStruct.Meta
{
    public class MinMaxMetaProperty : MetaProperty
    {
        public static object GetMaxValue(IObjectMetaPropertyProvider obj)
        {
            return GetValue<object>(obj, EntityMemberInfo.MaxMetaProperty);
        }

        public static void SetMaxValue(IObjectMetaPropertyProvider obj, object value)
        {
            SetValue(obj, EntityMemberInfo.MaxMetaProperty, value);
        }

        public static void SetMinValue(IObjectMetaPropertyProvider obj, object value)
        {
            SetValue(obj, EntityMemberInfo.MinMetaProperty, value);
        }

        public static object GetMinValue(IObjectMetaPropertyProvider obj)
        {
            return GetValue<object>(obj, EntityMemberInfo.MinMetaProperty);
        }
    }
}
