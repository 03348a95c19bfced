/*
 * Backs a WPF catalog tree whose root nodes come from a catalog tree loader for the selected user
 * profile. The profile list is built lazily on first read of Profiles. Each profile change
 * persists the profile UID and reloads the root nodes. Setting CurrentNode rebuilds the breadcrumb
 * list, records history, raises CurrentDataChanged and re-evaluates the commands. DoSetNodeAsRoot
 * and FindEntity clone the selected profile into a registered FakeUserProfile whose extra root
 * branch starts at a chosen node or entity, and DoReturnToOriginalProfile removes such a clone and
 * reselects its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.History;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Commands;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using Dalritor.Core.Logging;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.EntityCollections;
using DalritorDialogResult = Dalritor.Core.Components.DalritorDialogResult;

namespace Dalritor.Wpf.Controls.Tree
{
    /// <summary>
    /// Holds the tree state for one control: the profile list, the root nodes, the current node and
    /// the commands that act on that node.
    /// </summary>
    public class WpfTreeControlViewModel : ViewModelBase, ITreeControlViewModel, IEntitiesAddedListener, IUserProfileBranchProvider, ICommandsControlViewModel, ICurrentDataProvider, IRefreshableControl
    {
        /// <summary>
        /// Filled on the first read of Profiles and replaced wholesale by RefreshProfiles; code
        /// inside the class should go through Profiles so that initialization has run.
        /// </summary>
        private readonly ObservableList<UserProfileViewModel> _profiles;
        private readonly ObservableList<TreeNodeViewModel> _rootNodes;
        private readonly ICatalogTreeLoader _treeLoader;
        private readonly IAppCommandService _appCommandService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IEntityIconTable _entityIconTable;
        private readonly IPropertyHierarchyConverter _propertyHierarchyConverter;
        private readonly RelayCommand _showPathHistoryCommand;
        /// <summary>
        /// Written through the SelectedProfile setter, except that RefreshNodes and
        /// AddPathToHistory read it directly.
        /// </summary>
        private UserProfileViewModel _selectedProfile;
        private bool _isPathEditMode;
        private bool _isPathContextMenuShown;
        private TreeNodeViewModel _currentNode;
        private readonly IUserProfileManager _userProfileManager;
        private readonly IConfigurationService _configurationService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionParsing _expressionParsing;
        public readonly RelayCommand ExpandCommand;
        public readonly RelayCommand CollapseCommand;
        public readonly RelayCommand ShowEntitiesInTabCommand;
        /// <summary>
        /// Guards the one-time initialization in the Profiles getter together with
        /// _profilesInitialized.
        /// </summary>
        private readonly object _profilesLock = new object();
        private bool _profilesInitialized;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;

        public IUIApplicationService UiApplicationService { get; }

        public WpfTreeControlViewModel([NotNull] IUserProfileManager userProfileManager,
                                       [NotNull] IUIApplicationService uiApplicationService,
                                       [NotNull] IConfigurationService configurationService,
                                       [NotNull] IDataStructService dataStructService,
                                       [NotNull] IEntityManager entityManager,
                                       [NotNull] IExpressionParsing expressionParsing,
                                       [NotNull] IEntityCommandFactory entityCommandFactory,
                                       [NotNull] IWpfContextMenuService wpfContextMenuService,
                                       [NotNull] IEntityRepositoryFactory entityRepositoryFactory,
                                       [NotNull] ICatalogTreeLoader catalogTreeLoader,
                                       [NotNull] IAppCommandService appCommandService,
                                       [NotNull] IEntitiesCommandFactory entitiesCommandFactory,
                                       [NotNull] IListViewSettingsService listViewSettingsService,
                                       [NotNull] IEntityIconTable entityIconTable,
                                       [NotNull] IPropertyHierarchyConverter propertyHierarchyConverter)
        {
            _userProfileManager = userProfileManager;
            UiApplicationService = uiApplicationService;
            _configurationService = configurationService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _expressionParsing = expressionParsing;
            _entityCommandFactory = entityCommandFactory;
            ContextMenuService = wpfContextMenuService;
            _entityRepositoryFactory = entityRepositoryFactory;
            _treeLoader = catalogTreeLoader;
            _appCommandService = appCommandService;
            _listViewSettingsService = listViewSettingsService;
            _entityIconTable = entityIconTable;
            _propertyHierarchyConverter = propertyHierarchyConverter;

            _profiles = new ObservableList<UserProfileViewModel>();
            _rootNodes = new ObservableList<TreeNodeViewModel>();
            PathViewerItems = new ObservableList<TreeNodeViewModel>();
            _showPathHistoryCommand = new RelayCommand(DoShowPathHistory, null);
            // Enabled only when a node is current, collapsed and has at least one child;
            // CollapseCommand below is the mirror case.
            ExpandCommand = new RelayCommand(() => { CurrentNode.IsExpanded = true; }, () => CurrentNode != null && !CurrentNode.IsExpanded && CurrentNode.Children.Any());
            CollapseCommand = new RelayCommand(() => { CurrentNode.IsExpanded = false; }, () => CurrentNode != null && CurrentNode.IsExpanded && CurrentNode.Children.Any());

            // Opens the current catalog node's entities as a list view, choosing list settings for
            // the node's catalog entity type.
            ShowEntitiesInTabCommand = new RelayCommand(() =>
                {
                    var branch = GetBranch();
                    var entityType = CurrentNode.CatalogEntityType;
                    var context = CurrentNode.GetParents();

                    var listViewSettingses = _listViewSettingsService.GetSettings(entityType, true).ToArray();
                    ListViewSettings settings = null;
                    // The branch's DefaultListView is matched by settings Name; for example, a
                    // default of "Short" picks the settings named "Short", and if none has that
                    // name the first available settings are used instead.
                    if (branch != null && !String.IsNullOrEmpty(branch.DefaultListView))
                    {
                        settings = listViewSettingses.FirstOrDefault(it => it.Name == branch.DefaultListView);
                    }

                    if (settings == null)
                    {
                        settings = listViewSettingses.FirstOrDefault();
                    }
                    // Can-execute limits this to catalog and fictive sub-catalog nodes, whose
                    // GetObject result is cast to an entity repository here; settings may still be
                    // null when the type has no list settings.
                    var listContext = new ViewEntityListContext((IEntitiesRepository<IEntity>)CurrentNode.GetObject(), context, settings)
                                      {
                                          LogRecentAction = true
                                      };
                    entitiesCommandFactory.NewViewEntityList(listContext, null);
                },
                () => CurrentNode is CatalogTreeNodeViewModel || CurrentNode is FictiveSubCatalogTreeNodeViewModel);

            // Reloads the current node and then tells CurrentDataChanged listeners, so dependent
            // views re-read the current data after the reload.
            RefreshCommand = new RelayCommand(() =>
                {
                    CurrentNode?.Refresh();
                    CurrentDataChanged?.Invoke();
                },
                () => CurrentNode != null);
        }

        public ObservableList<UserProfileViewModel> Profiles
        {
            get
            {
                // The lock is a reentrant monitor, so the nested reads of Profiles made by
                // RefreshProfiles and SetLastUserProfileAsSelected on the same thread pass
                // straight through.
                lock (_profilesLock)
                {
                    if (!_profilesInitialized)
                    {
                        // The flag is set before the refresh because RefreshProfiles reads
                        // Profiles itself; setting it afterwards would re-enter this branch and
                        // recurse.
                        _profilesInitialized = true;
                        RefreshProfiles();
                        SetLastUserProfileAsSelected();
                    }

                    return _profiles;
                }

            }
        }

        public UserProfileViewModel SelectedProfile
        {
            get { return _selectedProfile; }
            set
            {
                // When SetPropertyValue reports no change, nothing is persisted, reloaded or
                // notified.
                if (!SetPropertyValue(ref _selectedProfile, value))
                {
                    return;
                }

                // Only profiles with a UID are remembered as the last profile;
                // SetLastUserProfileAsSelected later compares against this stored string.
                if (value != null && value.Profile.GetUID() != null)
                {
                    _configurationService.LastUserProfile = value.Profile.GetUID().ToString();
                }

                // Root nodes are reloaded before the second change notification so that bindings
                // reacting to it already see the new profile's tree.
                RefreshNodes();
                OnPropertyChanged(nameof(SelectedProfile));
                // The RevertTree command's availability depends on the selected profile, so it is
                // told to re-query CanExecute.
                _appCommandService.GetCommands().FirstOrDefault(c => c.Name == CommonCommandTypes.RevertTree.ToString())?.Command.OnCanExecuteChanged();
            }
        }

        public ICommand ShowPathHistoryCommand
        {
            get { return _showPathHistoryCommand; }
        }

        public bool IsPathContextMenuShown
        {
            get { return _isPathContextMenuShown; }
            set { SetPropertyValue(ref _isPathContextMenuShown, value, nameof(IsPathContextMenuShown)); }
        }

        public bool IsPathEditMode
        {
            get { return _isPathEditMode; }
            set { SetPropertyValue(ref _isPathEditMode, value, nameof(IsPathEditMode)); }
        }

        public ObservableList<TreeNodeViewModel> RootNodes
        {
            get { return _rootNodes; }
        }

        public TreeNodeViewModel CurrentNode
        {
            get { return _currentNode; }
            set
            {
                // A node whose entity has been deleted is never made current; the check refreshes
                // the surrounding tree instead and the old current node stays.
                if (CheckEntityIsDeletedAndRemove(value))
                {
                    return;
                }

                if (!SetPropertyValue(ref _currentNode, value, nameof(CurrentNode)))
                {
                    return;
                }

                RefreshPathPanelItems();
                // Only nodes with an Id are written to path history and update the caption; the
                // breadcrumb and command refresh still run for every change.
                if (value != null && value.Id != null)
                {
                    AddPathToHistory(value.GetParents());
                    OnPropertyChanged(nameof(Caption));
                }

                CurrentDataChanged?.Invoke();
                ExpandCommand.OnCanExecuteChanged();
                CollapseCommand.OnCanExecuteChanged();
                ShowEntitiesInTabCommand.OnCanExecuteChanged();
            }
        }

        public ObservableList<TreeNodeViewModel> PathViewerItems { get; }

        /// <summary>
        /// Rebuilds the sorted profile view models and reselects the same profile by reference,
        /// falling back to the first profile when it no longer exists.
        /// </summary>
        public void RefreshProfiles()
        {
            var profile = SelectedProfile;
            Profiles.ReplaceContents(_userProfileManager.GetProfiles().OrderBy(p => p.ProfileName).Select(it => new UserProfileViewModel(it)));
            // With no previous selection nothing is selected here; initial selection is left to
            // SetLastUserProfileAsSelected.
            if (profile != null)
            {
                SelectedProfile = Profiles.FirstOrDefault(it => it.Profile == profile.Profile) ?? Profiles.FirstOrDefault();
            }
        }

        /// <summary>
        /// Replaces all root nodes with fresh view models from the loader for the selected profile;
        /// with no profile the current roots are left as they are.
        /// </summary>
        public void RefreshNodes()
        {
            var profile = _selectedProfile;
            if (profile == null)
            {
                return;
            }

            var nodes = _treeLoader.GetRootNodes(_selectedProfile.Profile);
            _rootNodes.ReplaceContents(nodes.Select(CreateTreeNodeViewModel));
        }

        /// <summary>
        /// Returns true for an entity node whose entity is flagged deleted, after refreshing its
        /// parent, or the whole root list if it is a root; any other node returns false.
        /// </summary>
        public bool CheckEntityIsDeletedAndRemove(TreeNodeViewModel node)
        {

            // GetEntity is called with false, and only EntityTreeNodeViewModel nodes are checked,
            // so catalog nodes always pass.
            if (node is EntityTreeNodeViewModel && ((EntityTreeNodeViewModel)node).GetEntity(false).IsDeleted)
            {
                if (node.Parent != null)
                {
                    node.Parent.Refresh();
                }
                else if (RootNodes.Contains(node))
                {
                    RefreshNodes();
                }

                return true;
            }

            return false;
        }

        private TreeNodeViewModel CreateTreeNodeViewModel(ICatalogTreeNode model)
        {
            return TreeNodeViewModel.CreateTreeNodeViewModel(this, model, null, _entityManager, _expressionParsing, _treeLoader, _appCommandService, _propertyHierarchyConverter, _entityIconTable);
        }

        /// <summary>
        /// Builds the breadcrumb from the root down to the current node by walking Parent links
        /// upward and reversing; for A &gt; B &gt; C with C current, the walk gives C, B, A and the
        /// panel shows A, B, C.
        /// </summary>
        private void RefreshPathPanelItems()
        {
            if (CurrentNode == null)
            {
                PathViewerItems.Clear();
                return;
            }

            var itemsTemp = new List<TreeNodeViewModel>();
            var item = CurrentNode;
            do
            {
                itemsTemp.Add(item);
                item = item.Parent;
            } while (item != null);

            itemsTemp.Reverse();
            PathViewerItems.ReplaceContents(itemsTemp);
        }

        #region IRefreshableControl Members

        /// <summary>
        /// Re-runs RefreshCommand, and when the current node was a deleted entity, selects whatever
        /// now sits at its parent's former position in the parent's sibling list. CurrentNode must
        /// be non-null here.
        /// </summary>
        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            ObservableList<TreeNodeViewModel> sth;
            // The sibling list of the parent is the grandparent's children, or the root list when
            // the parent is a root or there is no parent.
            if (CurrentNode.Parent?.Parent == null)
            {
                sth = RootNodes;
            }
            else
            {
                sth = CurrentNode.Parent.Parent.Children;
            }
            var idx = -1;
            var entity = CurrentNode.GetObject() as IEntity;
            if (entity != null && entity.IsDeleted)
            {
                // Example: the parent was at index 3; if after refresh the list holds three items,
                // the index is clamped to 2 and that sibling becomes current.
                idx = sth.IndexOf(CurrentNode.Parent);
            }

            RefreshCommand?.Execute(null);
            if (idx >= sth.Count)
            {
                idx = sth.Count - 1;
            }

            if (idx >= 0)
            {
                CurrentNode = sth[idx];
            }
        }

        /// <summary>
        /// The tree reports no entities for external refresh.
        /// </summary>
        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            return new IEntity[0];
        }

        #endregion

        #region ICommandsControlViewModel Members

        public RelayCommand RefreshCommand { get; }

        /// <summary>
        /// Captures the node current at call time; the returned action refreshes it only if its
        /// root node is still among RootNodes, so a profile switch in between turns the action into
        /// a no-op.
        /// </summary>
        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            var node = CurrentNode;
            return (refreshParent, refreshFromDb) =>
            {
                if (node == null || !RootNodes.Contains(node.GetRootParentNode()))
                {
                    return;
                }

                node.Refresh();
            };
        }

        #endregion

        /// <summary>
        /// Leaves path edit mode and opens the history context menu for the breadcrumb.
        /// </summary>
        private void DoShowPathHistory()
        {
            IsPathEditMode = false;
            IsPathContextMenuShown = true;
        }

        /// <summary>
        /// Clones the selected profile into a FakeUserProfile whose root branch starts at the given
        /// node, registers it and selects it. Copied branches are demoted to non-root, and a new
        /// root branch is added whose content depends on the node kind; other node kinds throw
        /// ArgumentException.
        /// </summary>
        public void DoSetNodeAsRoot(TreeNodeViewModel context)
        {
            var node = context;
            var newProfile = new FakeUserProfile();
            newProfile.CopyFrom(SelectedProfile.Profile, null);
            newProfile.ProfileName = String.Format(Resources.WpfTreeControlViewModel_NewBranchWithRoot, SelectedProfile.Profile.ProfileName, node.Name);

            // The clone gets a ParentEntity only when the node Id carries both an entity id and an
            // entity type name.
            if (context.Id.EntityId != null && context.Id.EntityTypeName != null)
            {
                var type = _dataStructService.GetModel().GetEntityType(context.Id.EntityTypeName);
                newProfile.ParentEntity = _entityManager.GetEntity(context.Id.EntityId, type, false, false);
            }

            var branches = new List<FakeUserProfileBranch>();
            foreach (var branch in UserProfileHelper.GetBranches(SelectedProfile.Profile, _userProfileManager))
            {
                var newBranch = new FakeUserProfileBranch();
                newBranch.CopyFrom(branch);
                newBranch.Profile = newProfile;
                newBranch.IsRoot = false;
                branches.Add(newBranch);
            }

            var newRootBranch = new FakeUserProfileBranch();
            var entityTreeNodeViewModel = node as EntityTreeNodeViewModel;
            var catalogTreeNodeViewModel = node as CatalogTreeNodeViewModel;
            var fictiveSubCatalogTreeNodeViewModel = node as FictiveSubCatalogTreeNodeViewModel;
            if (entityTreeNodeViewModel != null)
            {
                var childEntity = _entityManager.GetEntity(entityTreeNodeViewModel.EntityUid);
                newRootBranch.BranchName = entityTreeNodeViewModel.Name;
                newRootBranch.TypeChild = childEntity.EntityType.Name;
                newRootBranch.HideCatalogBetweenEntities = true;
                // The entity root branch lists objects of the entity's type, filtered by an
                // expression on the "__this__" link property built from this entity, with catalogs
                // between entities hidden.
                newRootBranch.JoinFilter = (!Expression.Equal(new LinkEntityPropertyExpression("__this__", true), childEntity)).ToString();
            }
            else if (catalogTreeNodeViewModel != null)
            {
                var newBranchForEntity = catalogTreeNodeViewModel.Branch;
                newRootBranch.CopyFrom(newBranchForEntity);
                newRootBranch.TypeParent = null;
                // A catalog root reuses the node's branch settings, drops the parent type and
                // keeps the node's catalog filter as the join filter.
                newRootBranch.JoinFilter = catalogTreeNodeViewModel.CatalogFilter.ToString();
            }
            else if (fictiveSubCatalogTreeNodeViewModel != null)
            {
                var newBranchForEntity = fictiveSubCatalogTreeNodeViewModel.Branch;
                newRootBranch.CopyFrom(newBranchForEntity);
                newRootBranch.BranchName = fictiveSubCatalogTreeNodeViewModel.Name;
                newRootBranch.TypeParent = null;
                newRootBranch.JoinFilter = fictiveSubCatalogTreeNodeViewModel.CatalogFilter.ToString();
                // start is how many fictive levels already lie above this node; the hierarchy is
                // cut to the levels below it.
                var start = fictiveSubCatalogTreeNodeViewModel.Id.FictiveCatalogPath.Count;
                var model = _dataStructService.GetModel();
                var type = model.GetEntityType(newRootBranch.TypeChild);
                var datas = _propertyHierarchyConverter.FromString(type, fictiveSubCatalogTreeNodeViewModel.Branch.FictiveSubCatalog);
                // Example: a path of 2 levels over a 4-level hierarchy keeps levels 2 and 3 via
                // GetRange(2, 2), and the icon comes from level 1, the level this node stands for.
                newRootBranch.FictiveSubCatalog = _propertyHierarchyConverter.ToString(datas.GetRange(start, datas.Count - start));
                var iconId = datas[start - 1].IconId;
                newRootBranch.Icon = iconId.HasValue ? _entityIconTable.GetIconById(iconId.Value) : null;
            }
            else
            {
                throw new ArgumentException(@"context");
            }
            // Every root variant is marked as root and set to show objects in the tree before
            // being appended after the copied branches.
            newRootBranch.Profile = newProfile;
            newRootBranch.IsRoot = true;
            newRootBranch.ShowObjectsInTree = true;
            branches.Add(newRootBranch);

            newProfile.AddBranches(branches);
            _userProfileManager.AddProfile(newProfile);

            // The new profile is registered before the refresh so that the rebuilt list contains
            // it and it can be selected by reference.
            RefreshProfiles();
            SelectedProfile = Profiles.FirstOrDefault(it => it.Profile == newProfile);
            _appCommandService.GetCommands().FirstOrDefault(c => c.Name == CommonCommandTypes.RevertTree.ToString())?.Command.OnCanExecuteChanged();
        }

        /// <summary>
        /// Undoes a re-rooting: the selected profile must be a FakeUserProfile. Its OriginalProfile
        /// is reselected unless that original is a deleted UserProfile or an unregistered fake; in
        /// that case the user is warned and the first listed profile is used. The fake is then
        /// removed and the list rebuilt.
        /// </summary>
        internal void DoReturnToOriginalProfile()
        {
            var profileToRemove = (FakeUserProfile)SelectedProfile.Profile;

            var selectedProfile = profileToRemove.OriginalProfile;
            if ((selectedProfile is UserProfile && ((UserProfile)selectedProfile).IsDeleted) ||
                (selectedProfile is FakeUserProfile && !_userProfileManager.ContainsProfile(selectedProfile)))
            {
                UiApplicationService.ShowMessage(Resources.WpfTreeControlViewModel_OriginalProfileDeleted, Resources.WpfTreeControlViewModel_UndoTree, ButtonsType.OK, IconType.Warning);
                // The fallback is taken from the list before the fake is removed and the list is
                // rebuilt.
                selectedProfile = Profiles.FirstOrDefault()?.Profile;
            }

            _userProfileManager.RemoveProfile(profileToRemove);

            RefreshProfiles();
            SelectedProfile = Profiles.FirstOrDefault(it => it.Profile == selectedProfile);
        }

        /// <summary>
        /// Used on first profile load: picks the profile whose UID string equals the stored
        /// LastUserProfile, or the first profile if none matches or nothing is stored.
        /// </summary>
        private void SetLastUserProfileAsSelected()
        {
            var lastUserProfileUid = _configurationService.LastUserProfile;
            var newProfile = Profiles.FirstOrDefault(p => p.Profile.GetUID().ToString() == lastUserProfileUid);
            SelectedProfile = newProfile ?? Profiles.FirstOrDefault();
        }

        #region IHistoryControlProvider Members

        /// <summary>
        /// History entries whose display path string is empty are left out; the same filter applies
        /// to favorites below.
        /// </summary>
        public IEnumerable<SavedPathViewModel> GetPathHistoryItems()
        {
            return _configurationService.History.LastPaths.Where(p => !String.IsNullOrEmpty(WpfTreeHelper.GetDisplayPathString(p, _entityManager))).Select(p => new SavedPathViewModel(this, p, _entityManager));
        }

        public IEnumerable<SavedPathViewModel> GetPathFavoritesItems()
        {
            return _configurationService.History.FavoritePaths.Where(p => !String.IsNullOrEmpty(WpfTreeHelper.GetDisplayPathString(p, _entityManager))).Select(p => new SavedPathViewModel(this, p, _entityManager));
        }

        /// <summary>
        /// Profiles without a UID write no history. The parent sequence is reversed before it
        /// becomes a history item keyed by the profile, and AddPath receives ToString as the key
        /// selector for the item.
        /// </summary>
        private void AddPathToHistory(IEnumerable<object> context)
        {
            if (SelectedProfile?.Profile?.GetUID() == null)
            {
                return;
            }

            _configurationService.History.AddPath(WpfTreeHelper.GetHistoryItem(SelectedProfile.Profile, context.Reverse().ToArray()), o => o.ToString());
        }

        /// <summary>
        /// Navigates to a saved path. If the entry belongs to another profile, that UserProfile is
        /// loaded by CategoryId; the navigation stops with a message when it is missing, or when
        /// the user declines the switch. Otherwise the profile is selected before the path is
        /// resolved by its display string.
        /// </summary>
        public void MoveToPathFromHistory(HistoryItem historyItem)
        {
            var title = Common.Resource.Properties.Resources.Messages_WarningCaption;
            var pathStr = WpfTreeHelper.GetDisplayPathString(historyItem, _entityManager);


            if (SelectedProfile == null || !historyItem.CategoryId.Equals(SelectedProfile.Profile.GetUID()))
            {
                var profile = _entityManager.GetEntity<UserProfile>(historyItem.CategoryId, true);
                if (profile == null)
                {
                    var message = string.Format(Common.Resource.Properties.Resources.TreeControl_ProfileNotFound, pathStr);
                    UiApplicationService.ShowMessage(message, title);
                    return;
                }

                var q = string.Format(Common.Resource.Properties.Resources.TreeControl_ProfileChangedWarning, pathStr, profile.ProfileName);
                if (UiApplicationService.ShowMessageDialog(q, title, ButtonsType.YesNo, IconType.Warning) != DalritorDialogResult.Yes)
                {
                    return;
                }

                // The profile is matched with Equals, so a loaded UserProfile that is not in the
                // list leaves SelectedProfile null.
                SelectedProfile = Profiles.FirstOrDefault(it => Equals(it.Profile, profile));
            }

            if (!TrySetPath(pathStr))
            {
                UiApplicationService.ShowMessage(string.Format(Common.Resource.Properties.Resources.ObjectTreeViewControl_PathNotFound, title, pathStr));
            }
        }

        /// <summary>
        /// Resolves a "-&gt;"-separated name path from the roots down, loading children level by
        /// level. At each level the first node with a matching name wins. Example: "A-&gt;B" finds
        /// root A, populates its children and selects child B; a missing name at any level returns
        /// false without changing CurrentNode.
        /// </summary>
        public bool TrySetPath(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                // An empty path is a valid request that clears the selection.
                CurrentNode = null;
                return true;
            }

            var nodeNames = path.Split("->", StringSplitOptions.RemoveEmptyEntries);
            var node = RootNodes.FirstOrDefault(n => n.Name == nodeNames[0]);
            if (node == null)
            {
                return false;
            }

            foreach (var nodeName in nodeNames.Skip(1))
            {
                // Children are populated before they are searched, because nodes below the roots
                // may not have loaded them yet.
                node.PopulateChildren();
                node = node.Children.FirstOrDefault(n => n.Name == nodeName);
                if (node == null)
                {
                    return false;
                }
            }

            CurrentNode = node;
            return true;
        }

        /// <summary>
        /// Loader failures are reported to the user and turned into an empty child list, so a
        /// broken branch shows no children and the exception does not reach the tree binding.
        /// </summary>
        public IEnumerable<ICatalogTreeNode> GetSubNodes(TreeNodeViewModel node)
        {
            try
            {
                return _treeLoader.GetSubNodes(node.Branch.Profile, node.Id);
            }
            catch (CatalogTreeLoaderException e)
            {
                UiApplicationService.ShowError(e, @"Ошибка при загрузке каталога");
                return Enumerable.Empty<ICatalogTreeNode>();
            }
        }

        /// <summary>
        /// Produces the same "-&gt;" format that TrySetPath parses, built from the breadcrumb
        /// items.
        /// </summary>
        public string GetPathString()
        {
            return String.Join("->", PathViewerItems.Select(i => i.Name));
        }

        #endregion

        /// <summary>
        /// Opens the entity as the root of a new fake profile. The candidates are the stored
        /// UserProfile entries that have a branch linking to the entity's type; fake profiles are
        /// skipped. With several candidates the user picks one, and cancelling stops here. If that
        /// profile already has an original profile rooted at this entity the user is told and
        /// nothing is created.
        /// </summary>
        public void FindEntity(IEntity entity)
        {
            var profilesWidtNode = new List<UserProfile>();
            foreach (var profile in Profiles.Select(p => p.Profile).OfType<UserProfile>())
            {
                foreach (var branch in UserProfileHelper.GetBranches(profile, _userProfileManager))
                {
                    var model = _dataStructService.GetModel();
                    // A branch qualifies when its parent or child link type is exactly the
                    // entity's type, or when the entity's type is or inherits the child link type
                    // on a branch with ChildWithChild set.
                    var connectionToParent = UserProfileHelper.GetParentLinkEntityType(branch, model) == entity.EntityType;
                    var connectionToChild = UserProfileHelper.GetChildLinkEntityType(branch, model) == entity.EntityType;
                    var childWithChild = entity.EntityType.SelfOrInheritsFrom(UserProfileHelper.GetChildLinkEntityType(branch, model)) && branch.ChildWithChild == true;
                    if (!connectionToParent && !connectionToChild && !childWithChild)
                    {
                        continue;
                    }
                    profilesWidtNode.Add(profile);
                    // One qualifying branch is enough; the break keeps each profile in the
                    // candidate list once.
                    break;
                }
            }

            if (profilesWidtNode.Count == 0)
            {
                UiApplicationService.ShowMessage(Resources.WpfTreeControlViewModel_FindNodeInProfiles, Common.Resource.Properties.Resources.ExtendedActions_FindInTree);
                return;
            }

            // With exactly one candidate it is used directly without asking.
            var selectedProfile = profilesWidtNode.First();
            if (profilesWidtNode.Count > 1)
            {
                var entities = _entityCommandFactory.SelectEntitiesFromList(
                    _entityRepositoryFactory.GetListEntitiesRepositoryWithDefaultSettings(profilesWidtNode.Cast<IEntity>(), selectedProfile.EntityType), DevExpress.Xpf.Grid.MultiSelectMode.None, new[] { selectedProfile }, null, null, false, false,
                    String.Format(Resources.WpfTreeControlViewModel_SelectProfileTitle, entity.GetPresentationString()));

                if (entities == null)
                {
                    return;
                }

                selectedProfile = (UserProfile)entities.First();
            }

            if (_userProfileManager.ContainsOriginalProfileWithRoot(selectedProfile, entity))
            {
                UiApplicationService.ShowMessageDialog(Resources.WpfTreeControlViewModel_RootNodeExist, Resources.WpfTreeControlViewModel_RootNode);
                return;
            }

            // Builds the clone the same way as the entity case of DoSetNodeAsRoot, passing the
            // entity to CopyFrom and using the entity's own text as the branch name.
            var newProfile = new FakeUserProfile();
            newProfile.CopyFrom(selectedProfile, entity);
            newProfile.ProfileName = String.Format(Resources.WpfTreeControlViewModel_NewBranchWithRoot, selectedProfile.ProfileName, entity);

            var branches = new List<FakeUserProfileBranch>();
            foreach (var branch in UserProfileHelper.GetBranches(selectedProfile, _userProfileManager))
            {
                var newBranch = new FakeUserProfileBranch();
                newBranch.CopyFrom(branch);
                newBranch.Profile = newProfile;
                newBranch.IsRoot = false;
                branches.Add(newBranch);
            }

            var newBranchForEntity = new FakeUserProfileBranch
                                       {
                                           BranchName = entity.ToString(),
                                           TypeChild = entity.EntityType.Name,
                                           HideCatalogBetweenEntities = true,
                                           JoinFilter = (!Expression.Equal(new LinkEntityPropertyExpression("__this__", true), entity)).ToString(),
                                           Profile = newProfile,
                                           IsRoot = true,
                                           ShowObjectsInTree = true
                                       };
            branches.Add(newBranchForEntity);
            newProfile.AddBranches(branches);
            _userProfileManager.AddProfile(newProfile);
            RefreshProfiles();
            SelectedProfile = Profiles.FirstOrDefault(it => it.Profile == newProfile);
        }

        #region IEntitiesAddedListener Members

        /// <summary>
        /// After new entities are created, reloads the current node's children and selects the
        /// first node in its subtree whose entity UID is among the added ones. Entities without a
        /// UID are ignored, and CurrentNode must be non-null.
        /// </summary>
        public void OnEntitiesAdded(params IEntity[] addedEntities)
        {
            CurrentNode.RefreshChildren();
            var addedEntitiesUids = addedEntities.Select(e => e.UID).Where(uid => uid != null).ToList();
            var node = CurrentNode.FlattenTree(n => n.Children).OfType<EntityTreeNodeViewModel>().FirstOrDefault(n => addedEntitiesUids.Contains(n.EntityUid));
            if (node != null)
            {
                CurrentNode = node;
            }
        }

        #endregion

        #region IUserProfileBranchProvider Members

        /// <summary>
        /// Returns null when no node is current; ShowEntitiesInTabCommand reads this to pick a
        /// default list view.
        /// </summary>
        public IUserProfileBranch GetBranch()
        {
            return CurrentNode?.Branch;
        }

        #endregion

        public string Caption
        {
            // A fixed prefix, followed by " - " and the current node name when one is selected;
            // the CurrentNode setter raises the change only for nodes with an Id.
            get { return "Каталоги" + (CurrentNode != null ? " - " + CurrentNode.Name : ""); }
        }

        public IWpfContextMenuService ContextMenuService { get; }

        #region ICommandsControlViewModel Members

        /// <summary>
        /// A new dictionary is built on each call, keyed by the CommandName member names.
        /// </summary>
        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            return new Dictionary<string, RelayCommand>
                   {
                       {CommandName.Expand.ToString(), ExpandCommand},
                       {CommandName.Collapse.ToString(), CollapseCommand},
                       {CommandName.OpenList.ToString(), ShowEntitiesInTabCommand},
                       {CommandName.Refresh.ToString(), RefreshCommand},
                   };
        }

        #endregion

        #region ICurrentDataProvider Members

        /// <summary>
        /// Wraps the current node's object when it is an entity or an entity repository; no current
        /// node, or any other object, gives null.
        /// </summary>
        public CurrentDataObject GetCurrentDataObject()
        {
            if (CurrentNode == null)
            {
                return null;
            }

            var currObject = CurrentNode.GetObject();
            if (currObject is IEntity)
            {
                return new CurrentDataObject((IEntity)currObject);
            }
            if (currObject is IEntitiesRepository<IEntity>)
            {
                return new CurrentDataObject(currObject as IEntitiesRepository<IEntity>);
            }

            return null;
        }

        #endregion

        #region ITreeControlViewModel Members

        /// <summary>
        /// Raised by the CurrentNode setter on every effective change and by RefreshCommand after
        /// reloading the current node.
        /// </summary>
        public event Action CurrentDataChanged;

        #endregion
    }
}
