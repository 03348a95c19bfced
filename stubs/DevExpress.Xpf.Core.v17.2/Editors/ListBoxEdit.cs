// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ListBoxEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A list editor: the edit value is the picked item; SelectedIndex is its place in ItemsSource.</summary>
    public class ListBoxEdit : BaseEdit
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(IEnumerable), typeof(ListBoxEdit));

        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register(nameof(SelectedIndex), typeof(int), typeof(ListBoxEdit),
                new FrameworkPropertyMetadata(-1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedIndexChanged));

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            // The edit value is matched against the items themselves, so a value not among them
            // gives -1. This stub has no ValueMember, unlike DevExpress ListBoxEdit, where the
            // value can be a member of the item.
            var items = ItemsSource == null ? new object[0] : ItemsSource.Cast<object>().ToArray();
            SelectedIndex = System.Array.IndexOf(items, newValue);
            base.OnEditValueChanged(oldValue, newValue);
        }

        private static void OnSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (ListBoxEdit)d;
            var items = edit.ItemsSource == null ? new object[0] : edit.ItemsSource.Cast<object>().ToArray();
            var index = (int)e.NewValue;
            var item = index >= 0 && index < items.Length ? items[index] : null;

            if (!Equals(edit.EditValue, item))
            {
                edit.EditValue = item;
            }
        }
    }
}
