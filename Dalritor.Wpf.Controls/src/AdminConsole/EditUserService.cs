/*
 * Creates, edits, deletes and re-passwords system user accounts for the admin console by combining
 * the entity edit dialog, the user repository and the authentication manager. AddUser and EditUser
 * both loop on the edit dialog. Each confirmed edit is applied, and any exception or broken rule
 * is shown before the same entity is offered again, until the changes succeed or the dialog is
 * cancelled. Domain accounts come from the AD principal service, are filtered against existing
 * users and are created in bulk under one fixed group identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Dialogs.ChangePassword;
using Resources = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    public class EditUserService : IEditUserService
    {
        private readonly IEntityManager _entityManager;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IAuthenticationManager _authenticationManager;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IADPrincipalService _adPrincipalService;
        private readonly IUIEntityManager _uiEntityManager;
        /// <summary>
        /// Fixed group identifier that AddDomainUsers gives every created domain account and that
        /// CheckWindowGroupExists looks up.
        /// </summary>
        private readonly IUniqueIdentifier _windowsGroupIdentifier = new UniqueIdentifierGuid(new Guid("10000000-0000-0000-0000-000000000001"));

        public EditUserService(IEntityManager entityManager, ISysUserRepository sysUserRepository, IAuthenticationManager authenticationManager, 
            IEntityCommandFactory entityCommandFactory, IUIApplicationService uiApplicationService, IADPrincipalService adService, IUIEntityManager uiEntityManager)
        {
            _entityManager = entityManager;
            _sysUserRepository = sysUserRepository;
            _authenticationManager = authenticationManager;
            _entityCommandFactory = entityCommandFactory;
            _uiApplicationService = uiApplicationService;
            _adPrincipalService = adService;
            _uiEntityManager = uiEntityManager;
        }

        /// <summary>
        /// Returns the domain accounts that have no system user yet. The AD result is materialised
        /// once because it is enumerated twice, for the repository lookup and for the filter. The
        /// domain login is compared to SysUser.UserName as an exact string, so domain logins a, b
        /// and c with only b registered yield a and c. The filter is deferred and runs when the
        /// caller enumerates.
        /// </summary>
        public IEnumerable<UserInfo> GetDomainUsers(bool onlyEnabled = true)
        {
            IEnumerable<UserInfo> users = _adPrincipalService.GetDomainUsers(onlyEnabled);
            List<UserInfo> userInfos = users as List<UserInfo> ?? users.ToList();
            SysUser[] alreadyExistsUsers = _sysUserRepository.GetSysUsers(userInfos.Select( userInfo => userInfo.Login)).Cast<SysUser>().ToArray();
            return userInfos.Where(domainUser => alreadyExistsUsers.All(sysUser => sysUser.UserName != domainUser.Login));
        }

        /// <summary>
        /// Shows the edit dialog for a new SysUser and, on confirmation, creates the account, sets
        /// its password and attaches its roles. Returns true with the created UserInfo, or false
        /// with null once the dialog is cancelled. NeedSave is false, so the dialog never saves the
        /// entity; the account is built through the repository from the entity's field values.
        /// </summary>
        public bool AddUser(out UserInfo userInfo)
        {
            SysUser newSysUser = _entityManager.CreateEntity<SysUser>();
            bool result;
            SysUser sysUserWithTempId;
            UserInfo createdUserInfo = null;
            // A confirmed dialog either returns or, after an error, reaches continue, which jumps
            // to the while test; result is still true, so the dialog reopens with the entered
            // values kept in newSysUser.
            do
            {
                result = _entityCommandFactory.EntityEdit(new EntityEditCommandContext
                {
                    Entity = newSysUser,
                    NeedRefresh = false,
                    NeedSave = false,
                    NeedValidate = true,
                    ShowDialog = true
                });
                if (result)
                {
                    try
                    {
                        // Group must be set by the dialog's validation, otherwise Group.UID throws
                        // and the error is shown as a message.
                        // An account created by an earlier attempt is reused so that only the
                        // remaining steps are repeated.
                        if (createdUserInfo == null)
                        {
                            createdUserInfo = _sysUserRepository.CreateUser(newSysUser.UserName, newSysUser.Name, newSysUser.Email, newSysUser.Group.UID, newSysUser.SecretQuestion, newSysUser.SecretAnswer, false, true, newSysUser.IsActive ?? false, false, false);
                        }
                        userInfo = createdUserInfo;
                        // The password is set after creation, using the hash the dialog stored on
                        // the entity, because the CreateUser call passes none.
                        _authenticationManager.ChangePassword(userInfo.UID, newSysUser.PasswordHash);
                        sysUserWithTempId = _sysUserRepository.GetUser(userInfo.UID);
                        sysUserWithTempId.EntityManager.RefreshEntity(sysUserWithTempId);
                        // Roles chosen in the dialog are attached one at a time, skipping any role
                        // that IsAllUserRole reports.
                        foreach (var role in newSysUser.RoleArray)
                        {
                            if (!_authenticationManager.IsAllUserRole(role.UID))
                            {
                                _sysUserRepository.PutUserToRole(userInfo.UID, role.UID);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        _uiApplicationService.ShowMessage(exception.Message, Resources.Messages_ErrorCaption, ButtonsType.Ok, IconType.Error);
                        continue;
                    }
                    return true;
                }
            } while (result);
            userInfo = null;
            return false;
        }

        /// <summary>
        /// Creates a system user for each given domain account from its login, display name and
        /// email, with the fixed group and no secret question or answer. Creation stops at the
        /// first exception, which is shown as a message instead of thrown, and the users created
        /// before it stay in the returned list.
        /// </summary>
        public IEnumerable<UserInfo> AddDomainUsers(IEnumerable<UserInfo> users)
        {
            List<UserInfo> createdUsers = new List<UserInfo>();
            try
            {
                createdUsers.AddRange(users.Select(user => _sysUserRepository.CreateUser(user.Login, user.UserName, user.Email, _windowsGroupIdentifier, null, null, false, true, true, true, true)));
            }
            catch (Exception e)
            {
                _uiApplicationService.ShowMessage(e.Message, Resources.Messages_ErrorCaption, ButtonsType.Ok, IconType.Error);
            }
            return createdUsers;
        }

        public bool CheckWindowGroupExists()
        {
            return GroupEntity.GetGroup(_windowsGroupIdentifier, _entityManager) != null;
        }

        /// <summary>
        /// Opens the edit dialog on an existing user and saves the confirmed changes, reopening the
        /// dialog after each error until it succeeds (true) or is cancelled (false). The UserInfo
        /// and the password hash are captured before the dialog edits the entity in place, so a
        /// changed hash can be detected afterwards.
        /// </summary>
        public bool EditUser(SysUser sysUser, ButtonsType buttons = ButtonsType.OkCancel)
        {
            UserInfo oldUserInfo = _sysUserRepository.CreateUserInfo(sysUser);
            string oldPassword = sysUser.PasswordHash;
            bool result;
            do
            {
                result = _entityCommandFactory.EntityEdit(new EntityEditCommandContext
                {
                    Entity = sysUser,
                    NeedRefresh = false,
                    NeedSave = false,
                    NeedValidate = true,
                    ShowDialog = true
                });
                if (result)
                {
                    try
                    {
                        // The signed-in user may not deactivate their own account. A null IsActive
                        // counts as inactive, so it is rejected the same way, and the dialog
                        // reopens without saving.
                        if (!(sysUser.IsActive ?? false) && object.Equals(_sysUserRepository.GetCurrentUser().UID, sysUser.UID))
                        {
                            _uiApplicationService.ShowError(Resources.SysUser_CurrentUserDisableErrorMessage);
                            continue;
                        }
                        sysUser.RegistrationNotFinished = false;
                        _uiEntityManager.SaveEntity(sysUser, true);
                        // The new hash is sent to ChangePassword only when the dialog changed it,
                        // and the entity is then refreshed after that separate update.
                        if (sysUser.PasswordHash != oldPassword)
                        {
                            _authenticationManager.ChangePassword(oldUserInfo.UID, sysUser.PasswordHash);
                            sysUser.EntityManager.RefreshEntity(sysUser);
                        }
                    }
                    catch (Exception exception)
                    {
                        _uiApplicationService.ShowError(exception.Message);
                        continue;
                    }
                    return true;
                }
            } while (result);
            return false;
        }

        /// <summary>
        /// Returns false without running any command for an empty list. Otherwise each login is
        /// resolved to its user entity, and the whole set goes to the factory's Remove command,
        /// whose result is returned.
        /// </summary>
        public bool DeleteUsers(List<UserInfo> infos)
        {
            if (!infos.Any())
            {
                return false;
            }
            List<IEntity> list = infos.Select(currentUserInfo => _sysUserRepository.GetUserByName(currentUserInfo.Login)).ToList<IEntity>();
            return _entityCommandFactory.Remove(list);
        }

        /// <summary>
        /// Shows the change-password form for the account. When userCall is true, the form asks for
        /// the old password and the change is checked against it; otherwise the new password is set
        /// directly. A null info or a cancelled form returns false with no message, and a submitted
        /// form reports success or failure in a message box.
        /// </summary>
        public bool ChangePassword(UserInfo info, bool userCall)
        {
            if (info == null)
            {
                return false;
            }
            bool result = false;
            ChangePasswordFormViewModel newPasswordViewModel = new ChangePasswordFormViewModel { UserName = info.Login, NeedOldPassword = userCall };
            ChangePasswordForm form = new ChangePasswordForm() { DataContext = newPasswordViewModel };
            // Comparing with true treats anything but a confirmed dialog as a cancel.
            if (_uiApplicationService.ShowWpfDialog(form) == true)
            {
                if(userCall)
                    result = _authenticationManager.ChangePassword(info.UID, newPasswordViewModel.OldPassword, newPasswordViewModel.Password);
                else
                    result = _authenticationManager.ChangePassword(info.UID, newPasswordViewModel.Password);
                if (result)
                {
                    _uiApplicationService.ShowMessage(Properties.Resources.ChangePassword_SuccessfulMessage, Properties.Resources.ChangePassword_DialogHeader, ButtonsType.Ok, IconType.Information);
                }
                else
                {
                    _uiApplicationService.ShowMessage(Properties.Resources.ChangePassword_FailedMessage, Properties.Resources.ChangePassword_DialogHeader, ButtonsType.Ok, IconType.Error);
                }
            }  
            return result;
        }
    }
}
