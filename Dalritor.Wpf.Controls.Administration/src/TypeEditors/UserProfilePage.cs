/*
 * Adds a "Профили" page to the data model editor, used mainly to check user profiles against the
 * current model. Validate walks every branch of every profile. It checks the optional parent type,
 * the child type, the fictive sub-catalog properties, the optional default list view and the
 * optional join filter expression. Each finding carries the path "Профили" / profile / branch and
 * the branch UID. The other members return fixed values: no editor, no structure column, OK on
 * save, allowed for every type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.Expressions;
using Dalritor.Core.Security;

namespace Dalritor.Wpf.Controls.TypeEditors
{
    /// <summary>
    /// The injected services are used only by Validate. The remaining interface members do not
    /// depend on them.
    /// </summary>
    public class UserProfilePage : IEntityTypeEditorPage
    {
        #region Fields

        /// <summary>
        /// Supplies the profiles and, for each profile, its branches.
        /// </summary>
        private readonly IUserProfileManager _userProfileManager;
        /// <summary>
        /// GetModel is called again for each lookup rather than being cached by this class.
        /// </summary>
        private readonly IDataStructService _dataStructService;
        /// <summary>
        /// Parses a branch's join filter and reports problems into a caller-supplied error list.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// Looks up a branch's default list view by name for the child type.
        /// </summary>
        private readonly IListViewSettingsService _listViewSettingsService;
        /// <summary>
        /// Turns a branch's FictiveSubCatalog string into property hierarchy entries for the child
        /// type.
        /// </summary>
        private readonly IPropertyHierarchyConverter _propertyHierarchyConverter;
        /// <summary>
        /// Passed through to filter parsing.
        /// </summary>
        private readonly IExpressionValidator _expressionValidator;

        #endregion

        #region Constructors
        
        /// <summary>
        /// Create instace of the class.
        /// </summary>
        public UserProfilePage(IUserProfileManager userProfileManager, IDataStructService dataStructService, 
            IExpressionParsing expressionParsing, IListViewSettingsService listViewSettingsService, 
            IPropertyHierarchyConverter propertyHierarchyConverter,IExpressionValidator expressionValidator)
        {
            // Stored as given, without checks.
            _userProfileManager = userProfileManager;
            _dataStructService = dataStructService;
            _expressionParsing = expressionParsing;
            _listViewSettingsService = listViewSettingsService;
            _propertyHierarchyConverter = propertyHierarchyConverter;
            _expressionValidator = expressionValidator;
        }

        #endregion

        #region Properties
        
        /// <summary>
        /// Return order.
        /// </summary>
        public int Order { get; } = 200;
        /// <summary>
        /// Gets or sets name.
        /// </summary>
        public string Name { get; set; } = "UserProfile";

        /// <summary>
        /// Gets or sets dispay name.
        /// </summary>
        public string DisplayName { get; set; } = "Профили";

        /// <summary>
        /// Gets or sets image.
        /// </summary>
        public ImageSource Image { get; set; } = ImageResourceHelper.GetImage("Image/new_dalritor/activate_32.png", "Dalritor.Common.Resource");

        #endregion

        #region Methods
        
        /// <summary>
        /// Get editor and viewModel for specific type.
        /// </summary>
        public Tuple<BaseEntityTypeEditorPage, IEntityTypeEditorPageViewModel> GetEditorWithViewModel(EntityType type, EntityTypeEditorViewModel parentViewModel)
        {
            // No editor page or view model is produced, whatever type is passed.
            return null;
        }

        /// <summary>
        /// Get soid.
        /// </summary>
        public object GetSoid()
        {
            return SecurityObject.ProfilesEditorSO;
        }

        /// <summary>
        /// Validate model.
        /// </summary>
        public IEnumerable<ValidationModelResult> Validate()
        {
            // Findings from all profiles and branches go into one list. A bad branch skips only
            // its own remaining checks.
            var result = new List<ValidationModelResult>();
            // Root of every finding's path. For example, profile "A" with branch "B" yields the
            // path ["Профили", "A", "B"].
            var pathPrefix = new[] {"Профили"};
            foreach (IUserProfile profile in _userProfileManager.GetProfiles())
            {
                // Append plus ToArray builds a new array at each level, so the branch path does
                // not change the profile prefix shared by its siblings.
                var profilePathPrefix = pathPrefix.Append(profile.ProfileName).ToArray();
                foreach (IUserProfileBranch branch in _userProfileManager.GetBranches(profile))
                {
                    var branchPathPrefix = profilePathPrefix.Append(branch.BranchName).ToArray();
                    // The parent type is optional and is checked only when named.
                    if (!string.IsNullOrEmpty(branch.TypeParent))
                    {
                        EntityType entityTypeParent = _dataStructService.GetModel().GetEntityType(branch.TypeParent);
                        if (entityTypeParent == null)
                        {
                            result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Не существует типа-родителя '{branch.TypeParent}'",
                                branchPathPrefix, branch.GetUID().ToString()));
                            // Skips the remaining checks for this branch, since they need the
                            // types to exist.
                            continue;
                        }
                    }
                    // The child type has no emptiness guard: every branch is checked for it.
                    if (_dataStructService.GetModel().GetEntityType(branch.TypeChild) == null)
                    {
                        result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Не существует типа-дитя '{branch.TypeChild}'",
                            branchPathPrefix, branch.GetUID().ToString()));
                        // Every later check resolves the child type, so the branch is abandoned
                        // here when it is missing.
                        continue;
                    }

                    List<PropertyHierarchyData> fictiveSubCatalogs = _propertyHierarchyConverter.FromString(
                            _dataStructService.GetModel().GetEntityType(branch.TypeChild),
                            branch.FictiveSubCatalog)
                        .ToList();
                    foreach (PropertyHierarchyData fictiveSubCatalog in fictiveSubCatalogs)
                    {
                        // An entry without a resolved property produces one error. The loop then
                        // stops, so a branch reports at most one fictive-catalog error.
                        if (fictiveSubCatalog.Property == null)
                        {
                            result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Не задано свойства фиктивных каталогов",
                                branchPathPrefix, branch.GetUID().ToString()));
                            break;
                        }
                        // An entry whose property name is set but not found on the child type is
                        // also reported once, and then the loop stops.
                        if (!string.IsNullOrEmpty(fictiveSubCatalog.PropertyName) && 
                            _dataStructService.GetModel().GetEntityType(branch.TypeChild).GetProperty(fictiveSubCatalog.PropertyName) == null)
                        {
                            result.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Не существует cвойство фиктивных каталогов '{fictiveSubCatalog.DisplayPropertyName}'",
                                branchPathPrefix, branch.GetUID ().ToString()));
                            break;
                        }
                    }

                    // Checked only when a default list view is named. A null lookup result is
                    // reported as a missing list.
                    if (!string.IsNullOrEmpty(branch.DefaultListView) &&
                        _listViewSettingsService.GetSettingsByName(
                                _dataStructService.GetModel().GetEntityType(branch.TypeChild), branch.DefaultListView,
                                false, true) == null)
                    {
                        result.Add(new ValidationModelResult(ValidationResultLevel.Error,
                            $"Задан не существующий список '{branch.DefaultListView}'",
                            branchPathPrefix, branch.GetUID().ToString()));
                    }

                    var joinFilter = branch.JoinFilter;
                    if (!string.IsNullOrEmpty(joinFilter))
                    {
                        // When a parent is named, it is known to exist here, because the earlier
                        // check would have skipped the branch.
                        EntityType parentType = !string.IsNullOrEmpty(branch.TypeParent)
                            ? _dataStructService.GetModel().GetEntityType(branch.TypeParent)
                            : null;
                        EntityType childType = !string.IsNullOrEmpty(branch.TypeChild)
                            ? _dataStructService.GetModel().GetEntityType(branch.TypeChild)
                            : null;
                        // A null nullable flag counts as false. With no parent, the context links
                        // only the child type, plus its subtypes if ChildWithChild is true. With a
                        // parent, the parent is added too, plus its subtypes if
                        // ShowParentChildCatalog is true.
                        var context = parentType == null
                            ? EntityTypeContext.CreateLink(childType,
                                (branch.ChildWithChild.HasValue && branch.ChildWithChild.Value)
                                    ? childType.GetChildTypes(true).ToArray()
                                    : null)
                            : EntityTypeContext.CreateLink(childType,
                                (branch.ChildWithChild.HasValue && branch.ChildWithChild.Value)
                                    ? childType.GetChildTypes(true).ToArray()
                                    : null, parentType,
                                (branch.ShowParentChildCatalog.HasValue && branch.ShowParentChildCatalog.Value)
                                    ? parentType.GetChildTypes(true).ToArray()
                                    : null);
                        // Every occurrence of "ContainerEntity" in the text is replaced by the
                        // parent-this token before parsing, so the filter can refer to the
                        // container.
                        joinFilter = joinFilter.Replace("ContainerEntity", LinkEntityPropertyExpression.ParentThis);
                        var errors = new List<ExpressionError>();
                        // Parsing fills the errors list instead of throwing, and the validator
                        // takes part in parsing.
                        _expressionParsing.ParseFilter(joinFilter, context, errors, _expressionValidator);
                        foreach (var expressionError in errors)
                        {
                            // Each parse problem keeps its own level, so warnings stay warnings.
                            result.Add(new ValidationModelResult(expressionError.Level, expressionError.Message, branchPathPrefix, branch.GetUID().ToString()));
                        }
                    }
                }
            }
            // Empty when every branch passes.
            return result;
        }

        /// <summary>
        /// Allowed for the type.
        /// </summary>
        public bool IsAllowedForType(EntityType type)
        {
            // Returns true for every type.
            return true;
        }

        /// <summary>
        /// Validate on save.
        /// </summary>
        public ValidationOnSaveResult ValidateOnSave(out IEnumerable<ValidationModelResult> messages)
        {
            // Nothing is checked on save: no messages, and OK.
            messages = Enumerable.Empty<ValidationModelResult>();
            return ValidationOnSaveResult.OK;
        }

        /// <summary>
        /// Edit command item for the data model editor.
        /// </summary>
        public BarItem EditCommandItem { get; } = null;

        /// <summary>
        /// Return model structure column.
        /// </summary>
        public TreeListColumn ModelStructureColumn { get; } = null;

        /// <summary>
        /// Get ModelStructureColumnInfo.
        /// </summary>
        public Tuple<string, object> GetModelStructureColumnInfo(EntityType entityType)
        {
            // No structure column information is supplied for any entity type.
            return null;
        }

        /// <summary>
        /// Remove current entityType from editor model.
        /// </summary>
        public void RemoveEntityType(EntityType currentItemEntityType)
        {
        }
        #endregion
    }
}
