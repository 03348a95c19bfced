/*
 * Shows one user's security rights in the admin console: a tree of securable objects with the
 * user's effective read, write and execute rights, and a breakdown for the selected node. The
 * constructor loads the user's roles and builds the tree. The tree holds an entity-type branch
 * rooted at "Object", followed by custom security objects grouped by their Group name. Setting
 * CurrentNode asks the authorization manager for personal and inherited rights, for the user and
 * for each role. It wraps them in SecurityRightsInfo, whose reason properties pick the source that
 * explains each right. Smaller view models hold a chosen user type and a selectable user row.
 */
using DevExpress.Xpf.Core;
using Dalritor.Core;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Security;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    internal class SecurityRightsControlViewModel : ViewModelBase
    {
        #region Private Memeber

        /// <summary>
        /// Taken from the security service; answers the effective, personal and inherited right
        /// queries made for the tree and the grid.
        /// </summary>
        private readonly IAuthorizationManager _authorizationManager;

        private readonly IDataStructService _dataStructService;

        private SecurityObjectViewModel _currentNode;

        private readonly ImageSource _groupIcon;
        private readonly ImageSource _leafIcon;

        private readonly ISIDInfo _sidInfo;
        /// <summary>
        /// Role identifiers of the user; each one is queried alongside the user when the grid is
        /// refreshed.
        /// </summary>
        private readonly IEnumerable<IUniqueIdentifier> _memberOfSids;

        private SecurityRightsInfo _securityRightsInfo;

        /// <summary>
        /// Keys passed to CustomSecurityObject.RemoveSecurityObject by ReleaseData.
        /// </summary>
        private const string SECURITY_ENTITY_TYPE_GROUP = "SecurityEntityTypeGroup";
        private const string SECURITY_MODEL_VIEW_GROUP = "SecurityModelViewGroup";

        #endregion Private Memeber

        #region Constructor

        public SecurityRightsControlViewModel(ISIDInfo sidInfo,
                                              ISysUserRepository sysUserRepository,
                                              ISecurityService securityService,
                                              IDataStructService dataStructService)
        {
            _sidInfo = sidInfo;
            // ToList takes the roles once here, so every later selection reuses the same list
            // instead of asking the repository again.
            _memberOfSids = sysUserRepository.GetUserRoles(sidInfo.UID).ToList();

            _groupIcon = ImageResourceHelper.GetImage("Image/new_dalritor/FolderStructure_16.png");
            _leafIcon = ImageResourceHelper.GetImage("Image/new_dalritor/TreeItemImage_16.png");

            _dataStructService = dataStructService;
            _authorizationManager = securityService.AuthorizationManager;

            // Must exist before RefreshSecurityTree, which clears and fills this collection.
            RootNodes = new ObservableCollection<SecurityObjectViewModel>();

            RefreshSecurityTree();
        }

        #endregion Constructor

        #region Properties

        public ObservableCollection<SecurityObjectViewModel> RootNodes { get; }

        public SecurityObjectViewModel CurrentNode
        {
            get { return _currentNode; }

            set
            {
                // The new node is stored and announced first; the rights grid is then rebuilt from
                // it or hidden.
                SetPropertyValue(ref _currentNode, value, nameof(CurrentNode));
                // Group nodes built for a shared Group name carry no SecurityObject, and the
                // selection may be cleared; neither has rights to show, so the grid is hidden.
                if (value?.SecurityObject == null)
                    SecurityRightsInfo = null;
                else
                    RefreshRightInfoGrid(value.SecurityObject);
            }
        }

        public SecurityRightsInfo SecurityRightsInfo
        {
            get { return _securityRightsInfo; }

            set
            {
                // SecurityRightsInfoIsVisible is derived from this value, so it is raised here
                // too; without it, a binding on visibility would not follow a new or cleared grid.
                SetPropertyValue(ref _securityRightsInfo, value, nameof(SecurityRightsInfo), nameof(SecurityRightsInfoIsVisible));
            }
        }

        public bool SecurityRightsInfoIsVisible
        {
            get { return SecurityRightsInfo != null; }
        }

        #endregion Properties
        #region Methods

        #region Build Tree

        /// <summary>
        /// Rebuilds the whole tree: the entity-type branch is added as the first root, and root
        /// custom security objects are appended after it.
        /// </summary>
        private void RefreshSecurityTree()
        {
            RootNodes.Clear();

            // The "Object" entity type heads the entity branch; its node always gets the group
            // icon.
            var entityTypeRoot = _dataStructService.GetModel().GetEntityType("Object");

            var securityTypeGroup = new SecurityObjectViewModel(entityTypeRoot.GetCaption())
            {
                SecurityObject = new EntityTypeSecurityObject(entityTypeRoot),
                Icon = _groupIcon
            };
            AddEntityTypeNodes(entityTypeRoot, ref securityTypeGroup);

            RootNodes.Add(securityTypeGroup);

            AddChildSecurityObjects(null, RootNodes);
        }

        /// <summary>
        /// Depth-first: each business entity type that inherits directly from the given type
        /// becomes a child node and is expanded in turn. Entity-type nodes get no Read, Write or
        /// Execute values.
        /// </summary>
        private void AddEntityTypeNodes(EntityType entityType, ref SecurityObjectViewModel node)
        {
            foreach (var childEntityType in _dataStructService.GetModel().GetInheritedTypes(entityType.Name, false)
                                                              .Where(i => DalritorEntityTypeHelper.IsBusinessEntityType(i)))
            {
                var newNode = new SecurityObjectViewModel(childEntityType.GetCaption())
                {
                    SecurityObject = new EntityTypeSecurityObject(childEntityType),
                    Icon = _dataStructService.GetModel().GetInheritedTypes(childEntityType.Name, false).Any()
                    ? _groupIcon : _leafIcon
                };
                node.Children.Add(newNode);
                AddEntityTypeNodes(childEntityType, ref newNode);
            }
        }

        /// <summary>
        /// Recursive, depth-first builder for custom security objects; a null parent selects the
        /// root objects. Each object's children are built under its own node before its icon and
        /// rights are set.
        /// </summary>
        private void AddChildSecurityObjects(SecurityObject parentObj, ObservableCollection<SecurityObjectViewModel> nodes)
        {
            IEnumerable<SecurityObject> objs = null;

            if (parentObj == null)
                objs = CustomSecurityObject.GetRootSecurityObjects();
            else
                objs = CustomSecurityObject.GetChildSecurityObjects(parentObj);

            // Local to one call, so grouping applies only among siblings, and each recursion level
            // starts with an empty map.
            var groups = new Dictionary<string, SecurityObjectViewModel>();

            foreach (var childSecurityObject in objs)
            {
                var currentNodes = nodes;
                // An object with a Group goes under a shared group node, created where that group
                // first appears. Example: siblings A (Group "X"), B (no group), C (Group "X") give
                // X with children A and C, followed by B.
                if (childSecurityObject.Group != null)
                {
                    if (!groups.ContainsKey(childSecurityObject.Group))
                    {
                        // Group nodes have no SecurityObject, so selecting one hides the grid.
                        var newGroupNode = new SecurityObjectViewModel(childSecurityObject.Group)
                        {
                            Icon = _groupIcon
                        };
                        currentNodes.Add(newGroupNode);
                        groups[childSecurityObject.Group] = newGroupNode;
                    }
                    currentNodes = groups[childSecurityObject.Group].Children;
                }

                var newNode = new SecurityObjectViewModel(childSecurityObject.Description)
                {
                    SecurityObject = childSecurityObject
                };
                currentNodes.Add(newNode);

                AddChildSecurityObjects(childSecurityObject, newNode.Children);
                // Set after the recursion, because only then is it known whether the node got
                // children.
                newNode.Icon = newNode.Children.Any() ? _groupIcon : _leafIcon;

                // Types is a flag set; a column gets a value only for a right type the object
                // declares, so a read-only object leaves WriteRight and ExecuteRight unset.
                var myRight = _authorizationManager.GetEffectiveRight(childSecurityObject, _sidInfo.UID, false);
                if ((childSecurityObject.Types & SecurityRightTypes.Read) == SecurityRightTypes.Read)
                {
                    newNode.ReadRight = myRight.Allowed[SecurityRightTypes.Read];
                }
                if ((childSecurityObject.Types & SecurityRightTypes.Write) == SecurityRightTypes.Write)
                {
                    newNode.WriteRight = myRight.Allowed[SecurityRightTypes.Write];
                }
                if ((childSecurityObject.Types & SecurityRightTypes.Execute) == SecurityRightTypes.Execute)
                {
                    newNode.ExecuteRight = myRight.Allowed[SecurityRightTypes.Execute];
                }
            }
        }

        #endregion Build Tree

        #region Refresh Grid

        /// <summary>
        /// Gathers four sources for the grid: the user's own personal and inherited rights, and the
        /// personal and inherited rights of all roles merged through Combine. With no roles, both
        /// merged combos stay as newly constructed.
        /// </summary>
        private void RefreshRightInfoGrid(SecurityObject securityObject)
        {
            var personalRight = _authorizationManager.GetPersonalRight(securityObject, _sidInfo.UID);
            var inheritedRight = _authorizationManager.GetInheritedRight(securityObject, _sidInfo.UID);

            // Fresh combos per selection, so rights from an earlier node never carry over.
            var memberOfPersonalRight = new SecurityRightCombo();
            var memberOfInheritedRight = new SecurityRightCombo();
            foreach (var sid in _memberOfSids)
            {
                memberOfPersonalRight.Combine(_authorizationManager.GetPersonalRight(securityObject, sid));
                memberOfInheritedRight.Combine(_authorizationManager.GetInheritedRight(securityObject, sid));
            }

            SecurityRightsInfo = new SecurityRightsInfo(securityObject,
                                                        personalRight, inheritedRight,
                                                        memberOfPersonalRight, memberOfInheritedRight);
        }

        #endregion Refresh Grid

        /// <summary>
        /// Static and independent of any instance: removes the custom security objects stored under
        /// the two group keys. The tree already built in a live view model is left as it is.
        /// </summary>
        public static void ReleaseData()
        {
            CustomSecurityObject.RemoveSecurityObject(SECURITY_ENTITY_TYPE_GROUP);
            CustomSecurityObject.RemoveSecurityObject(SECURITY_MODEL_VIEW_GROUP);
        }

        #endregion Methods
    }

    /// <summary>
    /// Read-only snapshot of the four right sources for one security object. Its reason properties
    /// and Description carry localized display names for the grid.
    /// </summary>
    internal class SecurityRightsInfo
    {
        private readonly SecurityObject _securityObject;
        private readonly SecurityRightCombo _inheritedRight;
        private readonly SecurityRightCombo _personalRight;
        private readonly SecurityRightCombo _memberOfPersonalRight;
        private readonly SecurityRightCombo _memberOfInheritedRight;

        [LocalizedDisplayName("WriteRight")]
        public RightObtainedReason WriteReason
        {
            get
            {
                // Denials are checked before allowances across all sources, in the order personal,
                // inherited, role personal, role inherited. Example: personal allows Write and a
                // role denies it, so MemberOf is reported. NotRelated means no source mentions the
                // right.
                if (_personalRight.Denied[SecurityRightTypes.Write]) return RightObtainedReason.Personal;
                if (_inheritedRight.Denied[SecurityRightTypes.Write]) return RightObtainedReason.Inherited;
                if (_memberOfPersonalRight.Denied[SecurityRightTypes.Write]) return RightObtainedReason.MemberOf;
                if (_memberOfInheritedRight.Denied[SecurityRightTypes.Write]) return RightObtainedReason.MemberOfInherited;

                if (_personalRight.Allowed[SecurityRightTypes.Write]) return RightObtainedReason.Personal;
                if (_inheritedRight.Allowed[SecurityRightTypes.Write]) return RightObtainedReason.Inherited;
                if (_memberOfPersonalRight.Allowed[SecurityRightTypes.Write]) return RightObtainedReason.MemberOf;
                if (_memberOfInheritedRight.Allowed[SecurityRightTypes.Write]) return RightObtainedReason.MemberOfInherited;

                return RightObtainedReason.NotRelated;
            }
        }

        [LocalizedDisplayName("ReadRight")]
        public RightObtainedReason ReadReason
        {
            get
            {
                // Same precedence as WriteReason, applied to Read.
                if (_personalRight.Denied[SecurityRightTypes.Read]) return RightObtainedReason.Personal;
                if (_inheritedRight.Denied[SecurityRightTypes.Read]) return RightObtainedReason.Inherited;
                if (_memberOfPersonalRight.Denied[SecurityRightTypes.Read]) return RightObtainedReason.MemberOf;
                if (_memberOfInheritedRight.Denied[SecurityRightTypes.Read]) return RightObtainedReason.MemberOfInherited;

                if (_personalRight.Allowed[SecurityRightTypes.Read]) return RightObtainedReason.Personal;
                if (_inheritedRight.Allowed[SecurityRightTypes.Read]) return RightObtainedReason.Inherited;
                if (_memberOfPersonalRight.Allowed[SecurityRightTypes.Read]) return RightObtainedReason.MemberOf;
                if (_memberOfInheritedRight.Allowed[SecurityRightTypes.Read]) return RightObtainedReason.MemberOfInherited;

                return RightObtainedReason.NotRelated;
            }
        }

        [LocalizedDisplayName("ExecuteRight")]
        public RightObtainedReason ExecuteReason
        {
            get
            {
                // Same precedence as WriteReason, applied to Execute.
                if (_personalRight.Denied[SecurityRightTypes.Execute]) return RightObtainedReason.Personal;
                if (_inheritedRight.Denied[SecurityRightTypes.Execute]) return RightObtainedReason.Inherited;
                if (_memberOfPersonalRight.Denied[SecurityRightTypes.Execute]) return RightObtainedReason.MemberOf;
                if (_memberOfInheritedRight.Denied[SecurityRightTypes.Execute]) return RightObtainedReason.MemberOfInherited;

                if (_personalRight.Allowed[SecurityRightTypes.Execute]) return RightObtainedReason.Personal;
                if (_inheritedRight.Allowed[SecurityRightTypes.Execute]) return RightObtainedReason.Inherited;
                if (_memberOfPersonalRight.Allowed[SecurityRightTypes.Execute]) return RightObtainedReason.MemberOf;
                if (_memberOfInheritedRight.Allowed[SecurityRightTypes.Execute]) return RightObtainedReason.MemberOfInherited;

                return RightObtainedReason.NotRelated;
            }
        }

        [LocalizedDisplayName("Description")]
        public string Description
        {
            get
            {
                // The text shown for the selected object, read from the stored security object.
                return _securityObject.Description;
            }
        }

        /// <summary>
        /// Stores the combos as given; the reason properties read them on every get, so they must
        /// not be null.
        /// </summary>
        public SecurityRightsInfo(SecurityObject securityObject,
                                  SecurityRightCombo personalRight,
                                  SecurityRightCombo inheritedRight,
                                  SecurityRightCombo memberOfPersonalRight,
                                  SecurityRightCombo memberOfInheritedRight)
        {
            _securityObject = securityObject;
            _personalRight = personalRight;
            _inheritedRight = inheritedRight;
            _memberOfPersonalRight = memberOfPersonalRight;
            _memberOfInheritedRight = memberOfInheritedRight;
        }
    }

    /// <summary>
    /// Plain holder of the chosen user type; it raises no change notification.
    /// </summary>
    public class SelectUserTypeViewModel
    {
        public UserType CurrentOption { get; set; }
    }

    /// <summary>
    /// Row wrapper for a user; only IsSelected is editable and notifies, while the name and login
    /// read through to the wrapped UserInfo.
    /// </summary>
    public class UserInfoViewModel : ViewModelBase
    {
        private bool _isSelected;

        /// <summary>
        /// Set only by the constructor; UserName and Login read from it on every get.
        /// </summary>
        public UserInfo User { get; private set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { SetPropertyValue(ref _isSelected, value, nameof(IsSelected)); }
        }

        public string UserName
        {
            get { return User.UserName; }
        }

        public string Login
        {
            get { return User.Login; }
        }

        public UserInfoViewModel(UserInfo user)
        {
            User = user;
        }
    }
}
