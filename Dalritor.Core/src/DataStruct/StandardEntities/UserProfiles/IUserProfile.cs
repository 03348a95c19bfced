/*
 * A named, categorized profile with an icon and a string Tag. Its branches come from its source,
 * either all at once or one by IUniqueIdentifier. OriginalProfile, OriginalEntity and ParentEntity
 * are read-only.
 */
using Dalritor.Core.Common;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles {
    public interface IUserProfile {
        string ProfileName { get; set; }
        string CategoryName { get; set; }
        System.Windows.Media.ImageSource Icon { get; }

        IUniqueIdentifier GetUID();

        IEnumerable<IUserProfileBranch> GetBranchesFromSource();
        IUserProfileBranch GetBranchFromSource(IUniqueIdentifier branchId);

        IUserProfile OriginalProfile { get; }

        IEntity OriginalEntity { get; }

        IEntity ParentEntity { get; }
        string Tag { get; set; }
    }
}
