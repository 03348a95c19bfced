using System;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Указывает поставщика объектов безопасности для экземпляров типа (и его наследников)
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true, AllowMultiple = false)]
    public sealed class SecurityObjectProviderAttribute : Attribute
    {
        public SecurityObjectProviderAttribute(Type providerType)
        {
            ProviderType = providerType;
        }

        /// <summary>
        /// Тип поставщика, наследник <see cref="SecurityObjectProvider"/>
        /// </summary>
        public Type ProviderType { get; }
    }
}
