using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles
{
    /// <summary>
    /// Profile manager.
    /// </summary>
    public class UserProfileManager : IUserProfileManager
    {
        #region Fields

        private readonly ISecurityService _securityService;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        /// <summary>
        /// Cache of each profile and its ordered branch list. An empty dictionary means "not
        /// loaded", so every public member refreshes first when it finds no keys.
        /// </summary>
        private readonly Dictionary<IUserProfile, List<IUserProfileBranch>> _profiles =
            new Dictionary<IUserProfile, List<IUserProfileBranch>>();

        /// <summary>
        /// Guards _profiles. The lock is re-entrant, so public members may call Refresh while
        /// already holding it.
        /// </summary>
        private readonly object _lockObject = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserProfileManager"/> class.
        /// </summary>
        /// <param name="securityService">The security service instance.</param>
        /// <param name="entityManager">The entity manager instance.</param>
        /// <param name="dataStructService">The data struct service instance.</param>
        public UserProfileManager(ISecurityService securityService, IEntityManager entityManager, IDataStructService dataStructService)
        {
            _securityService = securityService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
        }

        #endregion

        #region IUserProfileManager Members

        /// <summary>
        ///     Reload profiles.
        /// </summary>
        public void Refresh()
        {
            lock (_lockObject)
            {
                // Only keys of type UserProfile are removed. Profiles of other IUserProfile types
                // added through AddProfile or AddBranch survive a refresh, and a reloaded key
                // equal to one of them makes the Add below throw.
                foreach (UserProfile p in _profiles.Keys.OfType<UserProfile>().ToList())
                {
                    // The list is cleared before removal, so arrays already returned from
                    // GetBranches are unaffected because they are copies.
                    _profiles[p].Clear();
                    _profiles.Remove(p);
                }

                
                // Filter to get only profile for this app tag
                Expression filter = Expression.Empty;
                // Conditions are OR-ed: a profile matches if its Tag contains any model tag,
                // case-insensitively. With no tags the filter stays Expression.Empty.
                foreach (string tagAccepted in _dataStructService.GetModel().Tags)
                {
                    filter = filter.Or(Expression.ContainsIgnoreCase(Expression.EntityProperty("Tag"), Expression.Constant(tagAccepted)));
                }

                IModel model = _dataStructService.GetModel();
                RetrieveOptions<UserProfile> options = new RetrieveOptions<UserProfile>(model) {LoadAllProperties = true, Filter = filter };

                var branchType = model.GetEntityType("UserProfileBranch");
                var profileProperty = branchType.GetProperty("Profile");
                var manualSortProperty = branchType.GetProperty("ManualSort");
                var nameProperty = branchType.GetProperty("BranchName");

                // The same tag filter is applied to the branches, and they are ordered by
                // ManualSort and then BranchName; the helper methods rely on this order.
                var retrieveProperty = new RetrieveProperty(profileProperty, options) { LoadAllProperties = true, Filter = filter, OrderBy = new [] { new OrderByProperty(manualSortProperty, SortDirection.Ascending), new OrderByProperty(nameProperty, SortDirection.Ascending)  } };
                
                var linkCatalog = options.AddCatalogToLoad(retrieveProperty, _securityService);

                foreach (EntityResult result in _entityManager.GetEntitiesEx(options).Entities)
                {
                    // Add throws if two results map to the same key. A result whose entity is not
                    // an IUserProfile yields a null key, and Add throws on that as well.
                    _profiles.Add(
                        result.Entity as IUserProfile,
                        result.Catalogs[linkCatalog].Select(er => (IUserProfileBranch)er.Entity).ToList());
                }
            }
        }

        /// <summary>
        ///     Gets all user profiles.
        /// </summary>
        /// <returns> IUserProfile []. </returns>
        public IUserProfile[] GetProfiles()
        {
            lock (_lockObject)
            {
                // An empty result triggers a reload, so if no profile matches the tags every call
                // queries again.
                if (_profiles.Keys.Count == 0)
                {
                    Refresh();
                }

                return _profiles.Keys.ToArray();
            }
        }

        /// <summary>
        ///     Gets user profile branches by user profile.
        /// </summary>
        /// <param name="profile">The profile instance.</param>
        /// <returns> UserProfileBranch []. </returns>
        public IUserProfileBranch[] GetBranches(IUserProfile profile)
        {
            lock (_lockObject)
            {
                if (_profiles.Keys.Count == 0)
                {
                    Refresh();
                }

                // An unknown profile gives an empty array, not null. The returned array is a copy,
                // so callers cannot change the cache through it.
                return _profiles.ContainsKey(profile) ? _profiles[profile].ToArray() : new IUserProfileBranch[] { };
            }
        }

        /// <summary>
        ///     Adds new user profile.
        /// </summary>
        /// <param name="profile"> Profile data. </param>
        public void AddProfile(IUserProfile profile)
        {
            lock (_lockObject)
            {
                if (_profiles.Keys.Count == 0)
                {
                    Refresh();
                }

                // Add throws if the profile is already cached. The refresh just before may itself
                // have loaded it.
                _profiles.Add(profile, new List<IUserProfileBranch>(profile.GetBranchesFromSource()));
            }
        }

        /// <summary>
        ///     Removes the profile.
        /// </summary>
        /// <param name="profile">The profile instance.</param>
        public void RemoveProfile(IUserProfile profile)
        {
            lock (_lockObject)
            {
                {
                    if (_profiles.Keys.Count == 0)
                    {
                        Refresh();
                    }

                    // Removing a profile only changes the cache; nothing is written to the store.
                    if (_profiles.ContainsKey(profile))
                    {
                        _profiles[profile].Clear();
                        _profiles.Remove(profile);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether this instance contains the specified profile.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <returns>True if profile contained in manager. Otherwise, false.</returns>
        public bool ContainsProfile(IUserProfile profile)
        {
            lock (_lockObject)
            {
                if (_profiles.Keys.Count == 0)
                {
                    Refresh();
                }

                return _profiles.ContainsKey(profile);
            }
        }

        /// <summary>
        ///     Adds the profile branch.
        /// </summary>
        /// <param name="profile"> The profile instance. </param>
        /// <param name="branch"> The branch instance. </param>
        public void AddBranch(IUserProfile profile, IUserProfileBranch branch)
        {
            lock (_lockObject)
            {
                if (_profiles.Keys.Count == 0)
                {
                    Refresh();
                }

                // Branches for an unknown profile create a new entry instead of being rejected.
                if (!_profiles.ContainsKey(profile))
                {
                    _profiles.Add(profile, new List<IUserProfileBranch>());
                }

                _profiles[profile].Add(branch);
            }
        }

        /// <summary>
        ///     Removes the profile branch.
        /// </summary>
        /// <param name="profile"> The profile instance. </param>
        /// <param name="branch"> The branch instance. </param>
        public void RemoveBranch(IUserProfile profile, IUserProfileBranch branch)
        {
            lock (_lockObject)
            {
                if (_profiles.Keys.Count == 0)
                {
                    Refresh();
                }

                if (!_profiles.ContainsKey(profile))
                    return;

                _profiles[profile].Remove(branch);
            }
        }

        /// <summary>
        /// Determines whether this instance contains original profile with Root.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="rootEntity">The root entity.</param>
        /// <returns>True if this instance contains original profile with Root. Otherwise, false.</returns>
        public bool ContainsOriginalProfileWithRoot(IUserProfile profile, IEntity rootEntity)
        {
            lock (_lockObject)
            {
                if (_profiles.Keys.Count == 0)
                {
                    Refresh();
                }

                // Compared with ==, i.e. by reference unless the types overload it.
                return _profiles.Any(p => p.Key.OriginalProfile == profile && p.Key.OriginalEntity == rootEntity);
            }
        }

        #endregion
    }
}
