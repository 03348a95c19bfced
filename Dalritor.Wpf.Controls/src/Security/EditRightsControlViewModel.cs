/*
 * Loads, edits and saves per-owner access rights for one or more objects, as reported by the
 * security service's authorization manager. RefreshData fills _securityInfos, a multi-map from
 * each owner SID to one ObjectSecurityInfo per object. RefreshRightOwnersGrid turns each SID's
 * list into an owner row, and selecting a row rebuilds the rights grid from the right types that
 * every loaded object supports. SwitchPermission, DoAdd and DoDelete mark infos Changed, Added or
 * Removed, and Apply writes them back, straight after each edit when AutoApply is set. In
 * sequential mode every visited object keeps its own list and pending infos, so SequentialApply
 * can write them all at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Dalritor.Core.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Data;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.Security
{
    public class EditRightsControlViewModel : ViewModelBase
    {
        #region Private fields
        private readonly ISecurityService _securityService;
        private readonly RelayCommand _applyCommand;
        private readonly RelayCommand _cancelCommand;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IUIApplicationService _uiApplicationService;

        /// <summary>
        /// When true, SwitchPermission, DoAdd and DoDelete call Apply straight after changing
        /// state.
        /// </summary>
        private bool _autoApply;
        private bool _showButtonsPanel;
        private bool _modifingEnable;
        private RightOwnerItemViewModel _currentRightOwner;
        /// <summary>
        /// Objects whose rights are shown. In sequential mode these list instances are also keys in
        /// _previousSecurityInfos and items of _previousObjects, compared by reference, so
        /// RefreshData replaces the list rather than clearing it.
        /// </summary>
        private List<Object> _objects;
        /// <summary>
        /// Per SID, one info for each loaded object that has the SID assigned, or a single info
        /// with a null SecuredObject for an owner added by DoAdd.
        /// </summary>
        private MultiDictionary<IUniqueIdentifier, ObjectSecurityInfo> _securityInfos;
        private bool _inSequentialMode;
        /// <summary>
        /// Object lists seen in sequential mode, matched later by their first element.
        /// </summary>
        private readonly List<List<Object>> _previousObjects;
        private readonly Dictionary<List<Object>, MultiDictionary<IUniqueIdentifier, ObjectSecurityInfo>> _previousSecurityInfos;
        /// <summary>
        /// Per SID, the right types whose allowed or denied value differed across objects when the
        /// rights grid was built. SwitchPermission reads it so that a mixed cell is first cleared
        /// on every object before it toggles.
        /// </summary>
        private readonly Dictionary<IUniqueIdentifier, SecurityRightCombo> _mixedCombos;

        private readonly ImageSource _usersIcon;
        private readonly ImageSource _rolesIcon;
        /// <summary>
        /// Right types supported by every loaded object; it stays null until FillRightTypes finds a
        /// supporting object, and while null the rights grid stays empty.
        /// </summary>
        private IEnumerable<SecurityRightTypes> _rightTypes; 
        #endregion
        /// <summary>
        /// Holds the last RefreshData argument when it is a CustomSecurityObject, otherwise null;
        /// CreateRightOwnerItemViewModel reads its SOID when deciding whether admin owners are
        /// hidden.
        /// </summary>
        private CustomSecurityObject _selectedSecurityObject;

        public EditRightsControlViewModel(bool modifingEnable, ISecurityService securityService, ISysUserRepository sysUserRepository, IUIApplicationService uiApplicationService)
        {
            _securityService = securityService;
            _sysUserRepository = sysUserRepository;
            _uiApplicationService = uiApplicationService;

            _objects = new List<object>();
            _securityInfos = new MultiDictionary<IUniqueIdentifier, ObjectSecurityInfo>();

            _previousObjects = new List<List<object>>();
            _previousSecurityInfos = new Dictionary<List<object>, MultiDictionary<IUniqueIdentifier, ObjectSecurityInfo>>();

            _mixedCombos = new Dictionary<IUniqueIdentifier, SecurityRightCombo>();

            _usersIcon = ImageResourceHelper.GetImage("Image/new_dalritor/user_current_16.png", "Dalritor.Common.Resource");
            _rolesIcon = ImageResourceHelper.GetImage("Image/new_dalritor/user_management_16.png", "Dalritor.Common.Resource");

            _applyCommand = new RelayCommand(DoApply);
            _cancelCommand = new RelayCommand(DoCancel);
            // Adding needs a loaded object, because DoAdd reads a new owner's inherited right from
            // _objects.First().
            AddCommand = new RelayCommand(DoAdd, () => ModifingEnable && CanDoAdd());
            DeleteCommand = new RelayCommand(DoDelete, () => ModifingEnable && CurrentRightOwner != null);

            // Set only after the commands exist, because the setter raises CanExecuteChanged on
            // AddCommand and DeleteCommand.
            ModifingEnable = modifingEnable;
            ShowButtonsPanel = false;

            RightOwnersGridItemsSource = new ObservableCollection<RightOwnerItemViewModel>();
            RightsGridItemsSource = new ObservableCollection<RightItemViewModel>();
        }

        public RelayCommand AddCommand { get; }
        public RelayCommand DeleteCommand { get; }

        public string Title
        {
            get { return Resources.Permissions; }
        }

        public bool AutoApply
        {
            get { return _autoApply; }
            set { SetPropertyValue(ref _autoApply, value, nameof(AutoApply)); }
        }

        public bool ShowButtonsPanel
        {
            get { return _showButtonsPanel; }
            set { SetPropertyValue(ref _showButtonsPanel, value, nameof(ShowButtonsPanel)); }
        }

        public bool ModifingEnable
        {
            get { return _modifingEnable; }
            set
            {
                SetPropertyValue(ref _modifingEnable, value, nameof(ModifingEnable));
                // Both commands' CanExecute predicates read ModifingEnable, so they are re-queried
                // on every change.
                AddCommand.OnCanExecuteChanged();
                DeleteCommand.OnCanExecuteChanged();
            }
        }

        public bool InSequentialMode
        {
            get { return _inSequentialMode; }
            set
            {
                SetPropertyValue(ref _inSequentialMode, value, nameof(InSequentialMode));
                // Leaving sequential mode discards all stored object lists and their pending
                // infos; SequentialApply does this once it has written them.
                if (!value)
                {
                    _previousSecurityInfos.Clear();
                    _previousObjects.Clear();
                }
            }
        }

        public ObservableCollection<RightOwnerItemViewModel> RightOwnersGridItemsSource { get; }

        public RightOwnerItemViewModel CurrentRightOwner
        {
            get { return _currentRightOwner; }
            set
            {
                // PermissionsIsVisible is derived from this property, so its change is announced
                // together with it.
                SetPropertyValue(ref _currentRightOwner, value, nameof(CurrentRightOwner), nameof(PermissionsIsVisible));
                // The rights grid shows only the selected owner, so it is rebuilt on every
                // assignment, including when RefreshRightOwnersGrid reselects the same owner.
                RefreshRightsGrid();
                DeleteCommand.OnCanExecuteChanged();
            }
        }

        public ObservableCollection<RightItemViewModel> RightsGridItemsSource { get; }

        public bool PermissionsIsVisible
        {
            get { return CurrentRightOwner != null; }
        }

        /// <summary>
        /// A null obj clears both grids but leaves _objects and _securityInfos as they were.
        /// Passing the one object already loaded returns at once, which keeps pending edits.
        /// Otherwise the object list is chosen, restored in sequential mode or rebuilt, right types
        /// and infos are loaded, and the owner grid is rebuilt.
        /// </summary>
        public void RefreshData(object obj, ILongOperationStatusUpdate longOperationStatus = null)
        {
            _selectedSecurityObject = obj as CustomSecurityObject;
            AddCommand.OnCanExecuteChanged();
            if (obj == null)
            {
                RightOwnersGridItemsSource.Clear();
                RightsGridItemsSource.Clear();
                return;
            }

            // Only a single loaded object equal to obj short-circuits; a list argument is compared
            // as one value against _objects[0].
            if (_objects.Count == 1 && _objects[0].Equals(obj))
            {
                return;
            }

            // Before switching, the current list is stored, with its infos when there are any, so
            // a later visit to it brings back its pending edits.
            if (_objects.Any() && _inSequentialMode && !_previousObjects.Contains(_objects))
            {
                _previousObjects.Add(_objects);
                if (_securityInfos.Any())
                {
                    _previousSecurityInfos.Add(_objects, _securityInfos);
                }
            }

            // A list first stored with no infos gets them recorded here once some exist, for
            // example after an owner was added to it.
            if (_objects.Count > 0 && _inSequentialMode && _previousObjects.Contains(_objects) && _securityInfos.Any())
            {
                _previousSecurityInfos[_objects] = _securityInfos;
            }

            if (_inSequentialMode)
            {
                // Sequential mode takes single objects only.
                if (obj is IEnumerable)
                {
                    throw new NotSupportedException();
                }
                var found = false;
                // Stored lists are matched by their first element, so revisiting an object brings
                // back the same list instance and, through it, its stored infos.
                foreach (var previousObj in _previousObjects)
                {
                    if (previousObj[0].Equals(obj))
                    {
                        found = true;
                        _objects = previousObj;
                        break;
                    }
                }
                if (!found)
                {
                    _objects = new List<object>();
                }
                // A restored list already holds obj, so it is not added twice.
                if (!_objects.Contains(obj))
                {
                    _objects.Add(obj);
                }
            }
            else
            {
                // Outside sequential mode an enumerable argument is flattened so its items are
                // edited together; for example, passing [a, b] gives _objects = {a, b}.
                _objects = new List<object>();
                if (obj is IEnumerable)
                {
                    _objects.AddRange(((IEnumerable) obj).Cast<object>());
                }
                else
                {
                    _objects.Add(obj);
                }
            }

            // Right types are recomputed before the infos, because RefreshRightOwnersGrid below
            // rebuilds the rights grid from them.
            FillRightTypes(_objects);

            // Restored infos keep their Changed, Added and Removed states, so edits made on an
            // earlier visit are not lost.
            if (_inSequentialMode && _previousSecurityInfos.ContainsKey(_objects))
            {
                _securityInfos = _previousSecurityInfos[_objects];
            }
            else
            {
                _securityInfos = new MultiDictionary<IUniqueIdentifier, ObjectSecurityInfo>();
                // Progress is reported after each object, starting at 1, so for three objects the
                // caller sees 1, 2 and 3.
                var step = 1;
                foreach (var o in _objects)
                {
                    // Only SIDs returned by both GetAssignedSIDs and GetAssignedSIDAll get an
                    // info; the personal right goes through Clone(), and edits are made on the
                    // value that call returns.
                    var sids = _securityService.AuthorizationManager.GetAssignedSIDs(o).ToArray();
                    foreach (var sid in _securityService.AuthorizationManager.GetAssignedSIDAll(o))
                    {
                        if (Array.IndexOf(sids, sid) != -1)
                        {
                            // SecuredObject ties the info to its object, so Apply writes it only
                            // to that object.
                            var securityInfo = new ObjectSecurityInfo(sid, ObjectSecurityInfoState.Unchanged, _securityService.AuthorizationManager.GetPersonalRight(o, sid).Clone(), _securityService.AuthorizationManager.GetInheritedRight(o, sid)) { SecuredObject = o };
                            _securityInfos.Add(sid, securityInfo);
                        }
                       
                    }
                    if (longOperationStatus != null)
                    {
                        longOperationStatus.SetProgress(step);
                    }
                    step++;
                }
            }
            // Rebuilding the owner grid also rebuilds the rights grid.
            RefreshRightOwnersGrid();
            AddCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Lists, for each object that has a SecurityObject, which of the six right types its Types
        /// flags contain, then intersects the lists. For example, one object supporting Read and
        /// Edit and another supporting Read and Delete give {Read}. Objects with no SecurityObject
        /// or none of the six types are ignored, and when none qualify _rightTypes keeps its
        /// previous value.
        /// </summary>
        private void FillRightTypes(IEnumerable<object> objects)
        {
            var objectTypeList = new List<List<SecurityRightTypes>>();

            foreach (var o in objects)
            {
                var securityObject = SecurityObject.GetSecurityObject(o);
                if (securityObject != null)
                {
                    var rightTypesList = new List<SecurityRightTypes>();
                    AddSecurityRightTypes(securityObject.Types, SecurityRightTypes.Allow, rightTypesList);
                    AddSecurityRightTypes(securityObject.Types, SecurityRightTypes.Read, rightTypesList);
                    AddSecurityRightTypes(securityObject.Types, SecurityRightTypes.Create, rightTypesList);
                    AddSecurityRightTypes(securityObject.Types, SecurityRightTypes.Edit, rightTypesList);
                    AddSecurityRightTypes(securityObject.Types, SecurityRightTypes.Delete, rightTypesList);
                    AddSecurityRightTypes(securityObject.Types, SecurityRightTypes.Admin, rightTypesList);
                    if (rightTypesList.Count > 0)
                    {
                        objectTypeList.Add(rightTypesList);
                    }
                }
            }
            if (objectTypeList.Count > 0)
            {
                // Intersect is deferred, so _rightTypes holds a query that is evaluated again each
                // time the rights grid enumerates it.
                IEnumerable<SecurityRightTypes> sharedRightTypes = objectTypeList[0];
                for (var i = 1; i < objectTypeList.Count; i++)
                {
                    sharedRightTypes = sharedRightTypes.Intersect(objectTypeList[i]);
                }
                _rightTypes = sharedRightTypes;
            }
        }

        /// <summary>
        /// Adds types only when all of its bits are present in supportedTypes; for example,
        /// supported Read|Edit accepts Edit but not Delete.
        /// </summary>
        private static void AddSecurityRightTypes(SecurityRightTypes supportedTypes, SecurityRightTypes types, ICollection<SecurityRightTypes> objectTypes)
        {
            if ((supportedTypes & types) == types)
            {
                objectTypes.Add(types);
            }
        }

        /// <summary>
        /// Builds one row per shared right type, with tri-state allowed and denied values across
        /// the selected owner's infos. With recreateItems false, existing rows are updated in place
        /// instead of being replaced. With no owner selected, each row shows false and editable.
        /// </summary>
        private void RefreshRightsGrid(bool recreateItems = true)
        {
            if (recreateItems)
            {
                RightsGridItemsSource.Clear();
            }

            if (_rightTypes == null)
            {
                return;
            }

            foreach (var rightType in _rightTypes)
            {
                var allowedState = (bool?) false;
                var deniedState = (bool?) false;
                var canEditAllowed = true;
                var canEditDenied = true;

                var mixedAllowed = false;
                var mixedDenied = false;

                var securities = GetCurrentSecurities().ToArray();
                if (securities.Length > 0)
                {
                    // Neighbouring infos are compared pairwise. If Edit is allowed on objects 1
                    // and 2 but not on 3, the pair (2, 3) differs, so mixedAllowed becomes true
                    // and the cell shows null.
                    for (var i = 0; i < securities.Length - 1; i++)
                    {
                        // For the mixed test an inherited allow counts even when it is also
                        // inherited as denied.
                        var allowed = securities[i].PersonalRight.Allowed[rightType] || securities[i].InheritedRight.Allowed[rightType];
                        var nextAllowed = securities[i + 1].PersonalRight.Allowed[rightType] || securities[i + 1].InheritedRight.Allowed[rightType];

                        var denied = securities[i].PersonalRight.Denied[rightType] || securities[i].InheritedRight.Denied[rightType];
                        var nextDenied = securities[i + 1].PersonalRight.Denied[rightType] || securities[i + 1].InheritedRight.Denied[rightType];

                        if (!mixedAllowed && allowed != nextAllowed)
                        {
                            mixedAllowed = true;
                        }

                        if (!mixedDenied && denied != nextDenied)
                        {
                            mixedDenied = true;
                        }
                    }

                    if (mixedAllowed)
                    {
                        allowedState = null;
                    }
                    else
                    {
                        // When the column is not mixed, the first info stands for all of them.
                        var security = securities[0];

                        var allowedRight = security.PersonalRight.Allowed;
                        var inheritedAllowedRight = new SecurityRight();
                        // Inherited allow minus inherited deny: an inherited allow of {Read, Edit}
                        // with an inherited deny of {Edit} shows only Read as inherited-allowed.
                        inheritedAllowedRight.Add(security.InheritedRight.Allowed.Rights);
                        inheritedAllowedRight.Remove(security.InheritedRight.Denied.Rights);
                        allowedState = allowedRight[rightType] || inheritedAllowedRight[rightType];
                        // CanEditAllowed is true only when the personal right itself holds the
                        // type, so a value that comes only from inheritance is told apart from a
                        // personal one.
                        canEditAllowed = allowedRight[rightType];
                    }

                    if (mixedDenied)
                    {
                        deniedState = null;
                    }
                    else
                    {
                        var security = securities[0];

                        var deniedRight = security.PersonalRight.Denied;
                        var inheritedDeniedRight = new SecurityRight();
                        inheritedDeniedRight.Add(security.InheritedRight.Denied.Rights);
                        // Unlike the allowed side, an inherited denial is not reduced by an
                        // inherited allow.
                        deniedState = deniedRight[rightType] || inheritedDeniedRight[rightType];
                        canEditDenied = deniedRight[rightType];
                    }

                    // Mixed cells are recorded per SID. A new combo starts with
                    // SecurityRightTypes.No on both sides and gets the type only on the mixed
                    // side, while an existing combo gets the type on both sides.
                    if (mixedDenied || mixedAllowed)
                    {
                        SecurityRightCombo combo;
                        if (_mixedCombos.TryGetValue(securities[0].Sid, out combo))
                        {
                            if (!combo.Allowed[rightType])
                            {
                                combo.Allowed.Add(rightType);
                            }
                            if (!combo.Denied[rightType])
                            {
                                combo.Denied.Add(rightType);
                            }
                        }
                        else
                        {
                            var newCombo = new SecurityRightCombo();
                            newCombo.Allowed.Add(SecurityRightTypes.No);
                            newCombo.Denied.Add(SecurityRightTypes.No);
                            if (mixedAllowed)
                            {
                                newCombo.Allowed.Add(rightType);
                            }

                            if (mixedDenied)
                            {
                                newCombo.Denied.Add(rightType);
                            }
                            _mixedCombos.Add(securities[0].Sid, newCombo);
                        }
                    }
                }

                RightItemViewModel item = null;
                // On an in-place refresh, the row for this right type is reused, so the row
                // objects bound to the grid stay the same.
                if (!recreateItems)
                {
                    item = RightsGridItemsSource.FirstOrDefault(rightItem => rightItem.RightTypes == rightType);
                }
                if (item == null)
                {
                    RightsGridItemsSource.Add(new RightItemViewModel(rightType, allowedState, deniedState, this) { CanEditAllowed = canEditAllowed, CanEditDenied = canEditDenied });
                }
                else
                {
                    item.UpdatePermissions(allowedState, deniedState);
                    item.CanEditAllowed = canEditAllowed;
                    item.CanEditDenied = canEditDenied;
                }
            }
            // Edits can change whether an owner has assigned rights, so every owner row
            // re-announces HasAssignedSecurityInfo.
            RefreshRightOwnersState();
        }

        /// <summary>
        /// Toggles one right type on one side of the personal right of each info of the selected
        /// owner. Setting a flag clears the opposite side; for example, allowing Edit removes a
        /// personal Edit denial. When the type is recorded as mixed for this owner, the switch sets
        /// the flag to false on every info and then removes the type from the combo, so the next
        /// switch toggles all infos together.
        /// </summary>
        public void SwitchPermission(SecurityRightTypes rightType, PermissionType permissionType)
        {
            if (!ModifingEnable)
            {
                return;
            }
            var securities = GetCurrentSecurities().ToArray();
            if (securities.Empty())
            {
                return;
            }
            SecurityRightCombo combo;
            // combo stays null when the owner has no mixed cell.
            _mixedCombos.TryGetValue(securities.First().Sid, out combo);
            foreach (var security in securities)
            {
                SecurityRight securityRight = null;
                SecurityRight securityRightOpposite = null;
                var inheritedRightForAllowed = new SecurityRight();

                switch (permissionType)
                {
                    case PermissionType.Allowed:
                        securityRight = security.PersonalRight.Allowed;
                        securityRightOpposite = security.PersonalRight.Denied;
                        inheritedRightForAllowed.Add(security.InheritedRight.Allowed.Rights);
                        inheritedRightForAllowed.Remove(security.InheritedRight.Denied.Rights);
                        break;
                    case PermissionType.Denied:
                        securityRight = security.PersonalRight.Denied;
                        securityRightOpposite = security.PersonalRight.Allowed;
                        inheritedRightForAllowed.Add(security.InheritedRight.Denied.Rights);
                        break;
                }
                if (securityRight != null)
                {
                    if (combo != null)
                    {
                        if (permissionType == PermissionType.Allowed && combo.Allowed[rightType]
                            || permissionType == PermissionType.Denied && combo.Denied[rightType])
                        {
                            securityRight[rightType] = false;
                            // continue also passes over the state update below for this info.
                            continue;
                        }
                    }
                    securityRight[rightType] = !securityRight[rightType];
                    if (securityRight[rightType])
                    {
                        securityRightOpposite[rightType] = false;
                    }
                }
                // Only Unchanged becomes Changed; Added and Removed infos keep their state so
                // Apply still handles them the same way.
                if (security.State == ObjectSecurityInfoState.Unchanged)
                {
                    security.State = ObjectSecurityInfoState.Changed;
                }
            }
            if (combo != null)
            {
                if (permissionType == PermissionType.Allowed && combo.Allowed[rightType])
                {
                    combo.Allowed.Remove(rightType);
                }
                if (permissionType == PermissionType.Denied && combo.Denied[rightType])
                {
                    combo.Denied.Remove(rightType);
                }
            }
            DoAutoApply();
            // The grid is refreshed in place, reusing the existing rows.
            RefreshRightsGrid(false);
        }

        private IEnumerable<ObjectSecurityInfo> GetCurrentSecurities()
        {
            // Gives an empty sequence when no owner is selected.
            return CurrentRightOwner?.SecurityInfos ?? Enumerable.Empty<ObjectSecurityInfo>();
        }

        private void RefreshRightOwnersState()
        {
            foreach (var item in RightOwnersGridItemsSource)
            {
                item.NotifyPropertyChanged(nameof(RightOwnerItemViewModel.HasAssignedSecurityInfo));
            }
        }

        /// <summary>
        /// Recreates the owner rows in SID-description order and reselects the previously current
        /// owner by Uid. An owner whose first info is Removed, or whose SID is unknown to
        /// GetSidInfo, gets no row. If the previous owner has no row any more, CurrentRightOwner
        /// keeps its old value.
        /// </summary>
        private void RefreshRightOwnersGrid()
        {
            var sid = CurrentRightOwner?.Uid;
            var securityLists = GetCurrentSecurityLists();

            RightOwnerItemViewModel current = null;
            RightOwnersGridItemsSource.Clear();

            foreach (var securityList in securityLists)
            {
                // Only the first info's state is checked; DoDelete marks an owner's loaded infos
                // together.
                if (securityList[0].State == ObjectSecurityInfoState.Removed)
                {
                    continue;
                }
                var item = CreateRightOwnerItemViewModel(securityList);
                if (item != null)
                {
                    RightOwnersGridItemsSource.Add(item);
                    if (sid != null && Equals(securityList[0].Sid, sid))
                    {
                        current = item;
                    }
                }
            }

            RefreshRightOwnersState();

            if (current != null)
            {
                // The setter rebuilds the rights grid as well; the call below also covers the case
                // where no owner was reselected.
                CurrentRightOwner = current;
            }
            RefreshRightsGrid();
        }

        private IEnumerable<IList<ObjectSecurityInfo>> GetCurrentSecurityLists()
        {
            // Deferred: GetSidInfo runs for each SID whenever the result is enumerated, and SIDs
            // with no info are dropped before sorting.
            var item = from v in _securityInfos.Values
                       select new
                       {
                           List = v,
                           SIDInfo = GetSidInfo(v.First().Sid)
                       }
                into p
                where p.SIDInfo != null
                orderby p.SIDInfo.SIDDescription
                select p.List;

            return item;
        }

        /// <summary>
        /// Tries a role, then a user, then a generic SID info, and returns the first that is not
        /// null, or null when none is found.
        /// </summary>
        private ISIDInfo GetSidInfo(IUniqueIdentifier sid)
        {
            ISIDInfo item = null;
            var roleInfo = _sysUserRepository.GetRoleById(sid);
            if (roleInfo != null)
            {
                item = roleInfo;
            }
            else
            {
                var userInfo = _securityService.AuthenticationManager.GetUserById(sid);
                if (userInfo != null)
                {
                    item = userInfo;
                }
                else
                {
                    var sidInfo = _sysUserRepository.GetSidInfo(sid);
                    if (sidInfo != null)
                    {
                        item = sidInfo;
                    }
                }
            }
            return item;
        }

        private RightOwnerItemViewModel CreateRightOwnerItemViewModel(IEnumerable<ObjectSecurityInfo> infos)
        {
            var array = infos.ToArray();
            var sid = GetSid(array);
            if (sid == null)
            {
                return null;
            }

            // Admin users and admin roles get no row whenever a CustomSecurityObject is selected,
            // except for the two SOIDs listed; when no such object is selected they are shown.
            if ((_sysUserRepository.IsUserAdmin(sid) || SecurityConstants.RoleIsAdmin(sid)) && _selectedSecurityObject != null  && _selectedSecurityObject.SOID != "Security.StructureSpecialDataStructTypes" && _selectedSecurityObject.SOID != "Security.StructurePredifinedTypesDisplay")
            {
                return null;
            }
            // item is not null here, because GetCurrentSecurityLists has already dropped SIDs
            // without info.
            var item = GetSidInfo(sid);
            var roleInfo = item as RoleInfo;
            var userInfo = item as UserInfo;
            var rightOwnerItemViewModel = new RightOwnerItemViewModel
            {
                Name = item.ToString(),
                Uid = item.UID,
                SecurityInfos = array
            };
            // A role or a user gets its group caption and icon; any other SID info goes to the
            // Unknown group with no icon.
            if (roleInfo != null)
            {
                rightOwnerItemViewModel.Group = Resources.Roles;
                rightOwnerItemViewModel.Icon = _rolesIcon;
            }
            else if (userInfo != null)
            {
                rightOwnerItemViewModel.Group = Resources.Users;
                rightOwnerItemViewModel.Icon = _usersIcon;
            }
            else
            {
                rightOwnerItemViewModel.Group = Resources.Unknown;
            }
            return rightOwnerItemViewModel;
        }

        /// <summary>
        /// All infos in one list were stored under the same SID, so the first one gives the owner's
        /// SID; an empty or null list gives null.
        /// </summary>
        private static IUniqueIdentifier GetSid(IEnumerable<ObjectSecurityInfo> securityInfos)
        {
            if (securityInfos == null || !securityInfos.Any())
            {
                return null;
            }
            else
            {
                return securityInfos.First().Sid;
            }
        }

        private void DoAutoApply()
        {
            if (_autoApply)
            {
                Apply();
            }
        }

        /// <summary>
        /// Writes each pending info to the object it was read from, and an added owner's single info
        /// to every edited object; a removal reaches every edited object. Progress is a percentage
        /// of these steps, for example 3 removed infos on 4 objects give 12 steps, each worth about
        /// 8%. Added entries fall into the Unchanged and Changed branch.
        /// </summary>
        public void Apply(ILongOperationStatusUpdate longOperationStatus = null)
        {
            // Returns without writing when editing is disabled.
            if (!ModifingEnable)
            {
                return;
            }
            var securityInfos = _securityInfos.AllValues.ToArray();
            var multipleProgressChanges = longOperationStatus != null;
            // For example, with 2 loaded objects, one Added owner counts 2 steps and one Changed
            // info counts 1, so maxProgressValue is 3 and the progress shows 33, 66 and 100.
            var maxProgressValue = securityInfos.Sum(it => it.SecuredObject == null || it.State == ObjectSecurityInfoState.Removed ? _objects.Count : 1);
            var currentProgressValue = 0;

            if (multipleProgressChanges)
            {
                longOperationStatus.Title = "Сохранение изменений";
                longOperationStatus.Indeterminate = false;
                longOperationStatus.SetRange(0, 100);
            }

            string error = null;
            foreach (var security in securityInfos)
            {
                // Unchanged infos are written too, so every Apply rewrites all current personal
                // rights, and a successful write leaves each info Unchanged.
                if (security.State == ObjectSecurityInfoState.Unchanged || security.State == ObjectSecurityInfoState.Changed || security.State == ObjectSecurityInfoState.Added)
                {
                    // An Added owner's null SecuredObject matches every loaded object; a loaded
                    // info matches only its own object.
                    foreach (var o in _objects.Where(it => security.SecuredObject == null || Equals(it, security.SecuredObject)))
                    {
                        if (!_securityService.AuthorizationManager.SetPersonalRight(o, security.Sid, security.PersonalRight, out error))
                        {
                            // A failed write skips this info's remaining objects and leaves its
                            // state as it was; the outer loop goes on with the next info.
                            break;
                        }
                        security.State = ObjectSecurityInfoState.Unchanged;

                        if (multipleProgressChanges)
                        {
                            currentProgressValue++;
                            longOperationStatus.SetProgress((int)(currentProgressValue/(double)maxProgressValue*100));
                        }
                    }
                }
                else if (security.State == ObjectSecurityInfoState.Removed)
                {
                    // A removal is sent to every loaded object whatever its SecuredObject, and the
                    // info stays Removed in _securityInfos afterwards.
                    foreach (var o in _objects)
                    {
                        if (!_securityService.AuthorizationManager.RemoveEffectiveRight(o, security.Sid, out error))
                        {
                            break;
                        }
                        if (multipleProgressChanges)
                        {
                            currentProgressValue++;
                            longOperationStatus.SetProgress((int) (currentProgressValue/(double) maxProgressValue*100));
                        }
                    }
                }
            }
            // error holds what the last SetPersonalRight or RemoveEffectiveRight call returned,
            // and it is shown once, after every info has been processed.
            if (!error.IsNullOrEmpty())
            {
                _uiApplicationService.ShowMessage(error);
            }
        }

        /// <summary>
        /// Writes the current set through Apply, then writes each stored object list's infos by the
        /// same rules, with no progress or error message. Finally it leaves sequential mode, which
        /// clears the stored history.
        /// </summary>
        public void SequentialApply()
        {
            Apply();

            foreach (var previousSequrityInfos in _previousSecurityInfos)
            {
                var objs = previousSequrityInfos.Key;
                foreach (var securityInfo in previousSequrityInfos.Value.Values)
                {
                    foreach (var security in securityInfo)
                    {
                        if (security.State == ObjectSecurityInfoState.Unchanged || security.State == ObjectSecurityInfoState.Changed || security.State == ObjectSecurityInfoState.Added)
                        {
                            string error;
                            // As in Apply, an info with a null SecuredObject is written to every
                            // object of its stored list.
                            foreach (var o in objs.Where(it => security.SecuredObject == null || Equals(it, security.SecuredObject)))
                            {
                                if (!_securityService.AuthorizationManager.SetPersonalRight(o, security.Sid, security.PersonalRight, out error))
                                {
                                    break;
                                }
                                security.State = ObjectSecurityInfoState.Unchanged;
                            }
                        }
                        else if (security.State == ObjectSecurityInfoState.Removed)
                        {
                            string error;
                            // A stored removal goes to every object of that stored list.
                            foreach (var o in objs)
                            {
                                if (!_securityService.AuthorizationManager.RemoveEffectiveRight(o, security.Sid, out error))
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            InSequentialMode = false;
        }

        private IEnumerable<ObjectSecurityInfo> GetSecurities(IUniqueIdentifier sid)
        {
            IList<ObjectSecurityInfo> list;
            // ToArray takes a snapshot, so callers can change info states while the map keeps its
            // own list.
            if (_securityInfos.TryGetValue(sid, out list))
            {
                return list.ToArray();
            }
            return Enumerable.Empty<ObjectSecurityInfo>();
        }

        private bool HasSecurities(IUniqueIdentifier sid)
        {
            // Also true for an owner whose infos are all marked Removed, which lets DoAdd restore
            // such an owner.
            return _securityInfos.ContainsKey(sid);
        }

        /// <summary>
        /// Offers every non-admin user and role that has no row. A chosen owner that still has
        /// infos, such as one marked Removed, is restored to Unchanged. Any other chosen owner gets
        /// a single Added info with an empty personal right, the inherited right of the first
        /// loaded object and a null SecuredObject, so Apply writes it to all objects.
        /// </summary>
        public void DoAdd()
        {
            if (!ModifingEnable)
            {
                return;
            }
            // Deferred and based on the grid rows, so owners without a row, including removed
            // ones, are offered again.
            var existingItemsUids = from item in RightOwnersGridItemsSource select item.Uid;

            var list = new List<GroupedEntityWrapper>();
            list.AddRange(_sysUserRepository.GetUsers().Where(user => !existingItemsUids.Contains(user.UID) && !user.IsAdmin()).Select(user => new GroupedEntityWrapper { Entity = user, GroupCaption = "Пользователи" }));
            list.AddRange(_sysUserRepository.GetSecurityRoles().Where(role => !existingItemsUids.Contains(role.UID) && !SecurityConstants.RoleIsAdmin(role.UID)).Select(role => new GroupedEntityWrapper { Entity = role, GroupCaption = "Роли" }));

            var viewModel = new GenericSelectorViewModel<GroupedEntityWrapper>(list)
            {
                Title = "Выберите пользователей или роли",
                AllowMultipleSelect = true
            };
            viewModel.ColumnViewModels.ReplaceContents(new[]
            {
                new ColumnViewModel(nameof(GroupedEntityWrapper.Entity)) {Header = "Название", PropertyPathPrefix = "Item."},
                new ColumnViewModel(nameof(GroupedEntityWrapper.GroupCaption)) {Header = "Группа", PropertyPathPrefix = "Item.", GroupIndex = 0}
            });

            var dialog = new GenericSelectorForm {DataContext = viewModel};
            // A null or false dialog result cancels without changes.
            if (!(_uiApplicationService.ShowWpfDialog(dialog) ?? false))
            {
                return;
            }
            foreach (var newOwner in viewModel.Results)
            {
                var sid = newOwner.Entity.UID;
                
                if (HasSecurities(sid))
                {
                    foreach (var sec in GetSecurities(sid))
                    {
                        if (sec.State == ObjectSecurityInfoState.Removed)
                        {
                            // The restored infos keep their loaded rights; Apply writes them
                            // anyway, because it also writes Unchanged infos.
                            sec.State = ObjectSecurityInfoState.Unchanged;
                        }
                    }
                    continue;
                }

                // _objects.First() throws when no object is loaded, which is why AddCommand
                // requires CanDoAdd.
                var sectiryInfo = new ObjectSecurityInfo(sid, ObjectSecurityInfoState.Added, new SecurityRightCombo(), _securityService.AuthorizationManager.GetInheritedRight(_objects.First(), sid));
                _securityInfos.Add(sid, new List<ObjectSecurityInfo> {sectiryInfo});
            }
            DoAutoApply();
            RefreshRightOwnersGrid();
        }

        public bool CanDoAdd()
        {
            return _objects.Any();
        }

        /// <summary>
        /// Loaded infos of the selected owner become Removed, so Apply deletes the owner's rights
        /// on the loaded objects. An Added owner that was never written has its SID dropped from
        /// the map entirely. The loop reads the owner row's own array, so removing from the map
        /// during it does not disturb the enumeration.
        /// </summary>
        public void DoDelete()
        {
            if (!ModifingEnable || CurrentRightOwner == null)
            {
                return;
            }
            foreach (var info in GetCurrentSecurities())
            {
                if (info.State == ObjectSecurityInfoState.Unchanged || info.State == ObjectSecurityInfoState.Changed)
                {
                    info.State = ObjectSecurityInfoState.Removed;
                }
                else
                {
                    _securityInfos.Remove(info.Sid);
                }
            }

            DoAutoApply();

            // The deleted owner gets no row after this, but CurrentRightOwner keeps its previous
            // value.
            RefreshRightOwnersGrid();
        }

        public void DoApply()
        {
            Apply();
        }

        public void DoCancel()
        {
            // Passes the current list back, so outside sequential mode the list is flattened into
            // a new _objects and the infos are read again from the service, dropping pending
            // edits. In sequential mode RefreshData throws NotSupportedException for an enumerable
            // argument.
            RefreshData(_objects);
        }

        public ICommand ApplyCommand
        {
            get { return _applyCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }
    } 
}
