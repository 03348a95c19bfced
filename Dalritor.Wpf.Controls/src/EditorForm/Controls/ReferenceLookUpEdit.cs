/*
 * Extends a lookup editor so that it picks an entity reference from a popup grid whose rows come
 * from an editor view model's grid view model, and adds optional Select, Add, Refresh and
 * Edit/View buttons. The four Show* dependency properties each add or remove one named entry in
 * Buttons when their value changes, and OnInitialized binds them by path to the data context. The
 * popup grid is set up lazily on the first PopupOpened event, which reloads data when needed and
 * copies EditValue into the grid selection. PopupClosed copies the grid selection back into
 * EditValue. ItemsSourceFixed wraps a list so that each change to it runs between BeginDataUpdate
 * and EndDataUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Grid;
using Image = System.Windows.Controls.Image;
using GlyphKind = DevExpress.Xpf.Editors.GlyphKind;
using Stretch = System.Windows.Media.Stretch;

namespace Dalritor.Wpf.Controls.EditorForm.Controls
{
    /// <summary>
    /// Most behaviour depends on EditorViewModel and EntitiesRepository being assigned from outside
    /// before initialization and before the first popup; with EditorViewModel null, the handlers
    /// return early and no bindings are made.
    /// </summary>
    public class ReferenceLookUpEdit : LookUpEdit
    {
        /// <summary>
        /// Becomes true on the first popup that finds a DalritorWpfGrid, after the one-time grid
        /// setup (data context, selection mode, view and columns) has run. Later popups only sync
        /// the selection.
        /// </summary>
        bool _isGridCreated;

        #region Dependency Props

        /// <summary>
        /// The four Show* properties default to false, so a callback runs only on a real change:
        /// false to true adds the button once and true to false removes it by name. Repeated true
        /// values cannot add duplicates.
        /// </summary>
        public static readonly DependencyProperty ShowEditProperty =
            DependencyProperty.Register("ShowEdit", typeof(bool), typeof(ReferenceLookUpEdit), new PropertyMetadata(ShowEditChanged));

        public static readonly DependencyProperty ShowRefreshProperty =
            DependencyProperty.Register("ShowRefresh", typeof(bool), typeof(ReferenceLookUpEdit), new PropertyMetadata(ShowRefreshChanged));

        public static readonly DependencyProperty ShowAddProperty =
            DependencyProperty.Register("ShowAdd", typeof(bool), typeof(ReferenceLookUpEdit), new PropertyMetadata(ShowAddChanged));

        public static readonly DependencyProperty ShowSelectFromWindowProperty =
            DependencyProperty.Register("ShowSelectFromWindow", typeof(bool), typeof(ReferenceLookUpEdit),
                new PropertyMetadata(ShowSelectFromWindowChanged));

        /// <summary>
        /// Whatever is assigned here is wrapped before it becomes ItemsSource. See
        /// ItemsSourceFixedChanged for which values survive.
        /// </summary>
        public object ItemsSourceFixed
        {
            get { return GetValue(ItemsSourceFixedProperty); }
            set { SetValue(ItemsSourceFixedProperty, value); }
        }
        public static readonly DependencyProperty ItemsSourceFixedProperty =
            DependencyProperty.Register(nameof(ItemsSourceFixed), typeof(object), typeof(ReferenceLookUpEdit),
                new PropertyMetadata(ItemsSourceFixedChanged));

        /// <summary>
        /// Обработчик измения свойства ShowSelectFromWindow
        /// </summary>
        private static void ShowSelectFromWindowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ReferenceLookUpEdit)?.SetShowSelectFromWindowButtons((bool) e.NewValue);
        }

        /// <summary>
        /// Сделать видимый и доступные кнопки выбрать
        /// </summary>
        void SetShowSelectFromWindowButtons(bool value)
        {
            // The Select button goes to index 0 and replaces the default dropdown button. Turning
            // it off restores that button.
            if (value)
            {
                ShowEditorButtons = true;
                var button = new ButtonInfo
                {
                    ToolTip = "Выбрать",
                    DataContext = EditorViewModel,
                    Name = "Select",
                    GlyphKind = GlyphKind.Next,
                    Command = EditorViewModel?.SelectCommand,
                };
                AllowDefaultButton = false;
                button.SetBinding(IsEnabledProperty, "ParentViewModel.IsEnabled");
                button.CommandParameter = this;
                // Any button inserted later at index 0 pushes Select to the right, so the final
                // order depends on which Show* property became true first.
                Buttons.Insert(0, button);
            }
            else
            {
                // Buttons are found again by the Name given when they were created, so the names
                // "Select", "Add", "Refresh" and "EditValue" must stay in step between the add and
                // remove branches.
                var button = Buttons.FirstOrDefault(b => b.Name == "Select");
                if (button != null)
                {
                    Buttons.Remove(button);
                }

                AllowDefaultButton = true;
            }
        }

        /// <summary>
        /// Обработчик измения свойства ShowAdd
        /// </summary>
        private static void ShowAddChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ReferenceLookUpEdit)?.SetShowAddButtons((bool)e.NewValue);
        }

        /// <summary>
        /// Сделать видимый и доступные кнопки добавить
        /// </summary>
        void SetShowAddButtons(bool value)
        {
            if (value)
            {
                ShowEditorButtons = true;
                var button = new ButtonInfo
                {
                    ToolTip = "Добавить",
                    DataContext = EditorViewModel,
                    Name = "Add",
                    GlyphKind = GlyphKind.Add,
                    IsLeft = true,
                    Command = EditorViewModel?.AddCommand,
                };
                button.SetBinding(IsEnabledProperty, "ParentViewModel.IsEnabled");
                button.SetBinding(ButtonInfo.CommandParameterProperty, "Value");
                button.CommandParameter = this;
                var editButton = Buttons.FirstOrDefault(b => b.Name == "EditValue");
                // The Add button is placed just before the EditValue button if it exists,
                // otherwise at the front. For example, Buttons [EditValue, Refresh] becomes [Add,
                // EditValue, Refresh].
                Buttons.Insert(editButton != null ? Buttons.IndexOf(editButton) : 0, button);
                
            }
            else
            {
                var button = Buttons.FirstOrDefault(b => b.Name == "Add");
                if (button != null)
                {
                    Buttons.Remove(button);
                }
            }
        }

        /// <summary>
        /// Обработчик измения свойства ShowRefresh
        /// </summary>
        private static void ShowRefreshChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ReferenceLookUpEdit)?.SetShowRefreshButtons((bool)e.NewValue);
        }

        /// <summary>
        /// Сделать видимый и доступные кнопки обновить
        /// </summary>
        void SetShowRefreshButtons(bool value)
        {
            if (value)
            {
                ShowEditorButtons = true;
                ButtonInfo info = new ButtonInfo
                {
                    ToolTip = "Обновить",
                    DataContext = EditorViewModel,
                    Name = "Refresh",
                    GlyphKind = GlyphKind.Refresh,
                    IsLeft = true,
                    Command = EditorViewModel?.RefreshCommand,
                    CommandParameter = this,
                };
                // Refresh is appended rather than inserted. If ShowEdit, ShowRefresh, ShowAdd and
                // ShowSelectFromWindow become true in the order they are bound in OnInitialized,
                // the final order is [Select, Add, EditValue, Refresh].
                Buttons.Add(info);
                
            }
            else
            {
                var button = Buttons.FirstOrDefault(b => b.Name == "Refresh");
                if (button != null)
                {
                    Buttons.Remove(button);
                }
            }
        }

        /// <summary>
        /// Обработчик измения свойства ShowEdit
        /// </summary>
        private static void ShowEditChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ReferenceLookUpEdit)?.SetShowEditButtons((bool)e.NewValue);
        }

        /// <summary>
        /// Сделать видимый и доступные кнопки редактировать или просмотреть
        /// </summary>
        void SetShowEditButtons(bool value)
        {
            if (value)
            {
                ShowEditorButtons = true;
                // The mode is read once, when the button is created. With no EditorViewModel it
                // falls back to edit mode, and a later change of the parent's view-only flag does
                // not rebuild the glyph, image or tooltip.
                var entityOnlyView = EditorViewModel?.ParentViewModel.IsEntityOpenedOnlyForView ?? false;
                var button = new ButtonInfo
                {
                    ToolTip = $"{(entityOnlyView ? "Просмотреть" : "Редактировать")} выбранное значение",
                    DataContext = EditorViewModel,
                    Name = "EditValue",
                    GlyphKind = entityOnlyView ? GlyphKind.View :  GlyphKind.Edit,
                    IsLeft = true,
                    Command = EditorViewModel?.EditOrViewCommand,
                    Content = entityOnlyView ? new Image
                    {
                        Source = ImageResourceHelper.GetImage("Image/new_dalritor/GlyphKind_View_16.png", "Dalritor.Common.Resource"),
                        Stretch = Stretch.Uniform,
                        Width = 12,
                        Height = 12,
                        Margin = new Thickness(2, 0, 2, 0)
                    } : null,
                };

                // Unlike the other buttons, this one is enabled by ValueNotNull rather than
                // ParentViewModel.IsEnabled, so it can be used to view a value even when editing
                // is off. The command receives the bound Value.
                button.SetBinding(IsEnabledProperty, "ValueNotNull");
                button.SetBinding(ButtonInfo.CommandParameterProperty, "Value");
                Buttons.Insert(0, button);
            }
            else
            {
                var button = Buttons.FirstOrDefault(b => b.Name == "EditValue");
                if (button != null)
                {
                    Buttons.Remove(button);
                }
            }
        }

        #endregion

        public ReferenceLookUpEdit()
        {
            // Columns are never generated from the item type. They come from the list view
            // settings or the Image and Name columns built in Editor_PopupOpened.
            AutoPopulateColumns = false;
            FindMode = FindMode.Always;
            DisplayMember = "Name";
            // With an empty ValueMember, the selected item object is the edit value. That is why
            // PopupClosed assigns SelectedItem or SelectedItems directly to EditValue.
            ValueMember = "";
            IncrementalFiltering = false;
            // Clearing the text sets the edit value to null rather than leaving the old entity
            // selected.
            AssignNullValueOnClearingEditText = true;
            KeyUp += ReferenceLookUpEdit_KeyUp;
            PopupOpened += Editor_PopupOpened;
            PopupClosed += ReferenceLookUpEdit_PopupClosed;
            // The popup content is a DalritorWpfGrid with the part name the lookup expects, so
            // GetGridControl can find it.
            var template = new ControlTemplate
            {
                VisualTree = new FrameworkElementFactory(typeof(DalritorWpfGrid))
            };
            // The lookup finds its popup grid by this part name. Editor_PopupOpened relies on
            // GetGridControl returning a DalritorWpfGrid and does nothing otherwise.
            template.VisualTree.SetValue(NameProperty, "PART_GridControl");
            template.VisualTree.SetValue(DalritorWpfGrid.AllowServerSortingProperty, true);
            PopupContentTemplate = template;
        }

        void ReferenceLookUpEdit_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // With no view model there is no grid to reload, so key presses are ignored.
            if (EditorViewModel == null)
            {
                return;
            }

            // Reload when the grid is lazily loaded (LoadImmediately false), has not loaded yet
            // and the editor is writable, or when the filter last applied differs from the
            // repository's current filter. The filter check ignores IsReadOnly. Filters are
            // compared by their ToString text, so a filter that prints as "A" followed by one that
            // prints as "B" triggers Load.
            if ((!IsReadOnly && (!EditorViewModel.LoadImmediately && !EditorViewModel.GridViewModel.Loaded)) ||
                (EditorViewModel.GridViewModel.LastFilterApplied != null &&
                 EditorViewModel.GridViewModel.EntityRepository?.Settings.Filter != null &&
                 EditorViewModel.GridViewModel.LastFilterApplied.ToString() !=
                 EditorViewModel.GridViewModel.EntityRepository.Settings.Filter.ToString()))
            {
                EditorViewModel.GridViewModel.Load();
            }
        }

        protected override void OnInitialized(EventArgs e)
        {
            if (EditorViewModel == null)
            {
                base.OnInitialized(e);
                return;
            }

            // These paths resolve against the DataContext, not against EditorViewModel directly.
            // Each Show* binding fires its change callback as soon as it yields true.
            SetBinding(AllowDefaultButtonProperty, "ParentViewModel.IsEnabled");
            SetBinding(IsEnabledProperty, "IsEnabled");
            SetBinding(ShowEditProperty, "ShowEdit");
            SetBinding(ShowRefreshProperty, "ShowRefresh");
            SetBinding(ShowAddProperty, "ShowAdd");
            SetBinding(ShowSelectFromWindowProperty, "ShowInWindow");
            // With ShowClear, the null-value button is shown inside the popup and clearing yields
            // null.
            if (EditorViewModel.ShowClear)
            {
                ShowEditorButtons = true;
                NullValueButtonPlacement = EditorPlacement.Popup;
                NullValue = null;
            }
            // With SearchEnabled, the text becomes editable, a find button appears in the popup
            // and the popup no longer opens on typing. Editor_PopupOpened later turns on the
            // grid's search and filter panels for the same flag.
            if (EditorViewModel.SearchEnabled)
            {
                ShowEditorButtons = true;
                FindButtonPlacement = EditorPlacement.Popup;
                StyleSettings = new SearchLookUpEditStyleSettings
                {
                    IsTextEditable = true
                };
                ImmediatePopup = false;
            }
            // The base call comes after the style settings, so base initialization already sees
            // the search style.
            base.OnInitialized(e);
        }


        void ReferenceLookUpEdit_PopupClosed(object sender, ClosePopupEventArgs e)
        {
            // Only a normal close commits the grid selection. Any other close mode leaves
            // EditValue as it was.
            if (e.CloseMode == PopupCloseMode.Normal)
            {
                // In token (multi-select) style, the value is the grid's SelectedItems list. The
                // binding source is pushed explicitly so the bound property receives the list.
                if (StyleSettings is TokenLookUpEditStyleSettings)
                {
                    var token = GetGridControl().SelectedItems;
                    EditValue = token;
                    (sender as FrameworkElement)?.GetBindingExpression(EditValueProperty)?.UpdateSource();
                }
                else
                {
                    // In single-select style the selected row object becomes the value. A close
                    // with no row selected therefore sets EditValue to whatever SelectedItem
                    // returns for an empty selection.
                    EditValue = GetGridControl().SelectedItem;
                }
            }
        }
      

        /// <summary>
        /// Supplies the list view settings for the popup grid when the editor does not show only
        /// the display property.
        /// </summary>
        public IEntitiesRepository<IEntity> EntitiesRepository { get; set; }
        public BaseEntitiesEditorViewModel EditorViewModel { get; set; }

        void Editor_PopupOpened(object sender, RoutedEventArgs routedEventArgs)
        {
            // The pattern match both checks and casts the popup grid, so every later step can use
            // grid without a null check.
            if (EditorViewModel == null || !(GetGridControl() is DalritorWpfGrid grid))
            {
                return;
            }

            // The data context and the loading-panel binding are set only once. IsLoading on the
            // grid view model drives the grid's loading panel.
            if (!_isGridCreated)
            {
                grid.DataContext = EditorViewModel.GridViewModel;
                grid.SetBinding(DataControlBase.ShowLoadingPanelProperty, "IsLoading");
            }

            // Because && binds tighter than ||, this reads: (lazily loaded and not loaded yet) or
            // (the applied filter text differs from the current filter text).
            if (!EditorViewModel.LoadImmediately && !EditorViewModel.GridViewModel.Loaded ||
                (EditorViewModel.GridViewModel.LastFilterApplied != null &&
                 EditorViewModel.GridViewModel.EntityRepository.Settings.Filter != null &&
                 EditorViewModel.GridViewModel.LastFilterApplied.ToString() !=
                 EditorViewModel.GridViewModel.EntityRepository.Settings.Filter.ToString()))
            {
                // Load may replace the items and so change EditValue. The value from before the
                // reload is saved and put back, keeping the user's selection. The != test compares
                // references.
                var value = EditValue;
                EditorViewModel.GridViewModel.Load();
                if (EditValue != value)
                {
                    EditValue = value;
                }
            }

            // On every popup after the first, only the selection is refreshed from EditValue and
            // setup is skipped.
            if (_isGridCreated)
            {
                var value = EditValue;
                if (StyleSettings is TokenLookUpEditStyleSettings)
                {
                    // A token value is used directly when it is already an IList. Otherwise it is
                    // treated as a sequence of EntityViewModel and copied to a list, and a null
                    // value gives a null selection.
                    if (value is IList list)
                    {
                        grid.SelectedItems = list;
                    }
                    else
                    {
                        grid.SelectedItems = ((IEnumerable<EntityViewModel>)value)?.ToList();
                    }
                }
                else
                {
                    grid.SelectedItem = value;
                }

                return;
            }

            // Set before the setup below, so later popups take the sync-only branch above.
            _isGridCreated = true;

            // Token style gets checkbox multi-selection, which matches the list that PopupClosed
            // writes back. Every other style gets single-row selection.
            if (StyleSettings is TokenLookUpEditStyleSettings)
            {
                grid.SelectionMode = DevExpress.Xpf.Grid.MultiSelectMode.CheckBoxRow;
            }
            else
            {
                grid.SelectionMode = DevExpress.Xpf.Grid.MultiSelectMode.Row;
            }

            grid.EntityType = EditorViewModel.GridViewModel.EntityType;
            // In full mode the grid uses the repository's configured list view and shows the
            // current value selected. The cast to IList in checkbox mode expects EditValue to
            // already be a list or null.
            if (!EditorViewModel.ShowOnlyDisplayProperty)
            {
                grid.CurrentListView = EntitiesRepository.ListViewFormSettingsProvider.ListViewSettings.View;
                if (grid.SelectionMode == DevExpress.Xpf.Grid.MultiSelectMode.Row)
                {
                    grid.SelectedItem = EditValue;
                }
                else if (grid.SelectionMode == DevExpress.Xpf.Grid.MultiSelectMode.CheckBoxRow)
                {
                    grid.SelectedItems = (IList) EditValue;
                }
            }
            else
            {
                // In display-only mode, an entity with a parent property is shown as an expanded
                // tree, linking each row's ParentUid to another row's Uid.
                if (EditorViewModel.ParentProperty != null)
                {
                    grid.View = new TreeListView
                    {
                        ParentFieldName = "ParentUid",
                        KeyFieldName = nameof(EntityViewModel.Uid),
                        AllowEditing = false,
                        AllowBestFit = true,
                        AutoWidth = true,
                        AutoExpandAllNodes = true,
                    };
                }

                // A TreeListView is not a TableView, so this only stretches columns when the grid
                // kept a table view.
                if (grid.View is TableView viewTable)
                {
                    viewTable.AutoWidth = true;
                }

                // Whatever columns existed are replaced by exactly two: a fixed 20-pixel image
                // column with no header, and a Name column captioned with the display property's
                // caption.
                grid.Columns.Clear();

                grid.Columns.Add(new GridColumn
                {
                    Name = "Image",
                    FieldName = "Image",
                    Header = "",
                    FixedWidth = true,
                    Width = 20,
                    EditSettings = new ImageEditSettings
                    {
                        Stretch = Stretch.None,
                    },
                });
                grid.Columns.Add(new GridColumn
                {
                    Name = "Name",
                    FieldName = "Name",
                    Header = EditorViewModel.DisplayProperty.Caption
                });
            }
            // Search panels are set up only once, on the first popup, and only when searching is
            // enabled. They match the find button added in OnInitialized.
            if (!EditorViewModel.SearchEnabled)
            {
                return;
            }

            grid.View.ShowFilterPanelMode = ShowFilterPanelMode.ShowAlways;
            grid.View.ShowSearchPanelFindButton = true;
            grid.View.SearchPanelFindMode = FindMode.Always;
            grid.View.ShowSearchPanelMode = ShowSearchPanelMode.Always;
        }


        /// <summary>
        /// The direct cast assumes the property is only registered on this class.
        /// </summary>
        private static void ItemsSourceFixedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var lookUp = (ReferenceLookUpEdit) d;
            // Only values that implement both IList<EntityViewModel> and IList are wrapped.
            // Anything else, including null or a plain IEnumerable, results in a null ItemsSource,
            // so the lookup shows no items.
            var itemsSource = FixedItemsSource<EntityViewModel>.FromObject(e.NewValue);
            if (itemsSource != null)
            {
                // Each change raised by the wrapped collection is bracketed by BeginDataUpdate and
                // EndDataUpdate on the lookup, so the editor handles a change as one data update.
                itemsSource.OnBeforeCollectionChanged = () => lookUp.BeginDataUpdate();
                itemsSource.OnAfterCollectionChanged = () => lookUp.EndDataUpdate();
            }
            lookUp.ItemsSource = itemsSource;
        }

        // Обёртка над источником данных: изменения коллекции
        // выполняются между BeginDataUpdate и EndDataUpdate.
        class FixedItemsSource<T> : INotifyPropertyChanged, INotifyCollectionChanged, IList<T>, IList
        {
            /// <summary>
            /// Both fields refer to the same object seen through the generic and the non-generic
            /// interface. Each member below delegates to whichever matches its own interface.
            /// </summary>
            readonly IList<T> _genericList;
            readonly IList _list;

            /// <summary>
            /// Requiring both interfaces guarantees that both casts in the constructor succeed.
            /// </summary>
            public static FixedItemsSource<T> FromObject(object obj)
            {
                if (obj is IList<T> && obj is IList)
                    return new FixedItemsSource<T>(obj);

                return null;
            }

            /// <summary>
            /// The wrapper subscribes to the inner collection's change events and forwards them
            /// with the inner collection as sender, not the wrapper.
            /// </summary>
            private FixedItemsSource(object itemsSource)
            {
                if (itemsSource is INotifyPropertyChanged notifyPropertyChanged)
                {
                    notifyPropertyChanged.PropertyChanged += InvokePropertyChanged;
                }

                if (itemsSource is INotifyCollectionChanged notifyCollectionChanged)
                {
                    notifyCollectionChanged.CollectionChanged += InvokeCollectionChanged;
                }

                _genericList = (IList<T>)itemsSource;
                _list = (IList)itemsSource;
            }

            public event PropertyChangedEventHandler PropertyChanged;
            void InvokePropertyChanged(object sender, PropertyChangedEventArgs args)
            {
                PropertyChanged?.Invoke(sender, args);
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged;
            /// <summary>
            /// The try/finally keeps Begin and End paired: even if a CollectionChanged handler
            /// throws, OnAfterCollectionChanged still runs before the exception leaves.
            /// </summary>
            void InvokeCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
            {
                OnBeforeCollectionChanged?.Invoke();
                try
                {
                    CollectionChanged?.Invoke(sender, args);
                }
                finally
                {
                    OnAfterCollectionChanged?.Invoke();
                }
            }
            /// <summary>
            /// Each hook is optional. With none set, changes are forwarded without bracketing.
            /// </summary>
            public Action OnBeforeCollectionChanged { get; set; }
            public Action OnAfterCollectionChanged { get; set; }

            #region IList<T>, IList

            /// <summary>
            /// Enumeration, like every member below, reads the inner list live, so the wrapper
            /// holds no copy of the items.
            /// </summary>
            public IEnumerator<T> GetEnumerator()
            {
                return _genericList.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            public void Add(T item)
            {
                _genericList.Add(item);
            }

            public int Add(object value)
            {
                return _list.Add(value);
            }

            public bool Contains(object value)
            {
                return _list.Contains(value);
            }

            void IList.Clear()
            {
                _list.Clear();
            }

            public int IndexOf(object value)
            {
                return _list.IndexOf(value);
            }

            public void Insert(int index, object value)
            {
                _list.Insert(index, value);
            }

            public void Remove(object value)
            {
                _list.Remove(value);
            }

            void IList.RemoveAt(int index)
            {
                _list.RemoveAt(index);
            }

            object IList.this[int index]
            {
                get { return _list[index]; }
                set { _list[index] = value; }
            }

            bool IList.IsReadOnly
            {
                get { return _list.IsReadOnly; }
            }

            public bool IsFixedSize
            {
                get { return _list.IsFixedSize; }
            }

            void ICollection<T>.Clear()
            {
                _genericList.Clear();
            }

            public bool Contains(T item)
            {
                return _genericList.Contains(item);
            }

            public void CopyTo(T[] array, int arrayIndex)
            {
                _genericList.CopyTo(array, arrayIndex);
            }

            public bool Remove(T item)
            {
                return _genericList.Remove(item);
            }

            public void CopyTo(Array array, int index)
            {
                _list.CopyTo(array, index);
            }

            /// <summary>
            /// The non-generic Count also reads the generic list. Both views are the same object,
            /// so the two counts always agree.
            /// </summary>
            int ICollection.Count
            {
                get { return _genericList.Count; }
            }

            public object SyncRoot
            {
                get { return _list.SyncRoot; }
            }

            public bool IsSynchronized
            {
                get { return _list.IsSynchronized; }
            }

            int ICollection<T>.Count
            {
                get { return _genericList.Count; }
            }

            bool ICollection<T>.IsReadOnly
            {
                get { return _genericList.IsReadOnly; }
            }

            public int IndexOf(T item)
            {
                return _genericList.IndexOf(item);
            }

            public void Insert(int index, T item)
            {
                _genericList.Insert(index, item);
            }

            void IList<T>.RemoveAt(int index)
            {
                _genericList.RemoveAt(index);
            }

            public T this[int index]
            {
                get { return _genericList[index]; }
                set { _genericList[index] = value; }
            }
            #endregion
        }
    }
}
