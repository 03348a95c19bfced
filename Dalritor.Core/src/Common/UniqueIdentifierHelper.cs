/*
 * Helpers for IUniqueIdentifier that tolerate null: text and hash codes with defaults for null,
 * and ways to pull the Guid out of the UniqueIdentifierGuid implementation.
 */
using System;

namespace Dalritor.Core.Common
{
    public static class UniqueIdentifierHelper
    {
        /// <summary>
        /// A null identifier is printed as Guid.Empty, so both overloads return text in the same
        /// shape as for a real Guid.
        /// </summary>
        public static string ToString(IUniqueIdentifier uid)
        {
            return uid == null ? Guid.Empty.ToString() : uid.ToString();
        }

        public static string ToString(IUniqueIdentifier uid, string format)
        {
            return uid == null ? Guid.Empty.ToString(format) : uid.ToString(format);
        }

        public static int GetHashCode(object obj)
        {
            return obj == null ? 0 : obj.GetHashCode();
        }

        /// <summary>
        /// Casts directly, so any other implementation throws InvalidCastException and a null
        /// identifier fails when Guid is read; MaybeGetGuid gives null in those cases instead.
        /// </summary>
        public static Guid GetGuid(this IUniqueIdentifier uniqueIdentifier)
        {
            return ((UniqueIdentifierGuid)uniqueIdentifier).Guid;
        }

        public static Guid? MaybeGetGuid(this IUniqueIdentifier uniqueIdentifier)
        {
            var uidGuid = uniqueIdentifier as UniqueIdentifierGuid;
            return uidGuid != null ? uidGuid.Guid : (Guid?)null;
        }

        /// <summary>
        /// Returns the Guid boxed as object, or defaultValue for null or for another
        /// implementation; the object overload below does the same for any input.
        /// </summary>
        public static object GetGuid(IUniqueIdentifier uniqueIdentifier, object defaultValue)
        {
            var uidGuid = uniqueIdentifier as UniqueIdentifierGuid;
            return uidGuid != null ? uidGuid.Guid : defaultValue;
        }

        public static object GetGuid(object uniqueIdentifier, object defaultValue)
        {
            var uidGuid = uniqueIdentifier as UniqueIdentifierGuid;
            return uidGuid != null ? uidGuid.Guid : defaultValue;
        }

    }
}
