/*
 * Drives an editor for user profiles and their branches, and a preview tree showing how the
 * current profile's branches are ordered. The constructor loads all profiles sorted by name and
 * restores the last used one. Selecting a profile rebuilds the Branches list from the profile
 * manager, and commands are enabled by where focus is (the profile list or the branch area),
 * whether the current profile is real, and whether anything is changed. Branch edits are written
 * through SaveItems, which checks rights and validation rules for each branch; undo rejects
 * changes and drops branches that were never saved. Moving a branch up or down rewrites ManualSort
 * for all its siblings and reloads that tree level. AskForClose covers unsaved branch changes in
 * every profile, not just the current one.
 */
namespace Dalritor.Wpf.Controls.Tree.ProfilesEditor {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using Dalritor.Core;
	using Dalritor.Core.Common.Collections;
	using Dalritor.Core.Common.Interfaces;
	using Dalritor.Core.Components;
	using Dalritor.Core.DataStruct;
	using Dalritor.Core.DataStruct.Activities.Validation;
	using Dalritor.Core.DataStruct.Converters;
	using Dalritor.Core.DataStruct.EntityFilter;
	using Dalritor.Core.DataStruct.Helpers;
	using Dalritor.Core.DataStruct.ModelEntityManager;
	using Dalritor.Core.DataStruct.Services;
	using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
	using Dalritor.Core.DataTree.TreeLoaders;
	using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;
	using Dalritor.Core.Extensions;
	using Dalritor.Core.Security;
	using Dalritor.Wpf.Controls.AppCommands;
	using Dalritor.Wpf.Controls.Core;
	using Dalritor.Wpf.Controls.Controls;
	using Dalritor.Wpf.Controls.DataStruct.Commands;
	using Dalritor.Wpf.Controls.DataStruct.Expressions;
	using Dalritor.Wpf.Controls.Properties;
	using Dalritor.Wpf.Controls.StatusBar;

	/// <summary>
	/// Модель представления редактора пользовательских профилей.
	/// </summary>
	public class UserProfilesEditorViewModel : ViewModelBase, ITreeControlViewModel {
		#region Private fields

		private readonly IUserProfileManager _userProfileManager;
		private readonly IDataStructService _dataStructService;
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IEntityManager _entityManager;
		private readonly IExpressionParsing _expressionParsing;
		private readonly IExpressionEvaluator _expressionEvaluator;
		private readonly ISecurityService _securityService;
		private readonly IEntityCommandFactory _entityCommandFactory;
		private readonly IUIEntityManager _uiEntityManager;
		private readonly IAppCommandProvider _appCommandProvider;
		private readonly IListViewSettingsService _listViewSettingsService;
		private readonly IPropertyHierarchyConverter _propertyHierarchyConverter;
		private readonly IEntityIconTable _entityIconTable;
		private readonly IExpressionConverter _expressionConverter;
		private readonly IExpressionValidator _expressionValidator;
		/// <summary>
		/// True while focus is in the profile list; Add and Remove use it to choose between acting
		/// on a profile and acting on a branch.
		/// </summary>
		private bool _isProfilesFocused;
		private UserProfileViewModel _currentProfile;
		private UserProfileBranchViewModel _currentBranch;
		private bool _isPreviewMode;
		/// <summary>
		/// Roots of the preview tree; RefreshNodes replaces the contents in place, so bound views
		/// keep the same collection instance.
		/// </summary>
		private readonly ObservableList<TreeNodeViewModel> _rootNodes;
		/// <summary>
		/// The same loader instance is handed to every branch view model and used for the preview
		/// tree.
		/// </summary>
		private readonly PreviewCatalogTreeLoader _treeLoader;
		private TreeNodeViewModel _currentNode;

		#endregion

		#region .ctor

		/// <summary>
		/// Exposed publicly and also passed into each branch view model, which shares it for
		/// dialogs.
		/// </summary>
		public IUIApplicationService UiApplicationService { get; }

