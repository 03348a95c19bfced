// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.LookUpEditBase. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// An editor that picks from ItemsSource. The edit value is the ValueMember of the picked item (the
    /// item itself without ValueMember); the display text is its DisplayMember. With checked style
    /// settings the edit value is a List&lt;object&gt; of the checked values.
    /// </summary>
    public abstract class LookUpEditBase : PopupBaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(LookUpEditBase), new PropertyMetadata(null, OnLookUpPropertyChanged));

        public static readonly DependencyProperty DisplayMemberProperty =
            DependencyProperty.Register(nameof(DisplayMember), typeof(string), typeof(LookUpEditBase), new PropertyMetadata(string.Empty, OnLookUpPropertyChanged));

        public static readonly DependencyProperty ValueMemberProperty =
            DependencyProperty.Register(nameof(ValueMember), typeof(string), typeof(LookUpEditBase), new PropertyMetadata(string.Empty, OnLookUpPropertyChanged));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(LookUpEditBase),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(LookUpEditBase),
                new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedIndexChanged));

        public static readonly DependencyProperty StyleSettingsProperty =
            DependencyProperty.Register(nameof(StyleSettings), typeof(BaseEditStyleSettings), typeof(LookUpEditBase));

        /// <summary>
        /// AutoComplete, ImmediatePopup, IncrementalFiltering, ClearSelectionOnBackspace and
        /// AllowRejectUnknownValues are only stored in this stub, and nothing here reads them. In
        /// DevExpress they change how the editor reacts while the user types, such as completing
        /// the text, opening the popup and filtering the list.
        /// </summary>
        public static readonly DependencyProperty AutoCompleteProperty =
            DependencyProperty.Register(nameof(AutoComplete), typeof(bool), typeof(LookUpEditBase));

        public static readonly DependencyProperty ImmediatePopupProperty =
            DependencyProperty.Register(nameof(ImmediatePopup), typeof(bool), typeof(LookUpEditBase));

        public static readonly DependencyProperty IncrementalFilteringProperty =
            DependencyProperty.Register(nameof(IncrementalFiltering), typeof(bool?), typeof(LookUpEditBase));

        public static readonly DependencyProperty ClearSelectionOnBackspaceProperty =
            DependencyProperty.Register(nameof(ClearSelectionOnBackspace), typeof(bool), typeof(LookUpEditBase));

        public static readonly DependencyProperty AllowRejectUnknownValuesProperty =
            DependencyProperty.Register(nameof(AllowRejectUnknownValues), typeof(bool), typeof(LookUpEditBase), new PropertyMetadata(true));

        public static readonly DependencyProperty SeparatorStringProperty =
            DependencyProperty.Register(nameof(SeparatorString), typeof(string), typeof(LookUpEditBase), new PropertyMetadata(", ", OnLookUpPropertyChanged));

        /// <summary>
        /// FindMode and FindButtonPlacement are only stored. This stub has no filtering of typed
        /// text and no find button, unlike DevExpress, where these choose when the typed text
        /// filters the list.
        /// </summary>
        public static readonly DependencyProperty FindModeProperty =
            DependencyProperty.Register(nameof(FindMode), typeof(FindMode), typeof(LookUpEditBase), new PropertyMetadata(FindMode.Default));

        public static readonly DependencyProperty FindButtonPlacementProperty =
            DependencyProperty.Register(nameof(FindButtonPlacement), typeof(EditorPlacement?), typeof(LookUpEditBase));

        /// <summary>
        /// This is only stored, so clearing the text here does not set the edit value to null as
        /// DevExpress does when it is true.
        /// </summary>
        public static readonly DependencyProperty AssignNullValueOnClearingEditTextProperty =
            DependencyProperty.Register(nameof(AssignNullValueOnClearingEditText), typeof(bool), typeof(LookUpEditBase));

        /// <summary>
        /// This is only stored. In DevExpress, setting it true keeps the selection in step with the
        /// current item of the items' collection view; this stub never looks at a collection view.
        /// </summary>
        public static readonly DependencyProperty IsSynchronizedWithCurrentItemProperty =
            DependencyProperty.Register(nameof(IsSynchronizedWithCurrentItem), typeof(bool), typeof(LookUpEditBase));

        private bool _syncing;
        private int _dataUpdateCount;

        protected LookUpEditBase()
        {
            Items = new DevExpress.Xpf.Core.ObservableCollectionCore<object>();
            Items.CollectionChanged += (sender, e) => OnItemsChanged();
        }

        /// <summary>The items to pick from when no ItemsSource is set.</summary>
        public DevExpress.Xpf.Core.ObservableCollectionCore<object> Items { get; }

        /// <summary>The text between the shown values of several checked items.</summary>
        public string SeparatorString
        {
            get { return (string)GetValue(SeparatorStringProperty); }
            set { SetValue(SeparatorStringProperty, value); }
        }

        /// <summary>When the typed text filters the items: as it is typed, or on a click of the find button.</summary>
        public FindMode FindMode
        {
            get { return (FindMode)GetValue(FindModeProperty); }
            set { SetValue(FindModeProperty, value); }
        }

        public EditorPlacement? FindButtonPlacement
        {
            get { return (EditorPlacement?)GetValue(FindButtonPlacementProperty); }
            set { SetValue(FindButtonPlacementProperty, value); }
        }

        public bool AssignNullValueOnClearingEditText
        {
            get { return (bool)GetValue(AssignNullValueOnClearingEditTextProperty); }
            set { SetValue(AssignNullValueOnClearingEditTextProperty, value); }
        }

        public bool IsSynchronizedWithCurrentItem
        {
            get { return (bool)GetValue(IsSynchronizedWithCurrentItemProperty); }
            set { SetValue(IsSynchronizedWithCurrentItemProperty, value); }
        }

        /// <summary>Holds back the matching of the value to the items until the matching EndDataUpdate.</summary>
        public void BeginDataUpdate()
        {
            _dataUpdateCount++;
        }

        public void EndDataUpdate()
        {
            if (_dataUpdateCount > 0)
            {
                _dataUpdateCount--;
            }

            if (_dataUpdateCount == 0)
            {
                OnItemsChanged();
            }
        }

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string DisplayMember
        {
            get { return (string)GetValue(DisplayMemberProperty); }
            set { SetValue(DisplayMemberProperty, value); }
        }

        public string ValueMember
        {
            get { return (string)GetValue(ValueMemberProperty); }
            set { SetValue(ValueMemberProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>The checked items, when the style settings allow several.</summary>
        public IList<object> SelectedItems
        {
            get
            {
                var values = EditValue as IEnumerable;

                if (values == null || values is string)
                {
                    return new List<object>();
                }

                var wanted = values.Cast<object>().ToList();
                return DataItems.Where(item => wanted.Any(value => Equals(value, GetItemValue(item)))).ToList();
            }
        }

        public BaseEditStyleSettings StyleSettings
        {
            get { return (BaseEditStyleSettings)GetValue(StyleSettingsProperty); }
            set { SetValue(StyleSettingsProperty, value); }
        }

        public bool AutoComplete
        {
            get { return (bool)GetValue(AutoCompleteProperty); }
            set { SetValue(AutoCompleteProperty, value); }
        }

        public bool ImmediatePopup
        {
            get { return (bool)GetValue(ImmediatePopupProperty); }
            set { SetValue(ImmediatePopupProperty, value); }
        }

        public bool? IncrementalFiltering
        {
            get { return (bool?)GetValue(IncrementalFilteringProperty); }
            set { SetValue(IncrementalFilteringProperty, value); }
        }

        public bool ClearSelectionOnBackspace
        {
            get { return (bool)GetValue(ClearSelectionOnBackspaceProperty); }
            set { SetValue(ClearSelectionOnBackspaceProperty, value); }
        }

        public bool AllowRejectUnknownValues
        {
            get { return (bool)GetValue(AllowRejectUnknownValuesProperty); }
            set { SetValue(AllowRejectUnknownValuesProperty, value); }
        }

        /// <summary>The items to pick from: those of ItemsSource, else Items, in order.</summary>
        protected IList<object> DataItems
        {
            get
            {
                var source = ItemsSource as IEnumerable;
                return source == null ? Items.ToList() : source.Cast<object>().ToList();
            }
        }

        /// <summary>Gives the value of an item: its ValueMember, or the item itself.</summary>
        protected object GetItemValue(object item)
        {
            return GetMember(item, ValueMember);
        }

        /// <summary>Gives the shown value of an item: its DisplayMember, or the item itself.</summary>
        protected object GetItemDisplayValue(object item)
        {
            return GetMember(item, DisplayMember);
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            SyncSelection();
            base.OnEditValueChanged(oldValue, newValue);
        }

        protected override string GetDisplayText(object editValue)
        {
            if (editValue != null && !Equals(editValue, NullValue))
            {
                var values = editValue as IEnumerable;

                if (values != null && !(editValue is string))
                {
                    return string.Join(SeparatorString, SelectedItems.Select(item => Convert.ToString(GetItemDisplayValue(item))));
                }

                var item = FindItemByValue(editValue);

                if (item != null && DisplayTextConverter == null)
                {
                    return Convert.ToString(GetItemDisplayValue(item));
                }
            }

            return base.GetDisplayText(editValue);
        }

        private object FindItemByValue(object value)
        {
            return DataItems.FirstOrDefault(item => Equals(GetItemValue(item), value));
        }

        private static object GetMember(object item, string member)
        {
            if (item == null || string.IsNullOrEmpty(member))
            {
                return item;
            }

            var property = TypeDescriptor.GetProperties(item)[member];
            return property == null ? item : property.GetValue(item);
        }

        private void SyncSelection()
        {
            if (_syncing)
            {
                return;
            }

            _syncing = true;

            try
            {
                var item = FindItemByValue(EditValue);
                SelectedItem = item;
                SelectedIndex = item == null ? -1 : DataItems.IndexOf(item);
            }
            finally
            {
                _syncing = false;
            }
        }

        private void OnItemsChanged()
        {
            if (_dataUpdateCount > 0)
            {
                return;
            }

            SyncSelection();
            UpdateDisplayText();
        }

        private static void OnLookUpPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((LookUpEditBase)d).OnItemsChanged();
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (LookUpEditBase)d;

            if (edit._syncing)
            {
                return;
            }

            edit.EditValue = e.NewValue == null ? null : edit.GetItemValue(e.NewValue);
        }

        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (LookUpEditBase)d;

            if (edit._syncing)
            {
                return;
            }

            var items = edit.DataItems;
            var index = (int)e.NewValue;
            edit.SelectedItem = index >= 0 && index < items.Count ? items[index] : null;
        }
    }
}
