/*
 * Keeps an in-memory user profile whose branches come from AddBranches rather than from a source,
 * and both branch lookups read only that list. CopyFrom seeds it from another profile, keeping
 * references to that profile and its root entity and copying matching property values through
 * reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles
{
    public class FakeUserProfile : IUserProfile
    {
        /// <summary>
        /// Both branch lookups read from this list. AddBranches appends without checking for
        /// duplicates, so a lookup by id returns the first match.
        /// </summary>
        private readonly List<FakeUserProfileBranch> _branches = new List<FakeUserProfileBranch>();

        public void AddBranches(IEnumerable<FakeUserProfileBranch> branches)
        {
            _branches.AddRange(branches);
        }

        public string ProfileName { get; set; }
        public string CategoryName { get => Resources.FakeUserProfile_Category; set { } }
        public IUserProfile OriginalProfile { get; private set; }
        public IEntity OriginalEntity { get; private set; }
        public IEntity ParentEntity { get; set; }
        public string Tag { get; set; }

        public ImageSource Icon { get; set; }

        public IUniqueIdentifier GetUID()
        {
            return null;
        }

        public IEnumerable<IUserProfileBranch> GetBranchesFromSource()
        {
            return _branches;
        }

        public IUserProfileBranch GetBranchFromSource(IUniqueIdentifier branchId)
        {
            // Static Equals treats two null ids as equal. The result is null when no branch
            // matches.
            return _branches.FirstOrDefault(it => Equals(it.GetUID(), branchId));
        }

        public void CopyFrom(IUserProfile source, IEntity rootEntity)
        {
            OriginalProfile = source;
            OriginalEntity = rootEntity;
            // Icon is set directly. The loop then copies only interface properties that have both
            // a getter and a setter, and CategoryName's setter discards whatever it receives.
            Icon = source.Icon;
            //совпадающие свойства копируем
            foreach (var prop in typeof(IUserProfile).GetProperties())
                if (prop.CanWrite && prop.CanRead)
                    prop.SetValue(this, prop.GetValue(source, null), null);
        }

        public override string ToString() => ProfileName;
    }
}
