/*
 * Supplies a single IUserProfileBranch through GetBranch.
 */
namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles {
    public interface IUserProfileBranchProvider {
        IUserProfileBranch GetBranch();
    }
}
