/*
 * Keeps a set of IUserProfile objects and their branches, returning both as arrays; branches are
 * added and removed per profile.
 */
namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles {
    public interface IUserProfileManager {
        void Refresh();

        IUserProfile[] GetProfiles();
        IUserProfileBranch[] GetBranches(IUserProfile profile);

        void AddProfile(IUserProfile profile);
        void RemoveProfile(IUserProfile profile);
        bool ContainsProfile(IUserProfile profile);

        void AddBranch(IUserProfile profile, IUserProfileBranch branch);
        void RemoveBranch(IUserProfile profile, IUserProfileBranch branch);

        bool ContainsOriginalProfileWithRoot(IUserProfile profile, IEntity rootEntity);
    }
}
