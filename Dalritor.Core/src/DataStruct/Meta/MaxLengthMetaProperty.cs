/*
 * Gets and sets the max-length integer; when it is unset, or the provider is null, the getter
 * returns the meta property's own default.
 */
namespace Dalritor.Core.DataStruct.Meta
{
    public class MaxLengthMetaProperty : MetaProperty
    {
        #region Public Methods
        public static void SetMaxLength(IObjectMetaPropertyProvider obj, int value)
        {
            SetValue(obj, EntityMemberInfo.MaxLengthIntMetaProperty, value);
        }

        public static int GetMaxLength(IObjectMetaPropertyProvider obj)
        {
            return GetValue<int>(obj, EntityMemberInfo.MaxLengthIntMetaProperty);
        }
        #endregion
    }
}
