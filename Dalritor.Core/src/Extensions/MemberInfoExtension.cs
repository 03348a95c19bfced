/*
 * Typed wrapper over Attribute.GetCustomAttribute; yields null when the attribute is absent and
 * ignores inherited ones by default.
 */
using System;
using System.Reflection;

namespace Dalritor.Core.Extensions
{
    public static class MemberInfoExtension
    {
        public static T GetCustomAttribute<T>(this MemberInfo memberInfo, bool inherit = false) where T : Attribute
        {
            return (T)Attribute.GetCustomAttribute(memberInfo, typeof(T), inherit);
        }
    }
}
