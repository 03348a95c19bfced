/*
 * Edits the list-view settings of one entity type, keeping additions, copies and deletions in
 * memory until SaveChanges writes them through the settings service. Refresh loads the settings
 * from the service into AllItems. SoftRefresh then filters AllItems into the bound ItemsSource
 * according to ShowAll and tries to keep the selection by Name. Add, copy and delete update both
 * collections so that a later SoftRefresh keeps the change, and each raises Changed; edits to the
 * selected item raise Changed through its PropertyChanged handler. Dependency searches run as a
 * long operation over the dependency providers and serve both the dependency dialog and the delete
 * confirmation.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;

using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.Dependency;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Ribbon;
using Dalritor.Wpf.Controls.Security;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
	public class ListViewSettingsListFormVm : ViewModelBase, IRibbonControl
	{
		private readonly IListViewSettingsService _listViewSettingsService;
		private readonly IUIApplicationService _uiApplicationService;
		private readonly ILongOperationExecutor _longOperationExecutor;
		private readonly IConfigurationService _configurationService;
		private readonly IDalritorDependencyService _dalritorDependencyService;
		private readonly EntityType _entityType;
		/// <summary>
		/// The filtered collection shown to the user; SoftRefresh clears and refills it from
		/// AllItems.
		/// </summary>
		public ObservableCollection<ListViewSettingsVm> ItemsSource { get; } = new ObservableCollection<ListViewSettingsVm>();
		private ListViewSettingsVm _currentItem;
		private bool _showAll;
		/// <summary>
		/// Holds only items that existed before this session; removed new items are dropped without
		/// a record because there is nothing stored to delete.
		/// </summary>
		private readonly List<ListViewSettingsVm> _deletedSettings = new List<ListViewSettingsVm>();
		private IEnumerable<ListViewSettings> _allSettings;

		public ListViewSettingsListFormVm(EntityType entityType, IListViewSettingsService listViewSettingsService, IUIApplicationService uiApplicationService, ILongOperationExecutor longOperationExecutor, IConfigurationService configurationService, IDalritorDependencyService dalritorDependencyService)
		{
			_entityType = entityType;
			_listViewSettingsService = listViewSettingsService;
			this._uiApplicationService = uiApplicationService;
			_longOperationExecutor = longOperationExecutor;
			_configurationService = configurationService;
			_dalritorDependencyService = dalritorDependencyService;

			AddCommand = new RelayCommand(DoAdd);
			DeleteCommand = new RelayCommand(DoDelete, CanDoDelete);
			CopyCommand = new RelayCommand(DoCopy, CanDoCopy);
			// Enabled whenever an item is selected; Delete also excludes read-only items, and Copy
			// also excludes new items.
			ShowDependencyCommand = new RelayCommand(ShowDependency, () => CurrentItem != null);

			// Runs after the commands are created because setting CurrentItem during the refresh
			// calls OnCanExecuteChanged on DeleteCommand and CopyCommand.
			Refresh();
		}

		private async void ShowDependency()
		{
			// The dependencies are shown one per line; an empty result gives the "not found"
			// message instead.
			List<string> deps = (await GetDepencies()).ToList();
			_uiApplicationService.ShowMessageDialog(deps.Any() ? string.Join(Environment.NewLine, deps) : "Зависимости не найдены", "Зависимости для списка " + CurrentItem.Caption, ButtonsType.Ok, IconType.Information);
		}

		private async System.Threading.Tasks.Task<IEnumerable<string>> GetDepencies()
		{
			return await _longOperationExecutor.ExecuteTaskAsync(state =>
			{
				// Set inside the delegate so that text produced on the thread running it uses the
				// configured UI culture.
				Thread.CurrentThread.CurrentUICulture = _configurationService.UICulture;
				state.Title = "Поиск зависимостей";
				state.Indeterminate = true;
				var listViewItemDependencyProviders = _dalritorDependencyService.GetDependencyProviders();
				// Reads CurrentItem when the delegate runs, so an item must be selected. ToArray
				// makes the providers search inside the long operation rather than lazily later.
				return listViewItemDependencyProviders.SelectMany(it => it.SearchDependencies(CurrentItem.ListViewSettings)).ToArray();
			});
		}

		public EntityType EntityType => _entityType;

		public bool ShowAll
		{
			get => _showAll;
			set
			{
				SetPropertyValue(ref _showAll, value);
				// Rebuilds ItemsSource from AllItems without reloading from the service, so
				// pending additions and deletions survive a change of the filter.
				SoftRefresh();
			}
		}

		public ListViewSettingsVm CurrentItem
		{
			get => _currentItem;
			set
			{
				// The handler moves from the old item to the new one, so only edits to the
				// selected item raise Changed.
				if (_currentItem != null)
					_currentItem.PropertyChanged -= CurrentItem_OnPropertyChanged;
				SetPropertyValue(ref _currentItem, value);
				if (_currentItem != null)
					_currentItem.PropertyChanged += CurrentItem_OnPropertyChanged;
				// Both commands depend on the selected item, so their enabled state is
				// re-evaluated on every selection change.
				DeleteCommand.OnCanExecuteChanged();
				CopyCommand.OnCanExecuteChanged();
			}
		}

		public string Title => string.Format(Resources.ListViewSettingsForType, _entityType.DisplayName);

		public event EventHandler Changed;

		#region Commands

		public RelayCommand AddCommand { get; }

		public RelayCommand DeleteCommand { get; }

		public RelayCommand CopyCommand { get; }

		public RelayCommand ShowDependencyCommand { get; }

		private void DoAdd()
		{
			var setting = _listViewSettingsService.GetNew(_entityType);

			var newCaption = setting.Caption;
			var i = 0;
			// Caption clash, for example: with "List" and "List (1)" present, i = 1 gives a taken
			// name and i = 2 gives "List (2)". Only ItemsSource is checked, not AllItems.
			while (ItemsSource.Any(item => item.Caption == newCaption))
			{
				newCaption = string.Format("{0} ({1})", setting.Caption, ++i);
			}
			if (setting.Caption != newCaption)
			{
				setting.Caption = newCaption;
			}

			// Marked new so that deleting it records no server deletion and so that Copy stays
			// disabled for it.
			ItemsSource.Add(new ListViewSettingsVm(setting, _listViewSettingsService, true, _entityType) { IsNew = true });
			// Also appended to AllItems, since SoftRefresh rebuilds ItemsSource from there; Last()
			// is the item just added.
			AllItems = AllItems.Concat(new[] { ItemsSource.Last() }).ToList();
			FireChanged();
		}

		private async void DoDelete()
		{
			if (!CanDoDelete()) return;
			var hasDependency = (await GetDepencies()).Any();
			var checkRemoveRelationsBased = false;
			// With dependencies, the confirmation also returns whether the user wants to see them
			// first; otherwise the standard removal prompt is used.
			bool confirmRemove = hasDependency
				? _uiApplicationService.ShowRemovalConfirmation(string.Format(Resources.ListViewSettingsListForm_RemoveWithDependencies, CurrentItem.Caption ?? string.Empty) , Resources.ShowDependenciesBeforeRemove, true, out checkRemoveRelationsBased)
				: _uiApplicationService.ShowRemovalConfirmation(CurrentItem.Caption, Resources.ListView, Resources.ListViews, null);
			if (confirmRemove)
			{
				// The dependencies are searched again and shown with OK/Cancel; any answer other
				// than OK aborts the deletion.
				if (hasDependency && checkRemoveRelationsBased)
				{
					IEnumerable<string> deps = await GetDepencies();
					string msgDependencies = deps.Any() ? string.Join(Environment.NewLine, deps) : "Зависимости не найдены";
					
					var res = _uiApplicationService.ShowMessageDialog(msgDependencies,
						$"Зависимости для свойства \"{CurrentItem.Caption}\"", ButtonsType.OkCancel, IconType.Question);
					if (res != DalritorDialogResult.Ok) return;
				}
				if (!CurrentItem.IsNew)
				{
					_deletedSettings.Add(CurrentItem);
				}
				// Removed from AllItems as well, so a later SoftRefresh does not bring it back.
				AllItems = AllItems.Where(it => it != CurrentItem).ToList();
				ItemsSource.Remove(CurrentItem);
				FireChanged();
			}
		}

		private bool CanDoDelete()
		{
			return CurrentItem != null && !CurrentItem.IsReadOnly;
		}

		private void DoCopy()
		{
			if (!CanDoCopy()) return;

			var original = CurrentItem.ListViewSettings;
			// The view is duplicated through the service, so the copy does not share the
			// original's view object.
			var View = _listViewSettingsService.CopyListView(original.View, original.EntityType);

			var copy = _listViewSettingsService.GetNew(_entityType);
			copy.View = View;
			// The suffixed caption then goes through the same numbering loop as in DoAdd.
			copy.Caption = original.Caption + Resources.ListViewSettings_CopySuffix;

			var newCaption = copy.Caption;
			var i = 0;
			while (ItemsSource.Any(item => item.Caption == newCaption))
			{
				newCaption = string.Format("{0} ({1})", copy.Caption, ++i);
			}
			if (copy.Caption != newCaption)
			{
				copy.Caption = newCaption;
			}

			ItemsSource.Add(new ListViewSettingsVm(copy, _listViewSettingsService, true, _entityType) { IsNew = true });
			AllItems = AllItems.Concat(new[] { ItemsSource.Last() }).ToList();
			FireChanged();
		}

		private bool CanDoCopy()
		{
			return CurrentItem != null && !CurrentItem.IsNew;
		}

		#endregion

		#region IRibbonControl

		/// <summary>
		/// Changed items are written before deletions. _deletedSettings is cleared once they are
		/// sent, so a later save does not send them again.
		/// </summary>
		public bool SaveChanges(IEnumerable<string> tags, DateTime now)
		{
			// FlushChanges runs before SaveSettings so that the stored settings object carries the
			// edits. Clearing IsNew afterwards makes a later deletion of the item record a server
			// delete.
			foreach (var cur in ItemsSource)
			{
				if (cur.IsChanged)
				{
					cur.FlushChanges();
					_listViewSettingsService.SaveSettings(cur.ListViewSettings, tags, now);
					if (cur.IsNew)
						cur.IsNew = false;
				}
			}
			foreach (var setting in _deletedSettings)
			{
				_listViewSettingsService.DeleteSetting(setting.ListViewSettings, tags, now);
			}
			_deletedSettings.Clear();
			// Always reports success.
			return true;
		}

		public void RejectChanges()
		{
			// Reloads everything from the service, which drops unsaved additions, edits and
			// pending deletions.
			Refresh();
		}

		public bool IsChanged => ItemsSource.Any(setting => setting.IsChanged) || _deletedSettings.Any();

		public bool CanSave => true;

		public string ChangebleObjectDisplayName => Title;

		#endregion

		#region Refresh

		/// <summary>
		/// Every setting loaded for the type; it is replaced by a new list on each change rather
		/// than modified in place.
		/// </summary>
		public IEnumerable<ListViewSettingsVm> AllItems { get; private set; }

		private void Refresh()
		{
			_deletedSettings.Clear();
			_allSettings = _listViewSettingsService.GetAllSettings(_entityType);
			// Only settings whose EntityType equals the edited type are created with the third
			// argument true; the rest get false.
			AllItems = _allSettings.Select(it => new ListViewSettingsVm(it, _listViewSettingsService, it.EntityType == _entityType, _entityType)).ToList();
			SoftRefresh();
		}

		private void SoftRefresh()
		{
			var currentItem = CurrentItem;
			ItemsSource.Clear();
			// With ShowAll off, items flagged IsNotCurrentEntityTypeListView are left out of
			// ItemsSource.
			foreach (var item in AllItems.Where(it => _showAll || !it.IsNotCurrentEntityTypeListView))
			{
				ItemsSource.Add(item);
			}
			// The previous selection is found again by Name; if it was filtered out, CurrentItem
			// becomes null. With no previous selection, the first item is chosen.
			CurrentItem = currentItem != null
				? ItemsSource.FirstOrDefault(it => it.Name == currentItem.Name)
				: ItemsSource.FirstOrDefault();
		}

		private void FireChanged()
		{
			Changed?.Invoke(this, EventArgs.Empty);
		}
		#endregion


		private void CurrentItem_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			FireChanged();
		}
	}
}