		/// <summary>
		/// Commands are created before the CurrentProfile setter runs, because that setter calls
		/// UpdateCommands. Branches is created before it too, because the setter clears and refills
		/// Branches. IsPreviewMode is still false at this point, so no tree is loaded during
		/// construction.
		/// </summary>
		public UserProfilesEditorViewModel(IUserProfileManager userProfileManager, IDataStructService dataStructService, IExpressionEditorFactory expressionEditorFactory, IEntityManager entityManager, IExpressionParsing expressionParsing, IExpressionEvaluator expressionEvaluator, IUIApplicationService uiApplicationService, ISecurityService securityService, IEntityCommandFactory entityCommandFactory, PreviewCatalogTreeLoader previewCatalogTreeLoader, IConfigurationService configurationService, IUIEntityManager uiEntityManager, IAppCommandProvider appCommandProvider, IListViewSettingsService listViewSettingsService, IPropertyHierarchyConverter propertyHierarchyConverter, IEntityIconTable entityIconTable, IStatusBarFactory statusBarFactory, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator) {
			_userProfileManager = userProfileManager;
			_dataStructService = dataStructService;
			_expressionEditorFactory = expressionEditorFactory;
			_entityManager = entityManager;
			_expressionParsing = expressionParsing;
			_expressionEvaluator = expressionEvaluator;
			UiApplicationService = uiApplicationService;
			_securityService = securityService;
			_entityCommandFactory = entityCommandFactory;
			_treeLoader = previewCatalogTreeLoader;
			_uiEntityManager = uiEntityManager;
			_appCommandProvider = appCommandProvider;
			_listViewSettingsService = listViewSettingsService;
			_propertyHierarchyConverter = propertyHierarchyConverter;
			_entityIconTable = entityIconTable;
			_expressionConverter = expressionConverter;
			_expressionValidator = expressionValidator;
			_rootNodes = new ObservableList<TreeNodeViewModel>();
			DalritorStatusBarViewModel = statusBarFactory.GetDalritorStatusBarViewModel(null);

			// The first branch covers adding a profile, even when none is selected. The second
			// covers adding a branch to a real profile, matching the dispatch in Add.
			AddCommand = new RelayCommand(Add, () => IsProfilesFocused || (IsProfilesNotFocusedAndCurrentProfileSelected && IsCurrentProfileReal));
			EditProfileCommand = new RelayCommand(EditProfile, () => IsProfilesFocusedAndCurrentProfileSelected && IsCurrentProfileReal);
			// Removing a profile only needs profile focus and a selection, while removing a branch
			// also requires a real profile.
			RemoveCommand = new RelayCommand(Remove, () => IsProfilesFocusedAndCurrentProfileSelected || (IsProfilesNotFocusedAndCurrentBranchSelected && IsCurrentProfileReal));
			CopyProfileCommand = new RelayCommand(CopyProfile, () => IsProfilesFocusedAndCurrentProfileSelected && IsCurrentProfileReal);
			// The save and undo commands are all disabled unless the profile entity or at least
			// one branch reports changes.
			SaveBranchCommand = new RelayCommand(SaveBranch, () => IsProfilesNotFocusedAndCurrentBranchSelected && IsCurrentProfileReal && IsCurrentProfileChanged);
			UndoBranchCommand = new RelayCommand(UndoBranch, () => IsProfilesNotFocusedAndCurrentBranchSelected && IsCurrentProfileReal && IsCurrentProfileChanged);
			SaveAllBranchesCommand = new RelayCommand(SaveAllBranches, () => IsProfilesNotFocusedAndCurrentBranchSelected && IsCurrentProfileReal && IsCurrentProfileChanged);
			// Unlike the other three, undoing all branches needs only a selected profile, not a
			// selected branch.
			UndoAllBranchesCommand = new RelayCommand(UndoAllBranches, () => IsProfilesNotFocusedAndCurrentProfileSelected && IsCurrentProfileReal && IsCurrentProfileChanged);
			// The boundary checks for moving are done by the methods and by IsMoveBranchUpEnabled
			// and IsMoveBranchDownEnabled, not by these predicates.
			MoveBranchUpCommand = new RelayCommand(MoveBranchUp, () => IsCurrentProfileReal);
			MoveBranchDownCommand = new RelayCommand(MoveBranchDown, () => IsCurrentProfileReal);

			// The list is sorted only here; profiles added later by AddProfile or CopyProfile are
			// appended at the end.
			Profiles = new ObservableList<UserProfileViewModel>(_userProfileManager.GetProfiles()
			                                                       .OrderBy(p => p.ProfileName)
			                                                       .Select(it => new UserProfileViewModel(it)));

			Branches = new ObservableList<UserProfileBranchViewModel>();
			// The stored value is compared with each profile's UID as a string. If nothing
			// matches, FirstOrDefault yields null and no profile is selected.
			if (!string.IsNullOrEmpty(configurationService.LastUserProfile)) {
				CurrentProfile = Profiles.FirstOrDefault(it => it.Profile.GetUID().ToString() == configurationService.LastUserProfile);
			}
		}

		#endregion

