/*
 * Process-wide map from a type to a SOID string, shared through one static field.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.Security
{
    public class SecurableGenericCommandCache
    {
        public static readonly Dictionary<Type, string> SoidsCache = new Dictionary<Type, string>();
    }
}
