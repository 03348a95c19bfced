/*
 * Compares identifiable objects by Uid alone, both as a static helper and as a singleton
 * IEqualityComparer for use in collections and LINQ.
 */
using System.Collections.Generic;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Helpers
{
    public static class UniqueIdentifiableHelper
    {
        public static bool Equals(IUniqueIdentifiable x, IUniqueIdentifiable y)
        {
            var uidx = x?.Uid;
            var uidy = y?.Uid;
            // A null object and an object with a null Uid both count as having no Uid, so any two
            // such values are equal.
            if (uidx == null && uidy == null)
            {
                return true;
            }

            if (uidx == null)
            {
                return false;
            }

            if (uidy == null)
            {
                return false;
            }

            return uidx.Equals(uidy);
        }
    }

    public class UniqueIdentifiableEqualityComparer : IEqualityComparer<IUniqueIdentifiable>
    {
        static UniqueIdentifiableEqualityComparer()
        {
            Instance = new UniqueIdentifiableEqualityComparer();
        }

        private UniqueIdentifiableEqualityComparer()
        {
            
        }

        public static UniqueIdentifiableEqualityComparer Instance { get; private set; }
        public bool Equals(IUniqueIdentifiable x, IUniqueIdentifiable y)
        {
            return UniqueIdentifiableHelper.Equals(x, y);
        }

        public int GetHashCode(IUniqueIdentifiable obj)
        {
            // Returning 0 for a null object or a null Uid keeps hashes consistent with Equals,
            // which treats all of these as equal.
            if (obj == null || obj.Uid == null)
            {
                return 0;
            }

            return obj.Uid.GetHashCode();
        }
    }

}
