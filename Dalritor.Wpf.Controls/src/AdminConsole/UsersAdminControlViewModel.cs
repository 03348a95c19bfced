/*
 * Drives the users page of the admin console: a grid of `SysUser` entities plus commands to add,
 * edit and delete users and view a user's rights. Each changing action goes the same way: check
 * the right through the parent view model, hand the dialog work to the edit-user service, refresh
 * the grid, and write a user-manager log entry keyed by the user's UID. The grid view model is
 * created by the first `RefreshUsers` call, and the constructor depends on that happening before
 * it subscribes to the grid's selection collection. Selection changes arrive as weak events and
 * are passed on as property and can-execute notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Text;
using System.Windows;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm;
using Dalritor.Wpf.Controls.Grid;
using Controls2 = Dalritor.Wpf.Controls.Properties.Resources;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    /// <summary>
    /// Implements the weak event listener pattern, so subscribing to the grid's selection
    /// collection does not make that collection keep this view model alive.
    /// </summary>
    public class UsersAdminControlViewModel : ViewModelBase, IWeakEventListener
    {
        private readonly ISysUserRepository _sysUserRepository;
        private readonly ISecurityService _securityService;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IEditUserService _editUserService;
        private readonly IModelLogService _modelLogService;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IUIApplicationService _uiApplicationService;

        private readonly IDataStructService _dataStructService;

        private readonly RelayCommand _addCommand;
        private readonly RelayCommand _editCommand;
        private readonly RelayCommand _deleteCommand;

        private readonly RelayCommand _showRightTreeCommand;

        private EntitiesGridViewModel _usersGridViewModel;

        /// <summary>
        /// Set once by `RefreshUsers`; later refreshes reuse the same grid view model, so bindings
        /// and the selection subscription stay valid.
        /// </summary>
        public EntitiesGridViewModel UsersGridViewModel
        {
            get { return _usersGridViewModel; }
            set { SetPropertyValue(ref _usersGridViewModel, value); }
        }

        /// <summary>
        /// All right checks go through the parent, so this page enforces the same security rules as
        /// the rest of the admin console.
        /// </summary>
        private readonly MainAdminControlViewModel _parentViewModel;

        public UsersAdminControlViewModel(MainAdminControlViewModel parentViewModel,
            ISysUserRepository sysUserRepository, IEntitiesGridFactory entitiesGridFactory,
            IDataStructService dataStructService, ISecurityService securityService,
            IEntityRepositoryFactory entityRepositoryFactory, IEditUserService editUserService,
            IModelLogService modelLogService,
            IUIApplicationService uiApplicationService, IListViewSettingsService listViewSettingsService
            )

        {
            _parentViewModel = parentViewModel;
            _sysUserRepository = sysUserRepository;
            _securityService = securityService;
            _entityRepositoryFactory = entityRepositoryFactory;
            _editUserService = editUserService;
            _modelLogService = modelLogService;
            _entitiesGridFactory = entitiesGridFactory;
            _uiApplicationService = uiApplicationService;

            _dataStructService = dataStructService;

            // Both entity types are looked up by name in the data model; the user type drives the
            // grid's repository and presentation property.
            UserEntityType = dataStructService.GetModel().GetEntityType("SysUser");
            RoleEntityType = dataStructService.GetModel().GetEntityType("SecurityRole");
            UserListViewSettings = listViewSettingsService.GetDefaultSettings(UserEntityType, true, true);
            RoleListViewSettings = listViewSettingsService.GetDefaultSettings(RoleEntityType, true, true);

            // Opens a chooser and runs a different flow per option; a cancelled dialog or any
            // other option does nothing.
            _addCommand = new RelayCommand(
                () =>
                {
                    SelectUserTypeViewModel viewModel = new SelectUserTypeViewModel();
                    bool? result = _uiApplicationService.ShowWpfDialog(new SelectUserTypeWindow() { DataContext = viewModel });
                    if (result == true)
                    {
                        if (viewModel.CurrentOption == UserType.Dalritor)
                        {
                            AddUser();
                        }
                        else if (viewModel.CurrentOption == UserType.Windows)
                        {
                            AddDomainUser();
                        }
                    }
                },
                () => IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Manage));

            // Editing needs the manage right and exactly one selected user;
            // `SelectedUsers.Count()` re-enumerates the grid selection each time this is
            // evaluated.
            _editCommand = new RelayCommand(EditUser,
                () => IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Manage)
                      && SelectedUsers.Count() == 1);

            _deleteCommand = new RelayCommand(DeleteUser,
                () => IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Manage)
                      && SelectedUsers.Any());

            // Viewing the rights tree needs only a single selection, not the manage right.
            _showRightTreeCommand = new RelayCommand(ShowRightTree, () => SelectedUsers.Count() == 1);

            // Must run before the next line because it creates `UsersGridViewModel`; subscribing
            // first would dereference null.
            RefreshUsers();
            CollectionChangedEventManager.AddListener(UsersGridViewModel.SelectedItems, this);
        }

        /// <summary>
        /// Returns true only for collection-change events from the selection, telling the weak
        /// event manager the event was handled; any other manager type is reported as unhandled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                UsersGridOnCollectionChanged(sender, (NotifyCollectionChangedEventArgs)e);
                // Re-evaluates whether the rights tree can be shown now that the selection count
                // has changed.
                _showRightTreeCommand.OnCanExecuteChanged(null);
                return true;
            }

            return false;
        }

        public EntityType UserEntityType { get;  }

        public EntityType RoleEntityType { get; }

        public ListViewSettings UserListViewSettings { get; }
        public ListViewSettings RoleListViewSettings { get; }

        /// <summary>
        /// A lazy projection over the grid's selection, recomputed on every enumeration; selected
        /// rows whose entity is not a `SysUser` are skipped.
        /// </summary>
        public IEnumerable<SysUser> SelectedUsers
        {
            get
            {
                return UsersGridViewModel.SelectedItems.Select(evm => evm.Entity).OfType<SysUser>();
            }
        }

        /// <summary>
        /// If the service reports a cancelled or failed add, the method returns before refreshing
        /// or logging. Otherwise the new user is found again by login after the refresh so its row
        /// can be selected.
        /// </summary>
        public void AddUser()
        {
            SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Manage);

            UserInfo userInfo;
            if (!_editUserService.AddUser(out userInfo))
            {
                return;
            }

            RefreshUsers();

            SysUser userToSelect = _sysUserRepository.GetUserByName(userInfo.Login);
            SelectUser(userToSelect);

            string message = LogMessage.GetMessage(userInfo.Login, UserManagerActivityType.AddUser);
            _modelLogService.AddLogAction(LogAction.UserManager, userInfo.UID, message);
        }

        /// <summary>
        /// Checks that the Windows group exists before querying the domain. An Active Directory
        /// failure is shown as a message and ends the flow. The service's null result is treated as
        /// an empty list.
        /// </summary>
        public void AddDomainUser()
        {
            SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Manage);

            if (_editUserService.CheckWindowGroupExists() == false)
            {
                _uiApplicationService.ShowError(Common.Resource.Properties.Resources.WindowGroupIsNullErrorMessage);
                return;
            }

            UserInfo[] users;
            try
            {
                // The null-conditional keeps a null result null instead of throwing, and the
                // empty-array fallback below then turns it into an empty list.
                users = _editUserService.GetDomainUsers(true)
                                        ?.OrderBy(user => user.UserName)
                                        .ToArray();
            }
            catch (ActiveDirectoryOperationException ex)
            {
                _uiApplicationService.ShowMessageDialog(
                    ex.Message, Controls2.DomainUsersControl_Title, ButtonsType.Ok);
                return;
            }

            DomainUsersListViewModel viewModel = new DomainUsersListViewModel
            {
                Source = new ObservableCollection<UserInfoViewModel>(
                    (users ?? new UserInfo[0]).Select(user => new UserInfoViewModel(user)))
            };

            DomainUsersListControl control = new DomainUsersListControl { DataContext = viewModel };
            if (_uiApplicationService.ShowDialog(control, Controls2.DomainUsersControl_Title, ButtonsType.OkCancel, true) 
                == DalritorDialogResult.OK)
            {
                // Confirming with nothing ticked ends quietly, without calling the service or
                // refreshing.
                if (viewModel.GetSelected().Empty())
                {
                    return;
                }

                var addedUsers = _editUserService.AddDomainUsers(viewModel.GetSelected());
                RefreshUsers();

                // Logs the users the service reports as added, which can differ from the ticked
                // selection if some were not added.
                foreach (var user in addedUsers)
                {
                    string message = LogMessage.GetMessage(user.Login, UserManagerActivityType.AddUser);
                    _modelLogService.AddLogAction(LogAction.UserManager, user.UID, message);
                }
            }
        }

        /// <summary>
        /// Repeats the command's single-selection guard because the method is public and can be
        /// called without going through the command.
        /// </summary>
        public void EditUser()
        {
            if (SelectedUsers.Count() != 1)
            {
                return;
            }

            SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Manage);

            SysUser user = SelectedUsers.First();
            if (!_editUserService.EditUser(user, ButtonsType.OkCancel))
            {
                return;
            }

            RefreshUsers();

            // Reselects the same `SysUser` instance after the refresh; nothing happens if the user
            // no longer exists or the grid cannot match it.
            SelectUser(user);

            string message = LogMessage.GetMessage(user.UserName, UserManagerActivityType.EditUser);
            _modelLogService.AddLogAction(LogAction.UserManager, user.UID, message);
        }

        /// <summary>
        /// If the current user is among the selection, nothing is deleted. Built-in users are
        /// filtered out with a warning that lists them, and only the remainder goes on to
        /// `DeleteUsers`.
        /// </summary>
        public void DeleteUser()
        {
            if (!SelectedUsers.Any())
            {
                return;
            }

            SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Manage);

            string currentUserName = _securityService.GetCurrentUserName();
            if (SelectedUsers.Select(user => user.UserName).Contains(currentUserName))
            {
                _uiApplicationService.ShowMessage(
                    String.Format(Controls2.CurrentUserDeleteWarning, currentUserName),
                    Controls2.DeleteUsersWindowCaption, ButtonsType.Ok, IconType.Warning);
                return;
            }

            List<UserInfo> userInfosToDelete = SelectedUsers.Select(user => _sysUserRepository.CreateUserInfo(user)).ToList();

            List<UserInfo> usersToDelete = new List<UserInfo>();
            StringBuilder builtInNames = new StringBuilder();
            // Each built-in login is quoted and followed by ", "; for logins A and B the text
            // becomes "'A', 'B', " and the trim below makes it "'A', 'B'".
            foreach (UserInfo userInfo in userInfosToDelete)
            {
                if (userInfo.IsBuiltIn)
                {
                    builtInNames.Append("'").Append(userInfo.Login).Append("', ");
                }
                else
                {
                    usersToDelete.Add(userInfo);
                }
            }

            // A lower count after filtering means at least one built-in user was skipped, so the
            // warning appears only in that case.
            if (userInfosToDelete.Count > usersToDelete.Count)
            {
                if (builtInNames.Length > 0)
                {
                    builtInNames.Remove(builtInNames.Length - 2, 2);
                }
                _uiApplicationService.ShowMessage(
                    string.Format(Controls2.DeleteUser_BuiltInUserWarning, builtInNames.ToString()),
                    Controls2.DeleteUserWindowCaption, ButtonsType.Ok, IconType.Warning);
            }

            DeleteUsers(usersToDelete);
        }

        /// <summary>
        /// Materialises the input once so the service and the log loop see the same users; the log
        /// is written only when the service reports success.
        /// </summary>
        private void DeleteUsers(IEnumerable<UserInfo> userInfosToDelete)
        {
            List<UserInfo> list = userInfosToDelete.ToList();
            if (!_editUserService.DeleteUsers(list))
            {
                return;
            }

            RefreshUsers();

            foreach (UserInfo userInfo in list)
            {
                string message = LogMessage.GetMessage(userInfo.Login, UserManagerActivityType.DeleteUser);
                _modelLogService.AddLogAction(LogAction.UserManager, userInfo.UID, message);
            }
        }

        /// <summary>
        /// Needs exactly one selected user and the manage right, and logs only when the service
        /// reports that the password was changed.
        /// </summary>
        public void SetPassword()
        {
            if (SelectedUsers.Count() != 1)
            {
                return;
            }

            SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Manage);

            UserInfo userInfo = _sysUserRepository.CreateUserInfo(SelectedUsers.First());

            if (!_editUserService.ChangePassword(userInfo, false))
            {
                return;
            }

            string message = LogMessage.GetMessage(userInfo.Login, UserManagerActivityType.ChangePassword);
            _modelLogService.AddLogAction(LogAction.UserManager, userInfo.UID, message);
        }

        /// <summary>
        /// Opens the selected user's rights tree in a modal dialog captioned with the user's SID
        /// description, then calls the view model's static `ReleaseData` after the dialog closes.
        /// </summary>
        internal void ShowRightTree()
        {
            if (SelectedUsers.Count() != 1)
            {
                return;
            }

            UserInfo userInfo = _sysUserRepository.CreateUserInfo(SelectedUsers.First());

            SecurityRightsControlViewModel viewModel = new SecurityRightsControlViewModel(userInfo, _sysUserRepository, _securityService, _dataStructService);
            SecurityRightsControl control = new SecurityRightsControl() { DataContext = viewModel };
            _uiApplicationService.ShowDialog(control,
                String.Format(Controls2.SecurityRightsTreeControl_Caption, userInfo.SIDDescription),
                ButtonsType.Ok, true);
            SecurityRightsControlViewModel.ReleaseData();
        }

        /// <summary>
        /// The first call builds the grid and registers the four commands under the keys "Add",
        /// "Edit", "Delete" and "ShowRightTree". Later calls only run the grid's own refresh
        /// command.
        /// </summary>
        public void RefreshUsers()
        {
            var entitiesRepository =
                _entityRepositoryFactory.GetDbEntitiesRepositoryWithDefaultSettings<IEntity>(UserEntityType, null, null);

            if (UsersGridViewModel == null)
            {
                UsersGridViewModel =
                    _entitiesGridFactory.CreateEntitiesGridViewModel(entitiesRepository, true, true,
                        EntityTypeHelper.GetPresentationProperty(UserEntityType));

                Dictionary<string, RelayCommand> commandsDictionary = new Dictionary<string, RelayCommand>
                {
                    {"Add", _addCommand},
                    {"Edit", _editCommand},
                    {"Delete", _deleteCommand},
                    {"ShowRightTree", _showRightTreeCommand}
                };
                UsersGridViewModel.SetAdditionalCommands(commandsDictionary);
            }
            else
            {
                UsersGridViewModel.RefreshCommand.Execute(null);
            }
        }

        /// <summary>
        /// Offers only roles the user does not have yet, since the user's current roles are removed
        /// from the full list, and allows picking several. Each chosen role is then assigned one by
        /// one, and only when the dialog returns true.
        /// </summary>
        public void AddRolesToUser()
        {
            if (SelectedUsers.Count() != 1)
                return;

            SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Manage);

            SysUser seusUser = SelectedUsers.First();

            var list = _sysUserRepository.GetSecurityRoles().ToList();
            list.RemoveMany(seusUser.Roles);

            var title = Controls2.RoleOfUser_Add;

            GenericSelectorViewModel<SecurityRole> viewModel = new GenericSelectorViewModel<SecurityRole>(
                list, null, false) { Title = title, AllowMultipleSelect = true };

            // The "Item." prefix binds each column through the selector's row wrapper to the
            // `SecurityRole` property of the same name.
            viewModel.ColumnViewModels.ReplaceContents(new[]
            {
                new ColumnViewModel("RoleName")
                    {Header = "Имя", PropertyPathPrefix = "Item."},
                new ColumnViewModel("Description")
                    {Header = "Описание", PropertyPathPrefix = "Item."}
            });

            GenericSelectorForm control = new GenericSelectorForm {DataContext = viewModel};

            var dialogResult = _uiApplicationService.ShowWpfDialog(control);
            if (dialogResult == true)
            {
                foreach (var role in viewModel.Results)
                {
                    _sysUserRepository.PutUserToRole(seusUser, role);
                }
            }
        }

        /// <summary>
        /// Raises a change for `SelectedUsers` by name, because that property is computed and never
        /// stores the selection itself.
        /// </summary>
        private void UsersGridOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("SelectedUsers");
        }

        /// <summary>
        /// A null user, for example when a lookup by login found nothing, is ignored instead of
        /// clearing or changing the selection.
        /// </summary>
        public void SelectUser(SysUser user)
        {
            if (user != null)
            {
                UsersGridViewModel.SelectItems(new[] { user });
            }
        }

        internal bool IsSecurityAllowed(object obj, SecurityRightTypes rightTypes)
        {
            return _parentViewModel.IsSecurityAllowed(obj, rightTypes);
        }

        /// <summary>
        /// Delegates to the parent, which decides what happens when the right is missing.
        /// </summary>
        private void SecurityDemand(object obj, SecurityRightTypes rightTypes)
        {
            _parentViewModel.SecurityDemand(obj, rightTypes);
        }
    }
}
