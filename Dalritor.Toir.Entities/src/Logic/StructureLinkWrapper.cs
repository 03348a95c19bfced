/*
 * Wraps a structure link (an IncludedInToirObjectStructure with a Parent and a Child) with the
 * same UID-based equality as StandardToirObjectWrapper, and wraps both ends when constructed.
 * BuildMapOfParents then turns a sequence of these links into a child-to-parents lookup, keyed by
 * the child wrappers and thus by their UIDs.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic
{
    public class StructureLinkWrapper
    {
        public StructureLinkWrapper(IncludedInToirObjectStructure entity)
        {
            Entity = entity;
            Uid = Entity?.UID;

            // Both ends are wrapped even when the link or an end is null; such wrappers carry a
            // null Uid, so in BuildMapOfParents they all fall on one key.
            Parent = new StandardToirObjectWrapper(Entity?.Parent);
            Child = new StandardToirObjectWrapper(Entity?.Child);
        }
        public IncludedInToirObjectStructure Entity { get; }
        public IUniqueIdentifier Uid { get; }
        public StandardToirObjectWrapper Parent { get; }
        public StandardToirObjectWrapper Child { get; }

        public override string ToString()
        {
            return Entity?.ToString() ?? string.Empty;
        }

        #region Equals

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return false;
            }

            if (other == this)
            {
                return true;
            }


            if (other.GetType() != typeof(StructureLinkWrapper))
            {
                return false;
            }

            return Equals((StructureLinkWrapper) other);
        }


        protected bool Equals(StructureLinkWrapper other)
        {
            return Equals(Uid, other.Uid);
        }

        public override int GetHashCode()
        {
            return Uid?.GetHashCode() ?? 0;
        }

        public static bool operator ==(StructureLinkWrapper left, StructureLinkWrapper right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(StructureLinkWrapper left, StructureLinkWrapper right)
        {
            return !Equals(left, right);
        }
        #endregion
        /// <summary>
        /// Each child appears once as a key, and its parents are listed in first-seen order without
        /// repeats. Example: links A→C, B→C, A→C give C → [A, B].
        /// </summary>
        public static Dictionary<StandardToirObjectWrapper, StandardToirObjectWrapper[]> BuildMapOfParents(IEnumerable<StructureLinkWrapper> wrappedStandardStructureLinks)
        {
            var map = new Dictionary<StandardToirObjectWrapper, List<StandardToirObjectWrapper>>();
            foreach (var link in wrappedStandardStructureLinks)
            {
                if (!map.ContainsKey(link.Child))
                {
                    map[link.Child] = new List<StandardToirObjectWrapper>();
                }

                // Contains relies on the wrapper's UID equality, so the same parent reached
                // through separate links is counted once.
                if (!map[link.Child].Contains(link.Parent))
                {
                    map[link.Child].Add(link.Parent);
                }
            }

            // The lists are copied to arrays, so callers get fixed-size values.
            return map.ToDictionary((pair) => pair.Key, (pair) => pair.Value.ToArray());
        }
    }
}