		/// <summary>
		/// Makes bound controls re-query CanExecute on eight commands; the two move commands are
		/// not included in this list.
		/// </summary>
		public void UpdateCommands() {
			AddCommand.OnCanExecuteChanged();
			EditProfileCommand.OnCanExecuteChanged();
			RemoveCommand.OnCanExecuteChanged();
			CopyProfileCommand.OnCanExecuteChanged();
			SaveBranchCommand.OnCanExecuteChanged();
			UndoBranchCommand.OnCanExecuteChanged();
			SaveAllBranchesCommand.OnCanExecuteChanged();
			UndoAllBranchesCommand.OnCanExecuteChanged();
		}

		/// <summary>
		/// Profile removal takes priority when the profile list has focus; otherwise the selected
		/// branch is removed.
		/// </summary>
		public void Remove() {
			if (IsProfilesFocusedAndCurrentProfileSelected) {
				RemoveProfile();
				return;
			}

			if (IsProfilesNotFocusedAndCurrentBranchSelected) {
				RemoveBranch();
			}
		}

		/// <summary>
		/// With the profile list focused, a profile is added; otherwise a branch is added to the
		/// selected profile.
		/// </summary>
		public void Add() {
			if (IsProfilesFocused) {
				AddProfile();
				return;
			}

			if (IsProfilesNotFocusedAndCurrentProfileSelected) {
				AddBranch();
			}
		}

		/// <summary>
		/// Appends the current profile's string form after the base caption, for example "Caption -
		/// Profile".
		/// </summary>
		public string WindowCaption => CurrentProfile == null ? Resources.UserProfilesEditor_WindowCaption : $"{Resources.UserProfilesEditor_WindowCaption} - {CurrentProfile}";

		public bool IsProfilesFocused {
			get { return _isProfilesFocused; }
			set {
				// The extra names make bindings re-read the derived flags that depend on focus.
				SetPropertyValue(ref _isProfilesFocused, value,
								 "IsProfilesFocused",
								 "IsProfilesNotFocusedAndCurrentBranchSelected",
								 "IsProfilesNotFocusedAndCurrentProfileSelected",
								 "IsProfilesFocusedAndCurrentProfileSelected",
								 "IsBranchPropertiesEnabled");
				UpdateCommands();
			}
		}

		/// <summary>
		/// Фокус стоит в перечне профилей, и выбран один из профилей.
		/// </summary>
		public bool IsProfilesFocusedAndCurrentProfileSelected {
			get { return IsProfilesFocused && IsCurrentProfileSelected; }
		}

		/// <summary>
		/// Фокус не стоит в перечне профилей, и выбран один из профилей.
		/// </summary>
		public bool IsProfilesNotFocusedAndCurrentProfileSelected {
			get { return !IsProfilesFocused && IsCurrentProfileSelected; }
		}

		/// <summary>
		/// Фокус не стоит в перечне профилей, и выбран вложенный профиль.
		/// </summary>
		public bool IsProfilesNotFocusedAndCurrentBranchSelected {
			get { return !IsProfilesFocused && IsCurrentBranchSelected; }
		}

		public bool IsCurrentProfileReal {
			// Also true when no profile is selected: with CurrentProfile null, `null is
			// FakeUserProfile` is false, and comparing that to false gives true.
			get { return CurrentProfile?.Profile is FakeUserProfile == false; }
		}

		public bool IsCurrentProfileChanged {
			// Both sides are null-safe. With no profile selected, the answer comes from the
			// branches alone, and Branches is empty then.
			get { return CurrentProfile?.ProfileEntity?.IsChanged == true || Branches.Any(b => b.IsChanged); }
		}

		/// <summary>
		/// Фокус не стоит в перечне профилей, выбран профиль, который является реальным (не 'Нет профиля'), и выбран вложенный профиль.
		/// </summary>
		public bool IsBranchPropertiesEnabled => !IsProfilesFocused && IsCurrentProfileSelected && IsCurrentProfileReal && IsCurrentBranchSelected;

		public ObservableList<UserProfileViewModel> Profiles { get; }

		public UserProfileViewModel CurrentProfile {
			get { return _currentProfile; }
			set {
				// Branches is rebuilt between BeginUpdate and EndUpdate so the list notifies once.
				// The finally block ends the update even if loading branches throws.
				Branches.BeginUpdate();
				try {
					Branches.Clear();
					if (value != null) {
						// Each branch of the new profile is wrapped in a view model that gets the
						// shared services and the tree loader.
						Branches.AddRange(value.Profile.GetBranches(_userProfileManager).Select(it => new UserProfileBranchViewModel(it, _dataStructService, _userProfileManager, _expressionEditorFactory, _entityManager, UiApplicationService, _listViewSettingsService, _propertyHierarchyConverter, _entityIconTable, _expressionConverter, _treeLoader)));
					}
				} finally {
					Branches.EndUpdate();
				}
				SetPropertyValue(ref _currentProfile, value,
								 "CurrentProfile",
								 "Branches",
								 "WindowCaption",
								 "IsCurrentProfileSelected",
								 "IsProfilesNotFocusedAndCurrentProfileSelected",
								 "IsProfilesFocusedAndCurrentProfileSelected",
								 "IsBranchPropertiesEnabled");
				// The preview tree is reloaded for the new profile only in preview mode; otherwise
				// it is loaded when IsPreviewMode is switched on.
				if (IsPreviewMode) {
					RefreshNodes();
				}
				UpdateCommands();
			}
		}

