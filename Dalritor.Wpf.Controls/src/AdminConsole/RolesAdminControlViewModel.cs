/*
 * Lets an administrator list security roles in a grid, add, edit or delete them, and add users to
 * one role. Each mutating method first calls the parent view model's SecurityDemand for write
 * rights on the security object. It then works through IEditRoleService or the repositories. The
 * role add, edit and delete paths also reload the grid and write a log entry. The grid is created
 * by the first RefreshRoles call and reused after that. A weak listener on the grid's
 * SelectedItems re-announces SelectedRoles, which both the methods and the grid commands read.
 */
namespace Dalritor.Wpf.Controls.AdminConsole
{
   using System.Collections.Generic;
   using System.Collections.Specialized;
   using System.Linq;
   using System.Windows;
   using System.Windows.Controls;
   using Dalritor.Core.Common.Interfaces;
   using Dalritor.Core.Components;
   using Dalritor.Core.DataStruct;
   using Dalritor.Core.DataStruct.EntityCollections;
   using Dalritor.Core.DataStruct.ListViews;
   using Dalritor.Core.DataStruct.Service;
   using Dalritor.Core.DataStruct.Services;
   using Dalritor.Core.DataStruct.StandardEntities;
   using Dalritor.Core.DataStruct.StandardEntities.Repository;
   using Dalritor.Core.Extensions;
   using Dalritor.Core.Security;
   using Dialogs.GenericSelectorForm;
   using Dalritor.ModelServices;
   using Controls;
   using Core;
   using Grid;
   using Properties;

   public class RolesAdminControlViewModel : ViewModelBase, IWeakEventListener
   {
      private readonly ISysUserRepository _sysUserRepository;
      private readonly IEntityRepositoryFactory _entityRepositoryFactory;
      private readonly IEditRoleService _editRoleService;
      private readonly IModelLogService _modelLogService;
      private readonly IEntitiesGridFactory _entitiesGridFactory;
      private readonly IUIApplicationService _uiApplicationService;
      private readonly ISecurityRoleRepository _securityRoleRepository;

      private EntitiesGridViewModel _rolesGridViewModel;
      private readonly MainAdminControlViewModel _parentViewModel;

      public RolesAdminControlViewModel(
         MainAdminControlViewModel parentViewModel,
         ISysUserRepository sysUserRepository,
         IEntitiesGridFactory entitiesGridFactory,
         IDataStructService dataStructService,
         IEntityRepositoryFactory entityRepositoryFactory,
         IEditRoleService editRoleService,
         IModelLogService modelLogService,
         IUIApplicationService uiApplicationService,
         ISecurityRoleRepository securityRoleRepository,
         IListViewSettingsService listViewSettingsService)
      {
         _parentViewModel = parentViewModel;
         _sysUserRepository = sysUserRepository;
         _entityRepositoryFactory = entityRepositoryFactory;
         _editRoleService = editRoleService;
         _modelLogService = modelLogService;
         _entitiesGridFactory = entitiesGridFactory;
         _uiApplicationService = uiApplicationService;
         _securityRoleRepository = securityRoleRepository;

         UserEntityType = dataStructService.GetModel().GetEntityType("SysUser");
         RoleEntityType = dataStructService.GetModel().GetEntityType("SecurityRole");

         UserListViewSettings = listViewSettingsService.GetDefaultSettings(UserEntityType, true, true);
         RoleListViewSettings = listViewSettingsService.GetDefaultSettings(RoleEntityType, true, true);

         // RefreshRoles must run before the listener is attached, because it is what creates
         // RolesGridViewModel.
         RefreshRoles();

         // The weak-event manager keeps the selection collection from holding a strong reference
         // back to this view model.
         CollectionChangedEventManager.AddListener(RolesGridViewModel.SelectedItems, this);
      }

      /// <summary>
      /// Only collection-change events are handled; returning false for any other manager reports
      /// the event as not handled.
      /// </summary>
      public bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e)
      {
         if (managerType == typeof(CollectionChangedEventManager))
         {
            this.RolesGridOnCollectionChanged(
               sender,
               (NotifyCollectionChangedEventArgs)e);

            return true;
         }
         else
         {
            return false;
         }
      }

      public EntitiesGridViewModel RolesGridViewModel
      {
         get => _rolesGridViewModel;

         set => SetPropertyValue(ref _rolesGridViewModel, value, () => RolesGridViewModel);
      }

      public EntityType UserEntityType { get; }

      public EntityType RoleEntityType { get; }

      public ListViewSettings UserListViewSettings { get; }

      public ListViewSettings RoleListViewSettings { get; }

