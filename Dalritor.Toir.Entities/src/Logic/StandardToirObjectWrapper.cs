/*
 * Wraps a BaseStandardToirObject so that equality and hashing go by its UID alone: two wrappers
 * over different entity instances with equal UIDs compare equal and hash alike, which lets them
 * serve as dictionary keys and be deduplicated in lists.
 */
using Dalritor.Core.Common;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic
{
    public class StandardToirObjectWrapper
    {
        public StandardToirObjectWrapper(BaseStandardToirObject entity)
        {
            Entity = entity;
            // Read once here, so a null entity gives a null Uid; all wrappers of null entities are
            // then equal to each other and hash to 0.
            Uid = Entity?.UID;
        }

        public BaseStandardToirObject Entity { get; }
        public IUniqueIdentifier Uid { get; }

        public override string ToString()
        {
            return Entity?.ToString() ?? string.Empty;
        }

        #region Equals

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }


            // Exact type match, so an instance of a derived class never equals a plain wrapper.
            if (obj.GetType() != typeof(StandardToirObjectWrapper))
            {
                return false;
            }

            return Equals((StandardToirObjectWrapper) obj);
        }

        protected bool Equals(StandardToirObjectWrapper other)
        {
            return Equals(Uid, other.Uid);
        }

        public override int GetHashCode()
        {
            return Uid?.GetHashCode() ?? 0;
        }

        public static bool operator ==(StandardToirObjectWrapper left, StandardToirObjectWrapper right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(StandardToirObjectWrapper left, StandardToirObjectWrapper right)
        {
            return !Equals(left, right);
        }

        #endregion

        public static readonly StandardToirObjectWrapper[] EmptyArray = new StandardToirObjectWrapper[0];
    }
}