		public bool IsCurrentProfileSelected => CurrentProfile != null;

		#region Profile commands

		public ObservableList<UserProfileBranchViewModel> Branches { get; }

		public UserProfileBranchViewModel CurrentBranch {
			get { return _currentBranch; }
			set {
				// Raising the dependent flags keeps the branch property panel and the focus-based
				// predicates in step with the selection.
				SetPropertyValue(ref _currentBranch, value,
								 "CurrentBranch",
								 "IsCurrentBranchSelected",
								 "IsProfilesNotFocusedAndCurrentBranchSelected",
								 "IsBranchPropertiesEnabled");
				UpdateCommands();
			}
		}

		public bool IsCurrentBranchSelected => CurrentBranch != null;

		public RelayCommand AddCommand { get; }

		public RelayCommand EditProfileCommand { get; }

		public RelayCommand RemoveCommand { get; }

		public RelayCommand CopyProfileCommand { get; }

		/// <summary>
		/// Creates a profile entity, taking its category from the selected profile if there is one,
		/// and opens the edit dialog. If the entity is still new after the dialog, it is treated as
		/// cancelled and nothing is registered. Otherwise the profile is added to the manager and
		/// the list, and then selected.
		/// </summary>
		private void AddProfile() {
			var profile = _entityManager.CreateEntity<UserProfile>();
			if (CurrentProfile != null) {
				profile.CategoryName = CurrentProfile.Category;
			}
			_entityCommandFactory.EntityEdit(new EntityEditCommandContext { Entity = profile, ShowDialog = true });
			if (profile.IsNew) {
				return;
			}
			_userProfileManager.AddProfile(profile);
			var viewModel = new UserProfileViewModel(profile);
			Profiles.Add(viewModel);
			OnPropertyChanged("Profiles");
			CurrentProfile = viewModel;
		}

		/// <summary>
		/// Detects a saved edit by comparing ModifiedAt before and after the dialog. Only when it
		/// changed are the row's Caption, Category and Icon notifications raised.
		/// </summary>
		private void EditProfile() {
			DateTime modificationTime = ((IEntity)CurrentProfile.Profile).ModifiedAt;
			_entityCommandFactory.EntityEdit(new EntityEditCommandContext { Entity = (IEntity)CurrentProfile.Profile, ShowDialog = true });
			if (modificationTime == ((IEntity)CurrentProfile.Profile).ModifiedAt) {
				return;
			}
			CurrentProfile.FirePropertyChanged("Caption");
			CurrentProfile.FirePropertyChanged("Category");
			CurrentProfile.FirePropertyChanged("Icon");
			OnPropertyChanged("Profiles");
		}

		/// <summary>
		/// Asks for confirmation, then deletes the profile's branches first and the profile itself
		/// second. If either delete fails, the method returns before the manager or the list are
		/// touched. Profiles that are not entities skip database deletion and are only removed from
		/// the manager and the list. Afterwards the first remaining profile becomes current.
		/// </summary>
		private void RemoveProfile() {
			if (!UiApplicationService.ShowRemovalConfirmation(CurrentProfile, Dalritor.Common.Resource.Properties.Resources.UserProfile, Dalritor.Common.Resource.Properties.Resources.UserProfiles)) {
				return;
			}
			var currentSelectedProfileCleared = false;
			var treeControl = UiApplicationService.GetWpfControl("NewCatalogTree_Wpf");
			if (treeControl != null) {
				// This is read before removal, while CurrentProfile still points at the profile
				// being deleted, because CurrentProfile is replaced further down.
				currentSelectedProfileCleared = (((WpfTreeControl2)treeControl).DataContext as WpfTreeControlViewModel).SelectedProfile.Profile.GetUID() == CurrentProfile.Profile.GetUID();
			}
			if (CurrentProfile.Profile is IEntity) {
				if (!_uiEntityManager.DeleteEntities(CurrentProfile.Profile.GetBranches(_userProfileManager).Cast<IEntity>(), null)) {
					return; // Не смогли удалить все вложенные профили.
				}

				if (!_uiEntityManager.DeleteEntity((IEntity)CurrentProfile.Profile, null)) {
					return; // Не смогли удалить профиль из БД. Значит, из визуальной модели тоже не удаляем.
				}
			}
			_userProfileManager.RemoveProfile(CurrentProfile.Profile);
			Profiles.Remove(CurrentProfile);
			OnPropertyChanged("Profiles");
			CurrentProfile = Profiles.FirstOrDefault();
			// The catalog tree's profile list is refreshed. If that tree had the deleted profile
			// selected, it switches to its first profile.
			if (treeControl != null) {
				(((WpfTreeControl2)treeControl).DataContext as WpfTreeControlViewModel).RefreshProfiles();
				if (currentSelectedProfileCleared) {
					(((WpfTreeControl2)treeControl).DataContext as WpfTreeControlViewModel).SelectedProfile = (((WpfTreeControl2)treeControl).DataContext as WpfTreeControlViewModel).Profiles.FirstOrDefault();
				}
			}
		}

