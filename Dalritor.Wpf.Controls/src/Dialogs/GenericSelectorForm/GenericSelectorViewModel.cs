/*
 * Backs a generic selection dialog over a snapshot of items. Each item is wrapped in an
 * ItemViewModel and shown in a grid whose default column binds to the wrapper's Name. Selection
 * works either singly, through SelectedItemViewModel and Result, or as a list, through
 * SelectedItemsViewModels and Results. Refresh rebuilds the wrappers from GetRefreshedItems, which
 * starts out returning the constructor's snapshot. Changes to the selection list arrive through a
 * weak CollectionChanged subscription and re-raise the dependent properties, so HasResult and the
 * ribbon flags follow both selection paths.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Collections;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Data;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm
{
    public class GenericSelectorViewModel<T> : ViewModelBase, IRefreshableControl, IWeakEventListener
    {
        public GenericSelectorViewModel(IEnumerable<T> items, Func<T, string> nameSelector = null, bool showRefreshCommand = false)
        {
            _nameSelector = nameSelector;
            // Materialised once, so the source sequence is read a single time and the same array
            // feeds both the initial list and later refreshes.
            var itemsArray = items.ToArray();
			//передаем данные через замыкание
            GetRefreshedItems = () => itemsArray;
            SelectedItemsViewModels = new ObservableList<ItemViewModel<T>>();
            ItemViewModels =
                new ObservableList<ItemViewModel<T>>(
                    itemsArray.Select(i => new ItemViewModel<T>(i, _nameSelector)));

            ColumnViewModels = new ObservableList<ColumnViewModel>
            {
                new ColumnViewModel(nameof(ItemViewModel<T>.Name))
                {
                    // Empty prefix because Name is on the ItemViewModel itself, not on its Item,
                    // so the path is just "Name".
                    PropertyPathPrefix = string.Empty,
                    Header = "Наименование"
                }
            };

            Icon = ImageResourceHelper.GetImage("Image/new_dalritor/Open_File_16.png", "Dalritor.Common.Resource");
            // CanExecute is fixed at construction by showRefreshCommand. Executing calls Refresh
            // with refreshParent false.
            RefreshCommand = new RelayCommand(() => Refresh(false, RefreshFormDb.Yes), () => showRefreshCommand);
			
            // Weak subscription: the selection list keeps no strong reference to this view model,
            // and its events are delivered to ReceiveWeakEvent.
            CollectionChangedEventManager.AddListener(SelectedItemsViewModels, this);
        }

        public ObservableList<ItemViewModel<T>> ItemViewModels { get; }
        public ObservableList<ColumnViewModel> ColumnViewModels { get; }

        public string Title
        {
            get => _title;
            set => SetPropertyValue(ref _title, value, nameof(Title));
        }

        public System.Windows.Media.ImageSource Icon
        {
            get => _icon;
            set => SetPropertyValue(ref _icon, value, nameof(Icon));
        }

        public ItemViewModel<T> SelectedItemViewModel
        {
            get => _selectedItemViewModel;
            set
            {
                 // Raises the derived properties together with the selection so bindings re-read
                 // Result, HasResult and the visibility flags.
                 SetPropertyValue(ref _selectedItemViewModel, value, nameof(SelectedItemViewModel), nameof(HasResult), nameof(Result), nameof(AddCommandIsVisible), nameof(EditCommandIsVisible), nameof(DeleteCommandIsVisible), nameof(RefreshCommandIsVisible), nameof(ShowRibbon));
            }
        }

        public ObservableList<ItemViewModel<T>> SelectedItemsViewModels { get; }

        /// <summary>
        /// True when a single item is selected or the multi-selection list has at least one entry.
        /// </summary>
        public bool HasResult =>
            _selectedItemViewModel != null || SelectedItemsViewModels.Any();

        public bool AllowMultipleSelect
        {
            get => _allowMultipleSelect;
            set => SetPropertyValue(ref _allowMultipleSelect, value, nameof(AllowMultipleSelect));
        }

        public T Result
        {
            get => _selectedItemViewModel == null ? default(T) : _selectedItemViewModel.Item;
            // Finds the wrapper whose Item equals value by object.Equals. A value matching no item
            // sets the selection to null.
            set => SelectedItemViewModel = ItemViewModels.FirstOrDefault(vm => Equals(vm.Item, value));
        }

        public IEnumerable<T> Results
        {
            get => SelectedItemsViewModels?.Select(vm => vm.Item) ?? new List<T>();
            set
            {
                // Clearing first replaces the old selection. Entities not found among
                // ItemViewModels are skipped. For example, passing {a, x} where only a is listed
                // selects just a's wrapper, and it also becomes SelectedItemViewModel.
                SelectedItemsViewModels.Clear();

                foreach (var entity in value)
                {
                    var itemViewModel = ItemViewModels.FirstOrDefault(vm => Equals(vm.Item, entity));
                    if (itemViewModel != null)
                        SelectedItemsViewModels.Add(itemViewModel);
                }

                // The first match becomes the single selection, or null when nothing matched.
                SelectedItemViewModel = SelectedItemsViewModels.FirstOrDefault();
            }
        }

        public object SelectionContext { get; set; }

        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            // Both selections are cleared before the list is rebuilt, so neither keeps a wrapper
            // that has left ItemViewModels.
            if (GetRefreshedItems != null)
            {
                SelectedItemViewModel = null;
                SelectedItemsViewModels.Clear();
                ItemViewModels.Clear();
                // New wrappers are created on each refresh, so wrapper references held from before
                // no longer refer to listed items.
                ItemViewModels.AddRange(GetRefreshedItems().Select(i => new ItemViewModel<T>(i, _nameSelector)));
            }
        }

        public IEnumerable<Dalritor.Core.DataStruct.IEntity> GetRefreshableEntities() =>
            new Dalritor.Core.DataStruct.IEntity[0];

        /// <summary>
        /// Public field. Assigning it changes what Refresh reloads, and setting it to null makes
        /// Refresh do nothing.
        /// </summary>
        public Func<IEnumerable<T>> GetRefreshedItems;

        public RelayCommand RefreshCommand { get; }

        public Action<bool, RefreshFormDb> GetRefreshAction()
            => (refreshParent, refreshFromDb) => Refresh(refreshParent, refreshFromDb);

        public RelayCommand AddCommand { get; set; }
        public RelayCommand EditCommand { get; set; }
        public RelayCommand DeleteCommand { get; set; }

        /// <summary>
        /// Each flag follows CanExecute with a null parameter. An unset command counts as hidden.
        /// </summary>
        public bool AddCommandIsVisible => AddCommand?.CanExecute(null) == true;
        public bool EditCommandIsVisible => EditCommand?.CanExecute(null) == true;
        public bool DeleteCommandIsVisible => DeleteCommand?.CanExecute(null) == true;
        public bool RefreshCommandIsVisible => RefreshCommand?.CanExecute(null) == true;

        public bool ShowRibbon => AddCommandIsVisible || EditCommandIsVisible || DeleteCommandIsVisible || RefreshCommandIsVisible;

        /// <summary>
        /// Only CollectionChangedEventManager events are handled. Returning false for any other
        /// manager reports the event as not handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(CollectionChangedEventManager))
            {
                SelectedItemsViewModelsOnCollectionChanged(sender, (NotifyCollectionChangedEventArgs) e);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Each change to the selection list can alter HasResult and Results, so all dependent
        /// properties are raised each time.
        /// </summary>
        private void SelectedItemsViewModelsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(HasResult));
            OnPropertyChanged(nameof(Results));
            OnPropertyChanged(nameof(AddCommandIsVisible));
            OnPropertyChanged(nameof(EditCommandIsVisible));
            OnPropertyChanged(nameof(DeleteCommandIsVisible));
            OnPropertyChanged(nameof(RefreshCommandIsVisible));
            OnPropertyChanged(nameof(ShowRibbon));
        }

	    private readonly Func<T, string> _nameSelector;
        private string _title;
        private bool _allowMultipleSelect;
        private ItemViewModel<T> _selectedItemViewModel;
        private System.Windows.Media.ImageSource _icon;
    }
}
