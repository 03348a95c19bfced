using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    ///     Содержит метдоды-расширения для UI-свойств
    /// </summary>
    public static class PropertyUIHelper
    {
        /// <summary>
        ///     Возвращает заголовок свойства
        /// </summary>
        /// <param name="property">Свойство сущности</param>
        /// <returns>Заголовок свойства</returns>
        public static string GetCaption(this IRuntimePropertyInfo property)
        {
            // A null property yields a null caption instead of an exception, so callers may pass
            // an unresolved property.
            return property == null ? null : UIMetaProperty.GetDisplayName(property);
        }
    }
}