		/// <summary>
		/// Builds a new profile in the same category and copies each UserProfileBranch into a new
		/// branch that points to it. The profile and its branches are saved together in one
		/// SaveEntities call before the profile is registered and selected.
		/// </summary>
		private void CopyProfile() {
			var newProfileEntities = new List<IEntity>();
			var newProfile = _entityManager.CreateEntity<UserProfile>();
			newProfile.CategoryName = CurrentProfile.Category;
			newProfileEntities.Add(newProfile);
			int index = 1;
			var profileName = string.Format(Resources.ProfileCopyName, CurrentProfile.Caption, index);
			// Raises the index until the formatted name is unused. For example, if the names for
			// indexes 1 and 2 already exist, the loop stops at 3.
			while (Profiles.Any(it => it.Caption == profileName)) {
				index++;
				profileName = string.Format(Resources.ProfileCopyName, CurrentProfile.Caption, index);
			}
			newProfile.ProfileName = profileName;
			foreach (var branch in CurrentProfile.Profile.GetBranches(_userProfileManager).OfType<UserProfileBranch>()) {
				var newBranch = _entityManager.CreateEntity<UserProfileBranch>();
				newBranch.CopyFrom(branch);
				newBranch.Profile = newProfile;
				newProfileEntities.Add(newBranch);
			}
			_uiEntityManager.SaveEntities(newProfileEntities, true, false, null);
			_userProfileManager.AddProfile(newProfile);
			var viewModel = new UserProfileViewModel(newProfile);
			Profiles.Add(viewModel);
			OnPropertyChanged("Profiles");
			CurrentProfile = viewModel;
			(((WpfTreeControl2)UiApplicationService.GetWpfControl("NewCatalogTree_Wpf"))?.DataContext as WpfTreeControlViewModel)?.RefreshProfiles();
		}

		#endregion

		#region Branch commands

		public RelayCommand SaveBranchCommand { get; }

		public RelayCommand UndoBranchCommand { get; }

		public RelayCommand SaveAllBranchesCommand { get; }

		public RelayCommand UndoAllBranchesCommand { get; }

		public RelayCommand MoveBranchUpCommand { get; }

		public RelayCommand MoveBranchDownCommand { get; }

		/// <summary>
		/// The new branch is only registered with the manager and shown, not saved. It stays new
		/// until SaveBranch, and UndoBranch drops it again. The cast to UserProfile relies on
		/// AddCommand requiring a real profile.
		/// </summary>
		private void AddBranch() {
			var branch = _entityManager.CreateEntity<UserProfileBranch>();
			var viewModel = new UserProfileBranchViewModel(branch, _dataStructService, _userProfileManager, _expressionEditorFactory, _entityManager, UiApplicationService, _listViewSettingsService, _propertyHierarchyConverter, _entityIconTable, _expressionConverter, _treeLoader);
			viewModel.Init((UserProfile)CurrentProfile.Profile);
			_userProfileManager.AddBranch(CurrentProfile.Profile, branch);
			Branches.Add(viewModel);
			OnPropertyChanged("Branches");
			CurrentBranch = viewModel;
		}

		/// <summary>
		/// The entity is deleted first; if that fails, the manager and the list keep the branch. On
		/// success, the first remaining branch becomes current.
		/// </summary>
		private void RemoveBranch() {
			if (!UiApplicationService.ShowRemovalConfirmation(CurrentBranch, Dalritor.Common.Resource.Properties.Resources.UserProfileBranch, Dalritor.Common.Resource.Properties.Resources.UserProfileBranches)) {
				return;
			}
			if (!_uiEntityManager.DeleteEntity(CurrentBranch.BranchEntity, null)) {
				return;
			}
			_userProfileManager.RemoveBranch(CurrentProfile.Profile, CurrentBranch.Branch);
			Branches.Remove(CurrentBranch);
			OnPropertyChanged("Branches");
			CurrentBranch = Branches.FirstOrDefault();
		}

