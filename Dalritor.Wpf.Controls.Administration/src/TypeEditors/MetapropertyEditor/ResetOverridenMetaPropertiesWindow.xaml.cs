/*
 * Builds, at run time, a dialog listing overridden meta-properties in caption-ordered groups and
 * returns the user's choice through DialogResult. When a ResetOverridenMetaPropertiesViewModel
 * arrives as DataContext, InitTypesGroup refills its CheckedMetaProperties list in the same order
 * it creates the rows, so each row's check box binds to its own entry by index. On Loaded, the
 * first CheckEdit inside each group is paired with that group in two maps. The group-level check
 * handlers use those maps to push their state down to every check in the group, and unchecking one
 * item clears the group's check. A shared flag stops these cascades from re-triggering each other.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Extensions;
using GroupBox = DevExpress.Xpf.LayoutControl.GroupBox;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    /// <summary>
    /// Логика взаимодействия для ResetOverridenMetaPropertiesWindow.xaml
    /// </summary>
    public partial class ResetOverridenMetaPropertiesWindow
    {

        /// <summary>
        /// Maps each group's own check, found on Loaded, to its group. The group check handlers
        /// index into it, so they rely on Loaded having run and on the sender being that registered
        /// check.
        /// </summary>
        private readonly Dictionary<CheckEdit, LayoutGroup> _checkToGroupMap =
            new Dictionary<CheckEdit, LayoutGroup>();

        /// <summary>
        /// Reverse of _checkToGroupMap, filled in the same step, so an item row can reach its
        /// group's check.
        /// </summary>
        private readonly Dictionary<LayoutGroup, CheckEdit> _groupToCheckMap =
            new Dictionary<LayoutGroup, CheckEdit>();

        /// <summary>
        /// True while a handler is setting IsChecked on other checks. The Checked/Unchecked events
        /// those assignments raise then return at once instead of cascading back.
        /// </summary>
        private bool _isCheckChanged;

        #region Constructors

        public ResetOverridenMetaPropertiesWindow()
        {
            InitializeComponent();
        }

        #endregion

        private void OKButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void ResetOverridenMetaPropertiesWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only this view model type builds rows; any other DataContext, or null, leaves the
            // panel unchanged.
            if (e.NewValue is ResetOverridenMetaPropertiesViewModel viewModel)
            {
                InitTypesGroup(viewModel);
            }
        }

        private void InitTypesGroup(ResetOverridenMetaPropertiesViewModel viewModel)
        {
            // Cleared first so the running index i in the binding paths lines up with list
            // positions. For example, the third property overall binds to
            // CheckedMetaProperties[2], even when it is the first row of the second group.
            viewModel.CheckedMetaProperties.Clear();

            int i = 0;
            foreach (var kvp in viewModel.MetaProperties.OrderBy(it => it.Item1.GetCaption()))
            {
                var group = new LayoutGroup();
                TypesGroup.Children.Add(group);
                group.Header = kvp.Item1.GetCaption();
                group.View = LayoutGroupView.GroupBox;
                group.IsCollapsible = true;
                group.IsCollapsed = false;
                group.Orientation = System.Windows.Controls.Orientation.Vertical;
                group.HeaderTemplate = (DataTemplate) FindResource("GroupHeaderTemplate");

                // Double-clicking a group box toggles its collapsed state.
                group.MouseLeftButtonDown += TypeGroup_MouseLeftButtonDown;

                foreach (var property in kvp.Item3)
                {
                    // The entry is appended before the row that binds to it by index, keeping list
                    // order and row order the same.
                    viewModel.CheckedMetaProperties.Add(new ResetOverridenMetaPropertiesViewModel.CheckedMetaPropertyViewModel(kvp.Item2, property.Item1));

                    var item = new LayoutItem();
                    group.Children.Add(item);
                    item.Margin = new Thickness(20, 0, 0, 0);
                    item.VerticalAlignment = VerticalAlignment.Stretch;
                    item.VerticalContentAlignment = VerticalAlignment.Stretch;

                    var itemGrid = new System.Windows.Controls.Grid();
                    item.Content = itemGrid;
                    itemGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = System.Windows.GridLength.Auto });
                    itemGrid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());

                    var check = new global::DevExpress.Xpf.Editors.CheckEdit();
                    itemGrid.Children.Add(check);
                    System.Windows.Controls.Grid.SetColumn(check, 0);
                    // TwoWay, so clicks on the row write back into the matching entry's IsChecked.
                    check.SetBinding(DevExpress.Xpf.Editors.CheckEdit.IsCheckedProperty,
                        new Binding($"CheckedMetaProperties[{i}].IsChecked") { Mode = BindingMode.TwoWay });
                    // The lambda captures this row's group, so unchecking one item clears that
                    // group's own check through _groupToCheckMap.
                    check.Unchecked += (s, e) => ItemCheck_Unchecked(group);

                    var textEdit = new global::DevExpress.Xpf.Editors.TextEdit();
                    itemGrid.Children.Add(textEdit);
                    System.Windows.Controls.Grid.SetColumn(textEdit, 1);
                    textEdit.ShowBorder = false;
                    textEdit.Margin = new Thickness(4, 0, 0, 0);
                    textEdit.TextWrapping = TextWrapping.Wrap;
                    // Display-only text; wrapping and AcceptsReturn let long or multi-line values
                    // show in full.
                    textEdit.AcceptsReturn = true;
                    textEdit.IsReadOnly = true;
                    textEdit.Text = $"{property.Item1.Name} : '{property.Item2}'";
                    textEdit.IsTabStop = false;

                    ++i;
                }
            }
        }

        private void TypeGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Acts only on a second or later click whose source is the GroupBox itself, not a row
            // inside it. Marking the event handled keeps any later handler on the route from
            // toggling it back.
            if (!e.Handled && e.ClickCount >= 2 && e.Source is GroupBox)
            {
                var group = (LayoutGroup) sender;
                group.IsCollapsed = !group.IsCollapsed;
                e.Handled = true;
            }
        }

        private void TypeGroup_Checked(object sender, RoutedEventArgs e)
        {
            if (_isCheckChanged)
            {
                return;
            }

            _isCheckChanged = true;
            // Sets every CheckEdit in the group's visual tree, including the sender, which already
            // holds the same value.
            foreach (var edit in _checkToGroupMap[(CheckEdit) sender].FindVisualChildren<CheckEdit>())
            {
                edit.IsChecked = true;
            }

            _isCheckChanged = false;
        }

        private void TypeGroup_Unchecked(object sender, RoutedEventArgs e)
        {
            if (_isCheckChanged)
            {
                return;
            }

            _isCheckChanged = true;
            // Each item turned off raises ItemCheck_Unchecked. Because the flag is set, that call
            // returns instead of touching the group check again.
            foreach (var edit in _checkToGroupMap[(CheckEdit) sender].FindVisualChildren<CheckEdit>())
            {
                edit.IsChecked = false;
            }

            _isCheckChanged = false;
        }

        private void ItemCheck_Unchecked(LayoutGroup group)
        {
            if (_isCheckChanged)
            {
                return;
            }

            _isCheckChanged = true;
            // Clearing the group check raises TypeGroup_Unchecked. The flag makes it return, so
            // the other items in the group stay checked.
            _groupToCheckMap[group].IsChecked = false;
            _isCheckChanged = false;
        }

        private void ResetOverridenMetaPropertiesWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (var group in TypesGroup.Children.OfType<LayoutGroup>())
            {
                // The first CheckEdit found in a group's visual tree is taken as the group's own
                // check. Groups with none are left out of both maps.
                var check = group.FindVisualChildren<CheckEdit>().FirstOrDefault();
                if (check != null)
                {
                    _checkToGroupMap.Add(check, group);
                    _groupToCheckMap.Add(group, check);
                }
            }
        }
    }
}