      public IEnumerable<SecurityRole> SelectedRoles
      {
         // The selection is evaluated lazily on every access, so each Count() or Any() call
         // re-reads the current grid selection. Selected entities that are not SecurityRole are
         // skipped.
         get { return RolesGridViewModel.SelectedItems.Select(evm => evm.Entity).OfType<SecurityRole>(); }
      }

      public void AddRole()
      {
         // The write check runs before the role dialog opens.
         SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Write);

         SecurityRole newRole;

         // Вызываем редактирование роли и если нажали ОК - обновляем грид
         if (!_editRoleService.AddRole(out newRole))
         {
            return;
         }

         // The grid is reloaded before SelectRole so the new role is present to be selected. Its
         // name and UID then go into the log.
         RefreshRoles(true);
         SelectRole(newRole);

         // Логгируем это дело
         var logMessage = LogMessage.GetMessage(newRole.RoleName, RoleManagerActivityType.AddRole);
         _modelLogService.AddLogAction(LogAction.ManageSecurity, newRole.UID, logMessage);
      }

      public void EditRole()
      {
         // Exactly one role must be selected; with none or several the method returns silently,
         // matching the Edit command's CanExecute.
         if (SelectedRoles.Count() != 1)
         {
            return;
         }

         SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Write);

         var role = SelectedRoles.First();

        // Вызываем редактирование и если нажали ОК - обновляем грид
        if (!_editRoleService.EditRole(role))
        {
            return;
        }
        RefreshRoles(true);
        SelectRole(role);

        // Логгируем это дело
        var logMessage = LogMessage.GetMessage(role.RoleName, RoleManagerActivityType.EditRole);
        _modelLogService.AddLogAction(LogAction.ManageSecurity, role.UID, logMessage);
      }

      public void DeleteRole()
      {
         if (!SelectedRoles.Any())
         {
            return;
         }

         SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Write);

         var rolesToDelete = new List<SecurityRole>();

         var builtInRoles = new System.Text.StringBuilder();
         var rolesWithMembers = new System.Text.StringBuilder();

         // Each selected role goes into exactly one bucket. The built-in test comes first, so a
         // built-in role that also has users is reported only as built-in.
         foreach (var role in this.SelectedRoles)
         {
            if (_sysUserRepository.IsSidBuiltIn(role.UID))
            {
               builtInRoles.Append("'").Append(role.RoleName).Append("', ");
            }
            else if (_securityRoleRepository.AnyUserIsInRole(role.UID))
            {
               rolesWithMembers.Append("'").Append(role.RoleName).Append("', ");
            }
            else
            {
               rolesToDelete.Add(role);
            }
         }

         if (builtInRoles.Length > 0)
         {
            if (builtInRoles.Length > 0)
            {
               // Strips the trailing comma and space: for built-in roles A and B the text "'A',
               // 'B', " becomes "'A', 'B'" before it is formatted into the warning.
               builtInRoles.Remove(builtInRoles.Length - 2, 2);
            }

            _uiApplicationService.ShowMessage(
               string.Format(Resources.DeleteRole_BuiltInRoleWarning, builtInRoles),
               Resources.DeleteRoleWindowCaption,
               ButtonsType.Ok,
               IconType.Exclamation);
         }

         if (rolesWithMembers.Length > 0)
         {
            if (rolesWithMembers.Length > 0)
            {
               rolesWithMembers.Remove(rolesWithMembers.Length - 2, 2);
            }

            _uiApplicationService.ShowMessage(
               string.Format(Resources.ImpossibleDeleteRoleWithUsers, rolesWithMembers),
               Resources.DeleteRoleWindowCaption,
               ButtonsType.Ok,
               IconType.Exclamation);
         }

         // The warnings do not stop the operation. Roles that passed both checks are still deleted
         // after the messages, and nothing is deleted when every selected role was rejected.
         if (rolesToDelete.Any())
         {
            DeleteRoles(rolesToDelete);
         }
      }

      private void DeleteRoles(IEnumerable<SecurityRole> rolesToDelete)
      {
         // The roles are materialized once, so the same roles go to the service and then to the
         // log, whatever the grid reload in between does.
         var rolesToDeleteList = rolesToDelete.ToList();
         // When the service returns false, nothing is reloaded or logged.
         if (!_editRoleService.DeleteRoles(rolesToDeleteList))
         {
            return;
         }

         RefreshRoles(true);

         // Логгируем это дело
         foreach (var role in rolesToDeleteList)
         {
            var logMessage = LogMessage.GetMessage(role.RoleName, RoleManagerActivityType.DeleteRole);
            _modelLogService.AddLogAction(LogAction.ManageSecurity, role.UID, logMessage);
         }
      }

      /// <summary>
      /// The first call builds the grid and attaches the Add, Edit and Delete commands. Later calls
      /// keep the same grid instance and only swap its entity repository, so the commands set here
      /// are not rebuilt.
      /// </summary>
      public void RefreshRoles(bool selectFirst = true)
      {
         var data = _securityRoleRepository.GetRoles();

         if (this.RolesGridViewModel == null)
         {
            this.RolesGridViewModel = _entitiesGridFactory.CreateEntitiesGridViewModel(
                     data,
                     RoleEntityType,
                     null);

            // Each CanExecute repeats its method's guard: write rights for all three, plus exactly
            // one selected role for Edit and at least one for Delete.
            var commands = new Dictionary<string, RelayCommand>
                              {
                                 {
                                    "Add",
                                    new RelayCommand(
                                    this.AddRole,
                                    () => this.IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Write))
                                 },
                                 {
                                    "Edit",
                                    new RelayCommand(
                                    this.EditRole,
                                    () =>
                                       this.IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Write) &&
                                       this.SelectedRoles.Count() == 1)
                                 },
                                 {
                                    "Delete",
                                    new RelayCommand(
                                    this.DeleteRole,
                                    () =>
                                       this.IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Write) &&
                                       this.SelectedRoles.Any())
                                 }
                              };

            this.RolesGridViewModel.SetAdditionalCommands(commands);
         }
         else
         {
            var newRepo = _entityRepositoryFactory.GetListEntitiesRepositoryWithDefaultSettings<IEntity>(
               data,
               RoleEntityType,
               null);

            this.RolesGridViewModel.SetEntityRepository(newRepo, true);
         }

      }

      public void AddUsersToRole()
      {
         if (SelectedRoles.Count() != 1)
         {
            return;
         }

         SecurityDemand(SecurityObject.SecuritySO, SecurityRightTypes.Write);

         var selectedRole = SelectedRoles.First();
         // The candidates are all users minus the current members of the role, so the dialog
         // offers only users who can still be added.
         List<SysUser> users = _sysUserRepository.GetUsers().ToList();
         users.RemoveMany(_securityRoleRepository.GetUsersOfRole(selectedRole));

         string dialogTitle = Resources.UserOfRole_Add;

         var dataContext = new GenericSelectorViewModel<SysUser>(users, null, false)
         {
            Title = dialogTitle,
            AllowMultipleSelect = true
         };

         // The rows are grouped by the users' Group value through GroupIndex 0.
         dataContext.ColumnViewModels.ReplaceContents(
            new[] { 
                     new ColumnViewModel("Group") { Header = "Группа", PropertyPathPrefix = "Item.", GroupIndex = 0 },
                     new ColumnViewModel("UserName") { Header = "Логин", PropertyPathPrefix = "Item." },
                     new ColumnViewModel("Email") { Header = "Адрес электронной почты", PropertyPathPrefix = "Item." },
                     new ColumnViewModel("IsActive") { Header = "Активен", PropertyPathPrefix = "Item." }                     
            });

         var window = new GenericSelectorForm { DataContext = dataContext };
         var result = _uiApplicationService.ShowWpfDialog(window);
         // Any result other than true ends the method without changing role membership.
         if (result != true)
         {
            return;
         }

         // Each chosen user is put into the role one at a time through the user repository.
         foreach (SysUser user in dataContext.Results)
         {
            _sysUserRepository.PutUserToRole(user, selectedRole);
         }
      }

      private void RolesGridOnCollectionChanged(
         object sender,
         NotifyCollectionChangedEventArgs e)
      {
         // Raising PropertyChanged for SelectedRoles lets bindings re-read the lazy selection
         // whenever the grid's selected items change.
         OnPropertyChanged("SelectedRoles");
      }

      public void SelectRole(SecurityRole role)
      {
         // A null role is ignored, and the grid's current selection stays as it is.
         if (role != null)
         {
            RolesGridViewModel.SelectItems(new[] { role });
         }
      }


      /// <summary>
      /// Both security helpers delegate to the parent view model, so the permission rules are
      /// decided there.
      /// </summary>
      internal bool IsSecurityAllowed(object obj, SecurityRightTypes rightTypes)
      {
         return _parentViewModel.IsSecurityAllowed(obj, rightTypes);
      }

      private void SecurityDemand(object obj, SecurityRightTypes rightTypes)
      {
         _parentViewModel.SecurityDemand(obj, rightTypes);
      }
   }
}
