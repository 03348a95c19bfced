using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.StandardEntities.UserProfiles
{
    /// <summary>
    /// Extension methods for user profiles, their branches and managers.
    /// </summary>
    public static class UserProfileHelper
    {
        /// <summary>
        /// Determines whether the specified branch is root branch;
        /// </summary>
        /// <param name="branch">The branch.</param>
        /// <returns>True if branch is root branch, otherwise false.</returns>
        public static bool IsRootBranch(this IUserProfileBranch branch)
        {
            // A null IsRoot counts as not root, the same rule GetRootBranches applies.
            return branch.IsRoot ?? false;
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is associated to a fictive sub catalog.
        /// </summary>
        /// <value> <c>true</c> if this instance is fictive sub catalog; otherwise, <c>false</c> . </value>
        public static bool IsFictiveSubCatalog(this IUserProfileBranch branch)
        {
            // Any non-blank FictiveSubCatalog value marks the branch; whitespace alone does not.
            return !branch.FictiveSubCatalog.IsNullOrWhiteSpace();
        }

        /// <summary>
        /// Gets the parent link entity type.
        /// </summary>
        /// <param name="branch">The branch.</param>
        /// <param name="model">The model.</param>
        /// <returns>EntityType or null.</returns>
        public static EntityType GetParentLinkEntityType(this IUserProfileBranch branch, IModel model)
        {
            // Both null and empty TypeParent yield null, so callers comparing parent types by
            // reference match branches with no parent to a null type.
            if (string.IsNullOrEmpty(branch.TypeParent))
            {
                return null;
            }

            return model.GetEntityType(branch.TypeParent);
        }

        /// <summary>
        /// Gets the child link entity type.
        /// </summary>
        /// <param name="branch">The branch.</param>
        /// <param name="model">The model.</param>
        /// <returns>EntityType or null.</returns>
        public static EntityType GetChildLinkEntityType(this IUserProfileBranch branch, IModel model)
        {
            if (string.IsNullOrEmpty(branch.TypeChild))
            {
                return null;
            }

            return model.GetEntityType(branch.TypeChild);
        }

        /// <summary>
        /// Gets the possible child types.
        /// </summary>
        /// <param name="branch">The branch.</param>
        /// <param name="model">The model.</param>
        /// <returns></returns>
        public static IEnumerable<EntityType> GetPossibleChildTypes(this IUserProfileBranch branch, IModel model)
        {
            // ChildWithChild is nullable; only an explicit true widens the result to the child
            // type's descendants.
            if (branch.ChildWithChild != null && (bool)branch.ChildWithChild)
            {
                // If TypeChild is empty the child link type is null here, and the extension is
                // then called on null.
                return branch.GetChildLinkEntityType(model).GetChildTypesAndSelf();
            }

            // When TypeChild is empty this list holds a single null element rather than being
            // empty.
            return new List<EntityType> { branch.GetChildLinkEntityType(model) };
        }

        /// <summary>
        /// Gets the child link filter.
        /// </summary>
        /// <param name="branch">The branch.</param>
        /// <param name="model">The model.</param>
        /// <param name="expressionParsing">The expression parsing.</param>
        /// <param name="parentEntity">The parent entity.</param>
        /// <returns>Expression.</returns>
        public static Expression GetChildLinkFilter(
            this IUserProfileBranch branch,
            IModel model,
            IExpressionParsing expressionParsing,
            IEntity parentEntity = null)
        {
            // No child link type or no JoinFilter means there is nothing to join on, so the empty
            // expression is returned.
            EntityType entityType = branch.GetChildLinkEntityType(model);
            if (entityType != null && branch.JoinFilter != null)
            {
                string expressionString = branch.JoinFilter;
                if (parentEntity != null)
                {
                    // The ContainerEntity placeholder becomes the parent UID in quotes, e.g.
                    // "Parent = ContainerEntity" turns into "Parent = '<uid>'". Without a parent
                    // entity the placeholder is left in the text for the parser.
                    expressionString = expressionString.Replace("ContainerEntity", $"'{parentEntity.UID}'");
                }

                Expression expression = expressionParsing.Parse(expressionString);
                // A parse that yields null or an empty expression falls through to
                // Expression.Empty instead of applying extended data.
                if (expression != null
                    && !expression.IsEmpty())
                {
                    return expression.ApplyExtendedData(parentEntity, entityType);
                }
            }

            return Expression.Empty;
        }

        /// <summary>
        ///     Finds its "default" list view settings and returns those values to edit the result view.
        /// </summary>
        /// <param name="branch">The branch.</param>
        /// <param name="model">The model.</param>
        /// <param name="listViewSettingsService">The list view settings service instance.</param>
        /// <returns>ListViewSettings object or null if it cannot be found.</returns>
        public static ListViewSettings GetDefaultListView(this IUserProfileBranch branch, 
            IModel model,
            IListViewSettingsService listViewSettingsService)
        {
            // Without a child type there is no entity type to look settings up for, so null is
            // returned before either settings call.
            if (branch.GetChildLinkEntityType(model) == null)
            {
                return null;
            }

            // A named DefaultListView takes precedence; only when it is null or empty are the
            // type's default settings used.
            if (!string.IsNullOrEmpty(branch.DefaultListView))
            {
                return listViewSettingsService.GetSettingsByName(branch.GetChildLinkEntityType(model),
                    branch.DefaultListView,
                    true,
                    true);
            }

            return listViewSettingsService.GetDefaultSettings(branch.GetChildLinkEntityType(model), true, true);
        }

        /// <summary>
        /// Forces the manager to reload profiles.
        /// </summary>
        /// <param name="manager">The manager.</param>
        public static void RefreshProfiles(this IUserProfileManager manager)
        {
            manager.Refresh();
        }

        /// <summary>
        /// Gets the profile.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="profileId">The profile identifier.</param>
        /// <returns>IUserProfile.</returns>
        public static IUserProfile GetProfile(this IUserProfileManager manager,IUniqueIdentifier profileId)
        {
            // Matches by Equals on the UID, not by reference, and returns null when no profile has
            // that UID.
            return manager.GetProfiles().FirstOrDefault(it => Equals(it.GetUID(), profileId));
        }

        /// <summary>
        /// Gets the branches.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="manager">The manager.</param>
        /// <returns>IEnumerable&lt;IUserProfileBranch&gt;.</returns>
        public static IEnumerable<IUserProfileBranch> GetBranches(this IUserProfile profile, IUserProfileManager manager)
        {
            return manager.GetBranches(profile);
        }

        /// <summary>
        /// Gets the root branches.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="manager">The manager.</param>
        /// <returns>IEnumerable&lt;IUserProfileBranch&gt;.</returns>
        public static IEnumerable<IUserProfileBranch> GetRootBranches(this IUserProfile profile,
            IUserProfileManager manager)
        {
            // Branch order is kept from the manager, which loads branches sorted by ManualSort and
            // then BranchName.
            return manager.GetBranches(profile).Where(it => it.IsRoot.GetValueOrDefault(false));
        }

        /// <summary>
        /// Gets the branch.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="branchId">The branch identifier.</param>
        /// <param name="manager">The manager.</param>
        /// <returns>IUserProfileBranch.</returns>
        public static IUserProfileBranch GetBranch(this IUserProfile profile,
            IUniqueIdentifier branchId,
            IUserProfileManager manager)
        {
            return manager.GetBranches(profile).FirstOrDefault(it => Equals(it.GetUID(), branchId));
        }

        /// <summary>
        /// Gets the sub branches of given parent entity type.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="parentEntityType">Entity Type of parent entity.</param>
        /// <param name="manager">The manager.</param>
        /// <param name="model">The model.</param>
        /// <returns>IEnumerable&lt;IUserProfileBranch&gt;.</returns>
        public static IEnumerable<IUserProfileBranch> GetBranches(this IUserProfile profile,
            EntityType parentEntityType,
            IUserProfileManager manager,
            IModel model)
        {
            // ReferenceEquals relies on the model returning the same EntityType instance for a
            // given name. A null parentEntityType matches branches with no TypeParent.
            return manager.GetBranches(profile).Where(branch => ReferenceEquals(branch.GetParentLinkEntityType(model), parentEntityType));
        }

        /// <summary>
        /// Gets the sub branches of given child entity type.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="childEntityType">Entity Type of child entity.</param>
        /// <param name="manager">The manager.</param>
        /// <param name="model">The model.</param>
        /// <returns>IEnumerable&lt;IUserProfileBranch&gt;.</returns>
        public static IEnumerable<IUserProfileBranch> GetBranchesOfChildType(this IUserProfile profile,
            EntityType childEntityType,
            IUserProfileManager manager,
            IModel model)
        {
            // OfType drops any branch that is not a concrete UserProfileBranch, so branches of
            // other implementations never appear here.
            return manager.GetBranches(profile).OfType<UserProfileBranch>().Where(branch => ReferenceEquals(branch.GetChildLinkEntityType(model), childEntityType));
        }
    }
}
