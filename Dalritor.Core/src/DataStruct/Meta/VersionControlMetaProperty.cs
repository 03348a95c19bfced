/*
 * Reads and writes a boolean version-control flag on a meta-property provider, using the inherited
 * GetValue and SetValue keyed by IsUnderVersionControlMetaProperty.
 */
namespace Dalritor.Core.DataStruct.Meta
{
    public class VersionControlMetaProperty : MetaProperty
    {
        public static bool GetVersionControl(IObjectMetaPropertyProvider obj)
        {
            return GetValue<bool>(obj, ReferenceModelEntityType.IsUnderVersionControlMetaProperty);
        }
        public static void SetVersionControl(IObjectMetaPropertyProvider obj, bool value)
        {
            SetValue(obj, ReferenceModelEntityType.IsUnderVersionControlMetaProperty, value, false);
        }
    } 
}
