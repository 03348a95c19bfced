/*
 * Edits an ordered list of property hierarchy levels for one entity type, read and written as a
 * single string through Properties and the converter. The add menu is a tree of link view models
 * built from the entity's properties; deeper levels are created only when a submenu is loaded.
 * Choosing an entry appends a new level with ascending sort, and _addedProps keeps each property
 * path in the list at most once. Delete, move up and move down act on CurrentItem and then
 * announce the Can* flags the view binds to.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Microsoft.Scripting.Utils;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor
{
    public class PropertyHierarchyEditorFormViewModel : ViewModelBase
    {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IPropertyHierarchyConverter _propertyHierarchyConverter;

        private readonly IEntityIconTable _entityIconTable;
        private readonly EntityType _entityType;
        private PropertyHierarchyDataViewModel _currentItem;
        private readonly IExpressionConverter _expresionConverter;

        public ObservableCollection<PropertyHierarchyDataViewModel> ItemsSource { get; } = new ObservableCollection<PropertyHierarchyDataViewModel>();

        public ObservableCollection<BarItemLinkViewModel> AddButtonsSource { get; } = new ObservableCollection<BarItemLinkViewModel>();

        /// <summary>
        /// Property paths currently in ItemsSource. DoAdd uses it to reject duplicates, and the
        /// Properties setter and DoDelete keep it in step with the list.
        /// </summary>
        private readonly HashSet<String> _addedProps = new HashSet<string>();

        public PropertyHierarchyEditorFormViewModel(EntityType entityType, IUIApplicationService uiApplicationService, IPropertyHierarchyConverter propertyHierarchyConverter, IEntityIconTable entityIconTable, IExpressionConverter expresionConverter)
        {
            _uiApplicationService = uiApplicationService;
            _propertyHierarchyConverter = propertyHierarchyConverter;
            _entityIconTable = entityIconTable;
            _expresionConverter = expresionConverter;
            DeleteCommand = new ActionCommand(DoDelete);
            MoveUpCommand = new ActionCommand(DoMoveUp);
            MoveDownCommand = new ActionCommand(DoMoveDown);
            SortTypeList = EnumHelper.GetAllValuesAndDescriptions<PropertyHierarchyData.SortType>(true);

            _entityType = entityType;

            // The top menu level is built here, while _addedProps is still empty, so all of its
            // entries start enabled. Deeper levels are built later, when SubItemsGetter is first
            // called.
            AddButtonsSource.AddRange(BuildMenuLevel(_entityType, string.Empty));
        }

        public PropertyHierarchyDataViewModel CurrentItem
        {
            get => _currentItem;
            // Changing the selection also announces CanDelete, CanMoveDown and CanMoveUp, because
            // each of them depends on it.
            set => this.SetPropertyValue(ref _currentItem, value, nameof(CurrentItem), nameof(CanDelete), nameof(CanMoveDown), nameof(CanMoveUp));
        }

        public string Properties
        {
            // Serializes the Data of each item in the current list order, so moving items changes
            // the resulting string.
            get => _propertyHierarchyConverter.ToString(ItemsSource.Select(item => item.Data).ToList());

            set
            {
                // Deserialize and add to collection.
                var tmpList = new List<PropertyHierarchyData>(_propertyHierarchyConverter.FromString(this._entityType, value));
                // Setting this property replaces the whole list rather than merging into it.
                ItemsSource.Clear();
                this.ItemsSource.AddRange(tmpList.Select(pd => new PropertyHierarchyDataViewModel(pd, _uiApplicationService, _entityIconTable)));

                // If the input yields no levels, CurrentItem becomes null.
                CurrentItem = ItemsSource.FirstOrDefault();

                // Rebuilt from the parsed paths so that duplicate checks match the new list.
                _addedProps.Clear();
                foreach (var item in tmpList.Select(it => it.PropertyName))
                {
                    _addedProps.Add(item);
                }
            }
        }

        public IEnumerable<ValueDescription<PropertyHierarchyData.SortType>> SortTypeList { get; }

        public ICommand DeleteCommand { get; }

        public ICommand MoveUpCommand { get; }

        public ICommand MoveDownCommand { get; }

        public bool CanDelete => CurrentItem != null;

        /// <summary>
        /// Compares references against the first item, so with a single item both CanMoveUp and
        /// CanMoveDown are false.
        /// </summary>
        public bool CanMoveUp => CurrentItem != null && (ItemsSource.FirstOrDefault() != CurrentItem);

        public bool CanMoveDown => CurrentItem != null && (ItemsSource.LastOrDefault() != CurrentItem);

        private void DoAdd(object parameter)
        {
            BarItemLinkViewModel menuItem = parameter as BarItemLinkViewModel;
            // The clicked menu item is its own CommandParameter (set in BuildMenuLevel), and its
            // Tag carries the dotted property path.
            var propertyPath = menuItem?.Tag as String;
            if (String.IsNullOrEmpty(propertyPath)) return;
            // A path that is already in the list is silently ignored.
            if (_addedProps.Contains(propertyPath)) return;

            // A new level starts with ascending sort; the remaining arguments are empty strings
            // and a null.
            PropertyHierarchyDataViewModel pdvm = new PropertyHierarchyDataViewModel(
                new PropertyHierarchyData(_entityType, propertyPath, PropertyHierarchyData.SortType.Ascending, "", string.Empty, null, _expresionConverter),
                _uiApplicationService,  _entityIconTable);

            ItemsSource.Add(pdvm);
            CurrentItem = ItemsSource.LastOrDefault();

            _addedProps.Add(propertyPath);
            // Disables the menu entry so it cannot be chosen again from the menu.
            menuItem.IsEnabled = false;
        }

        private void DoDelete()
        {
            if (CurrentItem == null) return;

            var selectedItem = CurrentItem;
            ItemsSource.Remove(selectedItem);
            // Frees the path so that DoAdd accepts it again.
            _addedProps.Remove(selectedItem.Data.PropertyName);

            // This call is needed because CurrentItem does not change here, so its setter raises
            // nothing.
            RefreshCommandsStatus();
        }

        private void DoMoveUp()
        {
            if (CanMoveUp == false) return;

            var selectedItem = CurrentItem;
            // Example: with [A, B, C] and B selected, index 1 becomes 0 and the list becomes [B,
            // A, C].
            int index = ItemsSource.IndexOf(selectedItem);
            ItemsSource.RemoveAt(index);
            index--;

            ItemsSource.Insert(index, selectedItem);
            CurrentItem = selectedItem;

            // The selected item stays the same while its position changes, so the flags are
            // announced explicitly.
            RefreshCommandsStatus();
        }

        private void DoMoveDown()
        {
            if (CanMoveDown == false) return;
            var selectedItem = CurrentItem;
            int index = ItemsSource.IndexOf(selectedItem);
            ItemsSource.RemoveAt(index);
            // Example: with [A, B, C] and B selected, removing B leaves [A, C], and inserting at
            // index 2 gives [A, C, B].
            index++;
            ItemsSource.Insert(index, selectedItem);
            CurrentItem = selectedItem;

            RefreshCommandsStatus();
        }

        /// <summary>
        /// Builds one menu level from the sorted properties of entityType, skipping array and file
        /// properties. Paths are dotted, so a property X under the path P becomes P.X.
        /// </summary>
        private IEnumerable<BarItemLinkViewModel> BuildMenuLevel(EntityType entityType, string path)
        {
            var linkButtons = new List<BarItemLinkViewModel>();
            foreach (var property in entityType.GetSortedProperties(false))
            {
                if (!property.IsArrayTypeProperty() && !property.IsFileProperty())
                {
                    var propertyName = string.IsNullOrEmpty(path) ? property.Name : $"{path}.{property.Name}";
                    // An entry opens a submenu only if its type is a reference type with at least
                    // one property.
                    var hasSubItems = property.PropertyType.IsReferenceType && property.PropertyType.GetProperties(true, null).Any();
                    // The getter captures property and propertyName, so each nested level is built
                    // only when LoadSubItems first calls it, one level at a time.
                    var menuItem = new BarItemLinkViewModel()
                    {
                        Command = new RelayCommand(DoAdd),
                        Tag = propertyName,
                        Content = PropertyUIHelper.GetCaption(property),
                        IsEnabled = !_addedProps.Contains(propertyName),
                        HasSubItems = hasSubItems,
                        SubItemsGetter = () => hasSubItems
                            ? new ObservableCollection<BarItemLinkViewModel>(BuildMenuLevel(property.GetPropertyType(), propertyName))
                            : new ObservableCollection<BarItemLinkViewModel>()
                    };
                    // Assigned after construction because an object initializer cannot refer to
                    // the object being created.
                    menuItem.CommandParameter = menuItem;
                    linkButtons.Add(menuItem);
                }
            }

            return linkButtons;
        }

        private void RefreshCommandsStatus()
        {
            OnPropertyChanged(nameof(CanDelete));
            OnPropertyChanged(nameof(CanMoveDown));
            OnPropertyChanged(nameof(CanMoveUp));
        }
    }
}
