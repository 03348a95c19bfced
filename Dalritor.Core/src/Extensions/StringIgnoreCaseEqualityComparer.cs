/*
 * Treats strings as equal when they match ordinally ignoring case, and hashes the invariant
 * lower-case form so such keys can share a dictionary or set.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Core.Extensions
{
    public class StringIgnoreCaseEqualityComparer : IEqualityComparer<string>
    {
        public bool Equals(string x, string y)
        {
            // x must not be null, since Equals is called on it.
            return x.Equals(y, StringComparison.OrdinalIgnoreCase);
        }

        public int GetHashCode(string obj)
        {
            return obj.ToLowerInvariant().GetHashCode();
        }
    }
}