		/// <summary>
		/// Any errors from the save are shown in one message. The rows are refreshed either way,
		/// since some branches may have been saved.
		/// </summary>
		private void SaveBranch() {
			var errors = SaveItems(new[] { (UserProfileBranch)CurrentBranch.Branch });
			if (!string.IsNullOrEmpty(errors)) {
				UiApplicationService.ShowMessage(errors, WindowCaption, ButtonsType.OK, IconType.Error);
			}
			OnPropertyChanged("Branches");
			RefreshBranchesGrid();
		}

		private void SaveAllBranches() {
			// Covers every branch of the current profile; SaveItems skips the ones that are
			// unchanged.
			var errors = SaveItems(Branches.Select(it => (UserProfileBranch)it.Branch));
			if (!string.IsNullOrEmpty(errors)) {
				UiApplicationService.ShowMessage(errors, WindowCaption, ButtonsType.OK, IconType.Error);
			}
			OnPropertyChanged("Branches");
			RefreshBranchesGrid();
		}

		/// <summary>
		/// Returns null when everything was saved, or one text combining a rights line and
		/// validation messages. Rights failures are gathered into a single line: the resource
		/// header comes before the first name and ", " before each later one. Validation errors add
		/// one block per branch.
		/// </summary>
		private string SaveItems(IEnumerable<UserProfileBranch> userProfileBranches) {
			var accessStringBuilder = new StringBuilder();
			var stringBuilder = new StringBuilder();
			foreach (var userProfileBranch in userProfileBranches) {
				if (userProfileBranch.IsChanged) {
					// Falls back to the branch's string form when it has no name.
					var branchName = (!string.IsNullOrEmpty(userProfileBranch.BranchName)) ? userProfileBranch.BranchName : userProfileBranch.ToString();

					// A branch the user may not modify is named in the rights message and left
					// unsaved with its changes intact.
					if (!_securityService.IsSecurityAllowed(userProfileBranch, SecurityRightTypes.Modify, false)) {
						accessStringBuilder.Append(accessStringBuilder.Length == 0 ? Resources.UserProfilesEditor_NotEnoughRightsToSaveProfileBranches : ", ");
						accessStringBuilder.Append(branchName);
						continue;
					}

					var description = new BrokenRuleArgs();
					// Validation failures are split by severity. An error skips the branch; a
					// warning asks the user and saves only on Yes.
					if (!EntityHelper.Validate(userProfileBranch, _expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator, description, null)) {
						if (description.IsError) {
							stringBuilder.Append($"Правило \"{branchName}\":{Environment.NewLine + description.Description + Environment.NewLine}");
							continue; // В случае нарушения правила - не сохраняем!
						} else if (description.IsWarning) {
							var message = description.Description + Environment.NewLine + Common.Resource.Properties.Resources.Validation_ContinueSaving;
							var result = UiApplicationService.ShowMessageDialog(message, Common.Resource.Properties.Resources.Validation_ContinueSaving, ButtonsType.YesNo, IconType.Warning);
							if (result != DalritorDialogResult.Yes) {
								continue; // В случае нарушения правила - не сохраняем!
							}
						}
					}
					// Each branch is saved on its own, so branches saved earlier in the loop stay
					// saved if a later one is skipped.
					_uiEntityManager.SaveEntity(userProfileBranch, false);
				}
			}
			var errors = $"{accessStringBuilder}{stringBuilder}";
			// Returning null instead of an empty string keeps the callers' IsNullOrEmpty checks
			// simple.
			return (errors.IsNullOrEmpty()) ? null : errors;
		}

		/// <summary>
		/// Rejects the changes first. A branch that is still new afterwards was never saved, so it
		/// is dropped from both the list and the manager. CurrentBranch is reassigned last because
		/// the two lines before it still read it.
		/// </summary>
		private void UndoBranch() {
			CurrentBranch.BranchEntity.RejectChanges();
			if (CurrentBranch.BranchEntity.IsNew) {
				Branches.Remove(CurrentBranch);
				_userProfileManager.RemoveBranch(CurrentProfile.Profile, CurrentBranch.Branch);
				CurrentBranch = Branches.FirstOrDefault();
			}
			OnPropertyChanged("Branches");
			RefreshBranchesGrid();
		}

