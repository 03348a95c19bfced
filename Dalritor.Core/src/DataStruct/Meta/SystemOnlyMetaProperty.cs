namespace Dalritor.Core.DataStruct.Meta
{
    public class SystemOnlyMetaProperty : MetaProperty
    {
        /// <summary>
        /// Устанавливает значение мета свойства "IsSystemOnly"
        /// </summary>
        public static void SetIsSystemOnly(IObjectMetaPropertyProvider obj, bool value)
        {
            // Stored unlocalized.
            SetValue(obj, EntityMemberInfo.IsSystemOnlyMetaProperty, value);
        }

        /// <summary>
        /// Получает значение мета свойства "IsSystemOnly"
        /// </summary>
        public static bool GetIsSystemOnly(IObjectMetaPropertyProvider obj)
        {
            return GetValue<bool>(obj, EntityMemberInfo.IsSystemOnlyMetaProperty);
        }
    }
}
