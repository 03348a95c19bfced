/*
 * Exposes the provider's IsValueChanged check as an extension named IsPropertyValueChanged.
 */
namespace Dalritor.Core.DataStruct.Helpers
{
    public static class EntityPropertyValueProviderHelper
    {
        public static bool IsPropertyValueChanged(this IEntityPropertyValueProvider provider, IEntityPropertyInfo property)
        {
            return provider.IsValueChanged(property);
        }
    }
}