		private void UndoAllBranches() {
			// Branches to drop are collected first, because removing them from Branches while
			// enumerating it would break the enumeration.
			var toRemove = new List<UserProfileBranchViewModel>();
			foreach (var branch in Branches) {
				if (branch.BranchEntity.IsChanged) {
					branch.BranchEntity.RejectChanges();
					if (branch.BranchEntity.IsNew) {
						toRemove.Add(branch);
					}
				}
			}
			foreach (var b in toRemove) {
				Branches.Remove(b);
				_userProfileManager.RemoveBranch(CurrentProfile.Profile, b.Branch);
			}
			OnPropertyChanged("Branches");
			CurrentBranch = Branches.FirstOrDefault();
			RefreshBranchesGrid();
		}

		/// <summary>
		/// Rejecting or saving changes entity values without notifying the rows, so every property
		/// is raised on each branch view model.
		/// </summary>
		private void RefreshBranchesGrid() {
			foreach (var branch in Branches) {
				branch.FireAllPropertiesChanged();
			}
		}

		#endregion

		#region Tree node functions

		public bool IsPreviewMode {
			get { return _isPreviewMode; }
			// The nodes are reloaded before the flag is stored, and no change notification is
			// raised. Switching preview off leaves the nodes as they are.
			set {
				// При переключении с вкладки параметров на вкладку перемещения профилей нужно обновить отображение.
				if (value) {
					RefreshNodes();
				}
				_isPreviewMode = value;
			}
		}

		/// <summary>
		/// Renumbers the sibling branches 0..n-1 in display order and then swaps the current branch
		/// with the one before it. For example, with A, B, C and C current (index 2): A=0, B=1,
		/// C=2, then B=2 and C=1, giving A, C, B. An index of 0 or -1 returns without changes.
		/// </summary>
		private void MoveBranchUp() {
			var nodes = GetBranches();
			var currentNodeIndex = nodes.IndexOf(CurrentNode.Branch);
			if (currentNodeIndex <= 0) {
				return;
			}
			for (int i = 0; i < nodes.Count; i++) {
				nodes[i].ManualSort = i;
			}
			nodes[currentNodeIndex - 1].ManualSort = currentNodeIndex;
			nodes[currentNodeIndex].ManualSort = currentNodeIndex - 1;
			// Only branches that have a row in Branches get notified; siblings with no view model
			// are renumbered silently.
			foreach (var branch in nodes) {
				var branchViewModel = Branches.FirstOrDefault(it => it.Branch == branch);
				if (branchViewModel != null) {
					branchViewModel.FirePropertyChanged("ManualSort");
					branchViewModel.FirePropertyChanged("IsChanged");
				}
			}
			// Setting null and then back forces bindings on the branch property panel to re-read
			// the selected branch.
			if (CurrentBranch != null) {
				var branchViewModel = CurrentBranch;
				CurrentBranch = null;
				CurrentBranch = branchViewModel;
			}
			// The branch is captured before the reload because the node objects are rebuilt. The
			// node is found again by branch equality, at the root level or among the parent's
			// children.
			var curBranch = CurrentNode.Branch;
			if (CurrentNode.Parent == null) {
				RefreshNodes();
				CurrentNode = RootNodes.FirstOrDefault(it => Equals(it.Branch, curBranch));
				return;
			}
			
			CurrentNode.Parent.RefreshChildren();
			CurrentNode = CurrentNode.Parent.Children.FirstOrDefault(it => Equals(it.Branch, curBranch));
		}

		/// <summary>
		/// Mirrors MoveBranchUp. With A, B, C and A current (index 0): A=0, B=1, C=2, then B=0 and
		/// A=1, giving B, A, C. It returns when the current branch is already last.
		/// </summary>
		private void MoveBranchDown() {
			var nodes = GetBranches();
			var currentNodeIndex = nodes.IndexOf(CurrentNode.Branch);
			if (currentNodeIndex >= nodes.Count - 1) {
				return;
			}
			for (int i = 0; i < nodes.Count; i++) {
				nodes[i].ManualSort = i;
			}
			nodes[currentNodeIndex + 1].ManualSort = currentNodeIndex;
			nodes[currentNodeIndex].ManualSort = currentNodeIndex + 1;
			foreach (var branch in nodes) {
				var branchViewModel = Branches.FirstOrDefault(it => it.Branch == branch);
				if (branchViewModel != null) {
					branchViewModel.FirePropertyChanged("ManualSort");
					branchViewModel.FirePropertyChanged("IsChanged");
				}
			}
			if (CurrentBranch != null) {
				var branchViewModel = CurrentBranch;
				CurrentBranch = null;
				CurrentBranch = branchViewModel;
			}
			var curBranch = CurrentNode.Branch;
			if (CurrentNode.Parent == null) {
				RefreshNodes();
				CurrentNode = RootNodes.FirstOrDefault(it => Equals(it.Branch, curBranch));
				return;
			}
			
			CurrentNode.Parent.RefreshChildren();
			CurrentNode = CurrentNode.Parent.Children.FirstOrDefault(it => Equals(it.Branch, curBranch));
		}
        
