/*
 * Reports where user profiles refer to a list view setting, an entity type or a property. Each
 * search walks every profile and each of its branches and collects usage labels per branch. The
 * result is indented text: one tab before a profile name, two before a branch name and three
 * before a usage label. A header line is placed above the results only when at least one usage is
 * found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.Dependency;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.CustomModel;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.TypeEditors
{
    /// <summary>
    /// Dependency provider that looks through user profile branches for references to a dependency.
    /// </summary>
    public class UserProfileDependencyProvider : IDalritorDependencyProvider
    {
        /// <summary>
        /// The profile manager supplies the profiles and their branches that every search walks.
        /// </summary>
        private readonly IUserProfileManager _userProfileManager;
        private readonly IDataStructService _dataStructService;
        /// <summary>
        /// Parses a branch's JoinFilter text into an expression that can list the types and
        /// properties it uses.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// Turns a branch's FictiveSubCatalog string into property hierarchy entries.
        /// </summary>
        private readonly IPropertyHierarchyConverter _propertyHierarchyConverter;
        private readonly IEntityManager _entityManager;

        public UserProfileDependencyProvider(
            IUserProfileManager userProfileManager,
            IDataStructService dataStructService,
            IExpressionParsing expressionParsing,
            IPropertyHierarchyConverter propertyHierarchyConverter, 
            IEntityManager entityManager)
        {
            _userProfileManager = userProfileManager;
            _dataStructService = dataStructService;
            _expressionParsing = expressionParsing;
            _propertyHierarchyConverter = propertyHierarchyConverter;
            _entityManager = entityManager;
        }

        /// <summary>
        /// Chooses the search by the dependency's runtime type, and the first matching check wins.
        /// List view results come back as several strings with the header as the first element.
        /// Entity type and property results come back as a single string that already contains the
        /// header. Any other dependency gives an empty sequence.
        /// </summary>
        public IEnumerable<string> SearchDependencies(IDalritorDependency dependency)
        {
            if (dependency is ListViewSettings)
            {
                var profiles = SearchListViewSettings(dependency as ListViewSettings);
                // The header is added only when at least one profile matched, so finding no usage
                // returns an empty list.
                if (profiles.Count > 0)
                    profiles.Insert(0, "Профили");

                return profiles;
            }
            if (dependency is EntityType)
            {
                var profiles = GetEntityTypeUsages(dependency as EntityType);
                if (!string.IsNullOrEmpty(profiles))
                    return new [] { profiles };
                else
                    return new List<string>();
            }
            if (dependency is IRuntimePropertyInfo)
            {
                var profiles = GetPropertyUsages(dependency as IRuntimePropertyInfo);
                if (!string.IsNullOrEmpty(profiles))
                    return new [] { profiles };
                else
                    return new List<string>();
            }

            return new string[]{};
        }

        /// <summary>
        /// A branch matches only when both its default list view name and its child type name equal
        /// those of the settings. For example, branch 'B' in profile 'P' gives one string: a tab
        /// and 'P', a new line, two tabs and 'B', a new line, then three tabs and the label.
        /// </summary>
        private List<string> SearchListViewSettings(ListViewSettings listViewSettings)
        {
            var profiles = new List<string>();
            foreach (var profile in _userProfileManager.GetProfiles())
            {
                var branches = new List<string>();
                foreach (var branch in _userProfileManager.GetBranches(profile))
                {
                    var branchUsages = new List<string>();

                    if (branch.DefaultListView == listViewSettings.Name &&
                        branch.TypeChild == listViewSettings.EntityType.Name)
                    {
                        branchUsages.Add("\t\t\tСписочная форма");
                    }

                    if (branchUsages.Any())
                        branches.Add(string.Format("\t\t'{0}'{1}{2}", branch.BranchName, Environment.NewLine, string.Join(Environment.NewLine, branchUsages)));
                }

                if (branches.Any())
                    profiles.Add(string.Format("\t'{0}'{1}{2}", profile.ProfileName, Environment.NewLine, string.Join(Environment.NewLine, branches)));
            }
            return profiles;
        }

        /// <summary>
        /// Checks the branch's join formula, child type and parent type for the given type, and
        /// returns an empty string when no branch uses it.
        /// </summary>
        public string GetEntityTypeUsages(EntityType type)
        {
            var profiles = new List<string>();
           foreach (var profile in _userProfileManager.GetProfiles())
           {
               var branches = new List<string>();
               foreach (var branch in _userProfileManager.GetBranches(profile))
               {
                    var branchUsages = new List<string>();
                    
                    // The join formula is checked in a link context made from the branch's child
                    // and parent entity types.
                    var context = EntityTypeContext.CreateLink(
                        UserProfileHelper.GetChildLinkEntityType(branch, _dataStructService.GetModel()),
                        UserProfileHelper.GetParentLinkEntityType(branch, _dataStructService.GetModel())
                        );
                    // A null JoinFilter is treated as an empty expression; otherwise every
                    // occurrence of ContainerEntity is replaced with the parent placeholder before
                    // parsing.
                    var filterText = branch.JoinFilter?.Replace("ContainerEntity", LinkEntityPropertyExpression.ParentThis);
                    var expr = filterText != null ? _expressionParsing.Parse(filterText) : Expression.Empty;
                    if (expr.GetUsedTypes(context, _entityManager).Contains(type))
                    {
                        branchUsages.Add("\t\t\tФормула связи");
                    }

                    // The child and parent types are compared by name, so one branch can add
                    // several labels.
                    if (branch.TypeChild == type.Name)
                    {
                        branchUsages.Add("\t\t\tТип дитё");
                    }

                    if (branch.TypeParent == type.Name)
                    {
                        branchUsages.Add("\t\t\tТип родитель");
                    }

                    if (branchUsages.Any())
                        branches.Add(string.Format("\t\t'{0}'{1}{2}", branch.BranchName, Environment.NewLine, string.Join(Environment.NewLine, branchUsages)));
                }

                if (branches.Any())
                    profiles.Add(string.Format("\t'{0}'{1}{2}", profile.ProfileName, Environment.NewLine, string.Join(Environment.NewLine, branches)));
            }

            if (profiles.Any())
                return string.Format("Профили{0}{1}", Environment.NewLine, string.Join(Environment.NewLine, profiles));
            else
                return "";
        }

        /// <summary>
        /// Checks the branch's fictive subcatalog hierarchy and its join formula for the given
        /// property, matching on both name and declaring type.
        /// </summary>
        public string GetPropertyUsages(IRuntimePropertyInfo property)
        {
            var profiles = new List<string>();
            foreach (var profile in _userProfileManager.GetProfiles())
            {
                var branches = new List<string>();
                foreach (var branch in _userProfileManager.GetBranches(profile))
                {
                    var branchUsages = new List<string>();
                    // The hierarchy is built against the branch's child entity type.
                    var propHierarchyDataList = _propertyHierarchyConverter.FromString(_dataStructService.GetModel().GetEntityType(branch.TypeChild), branch.FictiveSubCatalog);
                    foreach (var propHierarchyData in new List<PropertyHierarchyData>(propHierarchyDataList))
                    {
                        // A direct match on the hierarchy property adds the label once and stops
                        // scanning this branch's hierarchy.
                        if (propHierarchyData.Property.Name == property.Name && 
                            propHierarchyData.Property.DeclaringType == property.DeclaringType)
                        {
                            branchUsages.Add("\t\t\tСвойство фиктивных каталогов");
                            break;
                        }
                        else if (!string.IsNullOrEmpty(propHierarchyData.DisplayPropertyName) && propHierarchyData.DisplayPropertyName == property.Name)
                        {
                            var displayProp = _dataStructService.GetModel().GetEntityType(branch.TypeChild).GetProperty(propHierarchyData.DisplayPropertyName);
                            if (displayProp.DeclaringType == property.DeclaringType)
                            {
                                branchUsages.Add("\t\t\tСвойство фиктивных каталогов");
                                break;
                            }
                        }  
                    }

                    var filterText = branch.JoinFilter?.Replace("ContainerEntity", LinkEntityPropertyExpression.ParentThis);
                    var expr = filterText != null ? _expressionParsing.Parse(filterText) : Expression.Empty;
                    // The join formula is parsed the same way as in the entity type search, and a
                    // match is checked among the keys of the used properties.
                    if (expr.GetUsedProperties(EntityTypeContext.CreateLink(
                        UserProfileHelper.GetChildLinkEntityType(branch, _dataStructService.GetModel()),
                        UserProfileHelper.GetParentLinkEntityType(branch, _dataStructService.GetModel())
                        ), _entityManager).Keys.Any(it => it.Name == property.Name && it.DeclaringType == property.DeclaringType))
                    {
                        branchUsages.Add("\t\t\tФормула связи");
                    }

                    if (branchUsages.Any())
                        branches.Add(string.Format("\t\t'{0}'{1}{2}", branch.BranchName, Environment.NewLine, string.Join(Environment.NewLine, branchUsages)));
                }

                if (branches.Any())
                    profiles.Add(string.Format("\t'{0}'{1}{2}", profile.ProfileName, Environment.NewLine, string.Join(Environment.NewLine, branches)));
            }

            // The output uses the same format as the entity type search: a header line, then the
            // profile blocks, or an empty string when nothing matched.
            if (profiles.Any())
                return string.Format("Профили{0}{1}", Environment.NewLine, string.Join(Environment.NewLine, profiles));
            else
                return "";
        }
    }
}
