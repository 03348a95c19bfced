using System;
using System.Collections.Concurrent;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Базовый поставщик объектов безопасности
    /// </summary>
    public abstract class SecurityObjectProvider : ISecurityObjectProvider
    {
        private static readonly ConcurrentDictionary<Type, SecurityObjectProvider> Providers = new ConcurrentDictionary<Type, SecurityObjectProvider>();

        public abstract SecurityObject GetSecurityObject(object obj);

        /// <summary>
        /// Поставщик, указанный атрибутом <see cref="SecurityObjectProviderAttribute"/> на типе или его
        /// предках; null, если атрибута нет. Один экземпляр на тип поставщика.
        /// </summary>
        public static SecurityObjectProvider GetProvider(Type type)
        {
            if (type == null)
            {
                return null;
            }

            var attribute = (SecurityObjectProviderAttribute)Attribute.GetCustomAttribute(type, typeof(SecurityObjectProviderAttribute), true);
            if (attribute == null)
            {
                return null;
            }

            return Providers.GetOrAdd(attribute.ProviderType, providerType => (SecurityObjectProvider)Activator.CreateInstance(providerType));
        }
    }
}