		/// <summary>
		/// Gives the siblings of the current node and requires CurrentNode to be set.
		/// </summary>
		private ObservableList<TreeNodeViewModel> GetNodes() {
			return CurrentNode.Parent == null ? RootNodes : CurrentNode.Parent.Children;
		}

		private List<IUserProfileBranch> GetBranches() {
			// Distinct keeps each branch once, at the position of its first node, so indexes used
			// by the move methods refer to branches and not to nodes.
			return new List<IUserProfileBranch>(GetNodes().Select(it => it.Branch).Distinct());
		}

		/// <summary>
		/// False with no node selected. The CurrentNode setter raises this flag and its twin, so
		/// they are recomputed on each selection.
		/// </summary>
		public bool IsMoveBranchUpEnabled {
			get {
				if (CurrentNode == null) {
					return false;
				}
				return GetBranches().IndexOf(CurrentNode.Branch) > 0;
			}
		}

		public bool IsMoveBranchDownEnabled {
			get {
				if (CurrentNode == null) {
					return false;
				}
				var branches = GetBranches();
				return branches.IndexOf(CurrentNode.Branch) < branches.Count - 1;
			}
		}

		#region Реализация ITreeControlViewModel

		/// <summary>
		/// Корневые узлы.
		/// </summary>
		public ObservableList<TreeNodeViewModel> RootNodes => _rootNodes;

		/// <summary>
		/// Текущий выделеный узел.
		/// </summary>
		public TreeNodeViewModel CurrentNode {
			get { return _currentNode; }
			set {
				SetPropertyValue(ref _currentNode, value, "CurrentNode", "IsMoveBranchUpEnabled", "IsMoveBranchDownEnabled");
			}
		}

		public void RefreshNodes() {
			// Does nothing without a profile. Otherwise it loads the root nodes for the current
			// profile and replaces the contents of the existing collection.
			if (CurrentProfile == null) {
				return;
			}
			var rootNodes = _treeLoader.GetRootNodes(CurrentProfile.Profile);
			_rootNodes.ReplaceContents(rootNodes.Select(CreateTreeNodeViewModel));
			OnPropertyChanged("RootNodes");
		}

		/// <summary>
		/// Only CatalogTreeLoaderException is caught. It is shown to the user and an empty child
		/// list is returned, so expanding a node does not fail; other exceptions propagate.
		/// </summary>
		public IEnumerable<ICatalogTreeNode> GetSubNodes(TreeNodeViewModel node) {
			try {
				return _treeLoader.GetSubNodes(CurrentProfile.Profile, node.Id);
			} catch (CatalogTreeLoaderException exception) {
				UiApplicationService.ShowError(exception, "Ошибка при загрузке каталога");
				return Enumerable.Empty<ICatalogTreeNode>();
			}
		}

		/// <summary>
		/// Создает новый экземпляр модели представления для узла.
		/// </summary>
		private TreeNodeViewModel CreateTreeNodeViewModel(ICatalogTreeNode model) {
			// Passes this view model as the tree control owner and null as the parent, since these
			// are root nodes.
			return TreeNodeViewModel.CreateTreeNodeViewModel(this, model, null, _entityManager, _expressionParsing, _treeLoader, _appCommandProvider, _propertyHierarchyConverter, _entityIconTable);
		}

		#endregion

		#endregion

		/// <summary>
		/// Looks at changed branches of every profile, not just the current one. If there are none,
		/// closing is allowed. On No it returns false and keeps the edits. On Yes it rejects every
		/// changed branch and refreshes the manager before allowing the close.
		/// </summary>
		public bool AskForClose() {
			var branches = _userProfileManager.GetProfiles().SelectMany(profile => _userProfileManager.GetBranches(profile)).OfType<UserProfileBranch>().Where(branch => branch.IsChanged).ToArray();
			if (!branches.Any()) {
				return true;
			}
			if (UiApplicationService.ShowMessageDialog(
				Resources.UserProfilesEditor_InsavedDataLost,
				Resources.UserProfilesEditor_WindowCaption,
				ButtonsType.YesNo,
				IconType.Warning) == DalritorDialogResult.No) {
				return false;
			}
			foreach (var branch in branches) {
				branch.RejectChanges();
			}
			_userProfileManager.Refresh();
			return true;
		}

		public DalritorStatusBarViewModel DalritorStatusBarViewModel { get; }
	}
}
