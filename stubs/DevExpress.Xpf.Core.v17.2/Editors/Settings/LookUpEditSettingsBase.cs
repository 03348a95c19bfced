// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Settings.LookUpEditSettingsBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>The settings of lookup editors: the items and how they are shown.</summary>
    public abstract class LookUpEditSettingsBase : ButtonEditSettings
    {
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(nameof(ItemsSource), typeof(object), typeof(LookUpEditSettingsBase));

        public static readonly DependencyProperty DisplayMemberProperty =
            DependencyProperty.Register(nameof(DisplayMember), typeof(string), typeof(LookUpEditSettingsBase), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ValueMemberProperty =
            DependencyProperty.Register(nameof(ValueMember), typeof(string), typeof(LookUpEditSettingsBase), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty AllowRejectUnknownValuesProperty =
            DependencyProperty.Register(nameof(AllowRejectUnknownValues), typeof(bool), typeof(LookUpEditSettingsBase), new PropertyMetadata(true));

        public static readonly DependencyProperty StyleSettingsProperty =
            DependencyProperty.Register(nameof(StyleSettings), typeof(BaseEditStyleSettings), typeof(LookUpEditSettingsBase));

        protected LookUpEditSettingsBase()
        {
            Items = new DevExpress.Xpf.Core.ObservableCollectionCore<object>();
        }

        /// <summary>The items to pick from when no ItemsSource is set.</summary>
        public DevExpress.Xpf.Core.ObservableCollectionCore<object> Items { get; }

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

        public bool AllowRejectUnknownValues
        {
            get { return (bool)GetValue(AllowRejectUnknownValuesProperty); }
            set { SetValue(AllowRejectUnknownValuesProperty, value); }
        }

        public BaseEditStyleSettings StyleSettings
        {
            get { return (BaseEditStyleSettings)GetValue(StyleSettingsProperty); }
            set { SetValue(StyleSettingsProperty, value); }
        }

        protected override void AssignToEditCore(IBaseEdit edit)
        {
            base.AssignToEditCore(edit);
            var lookUp = edit as LookUpEditBase;

            if (lookUp == null)
            {
                return;
            }

            SetValueFromSettings(ItemsSourceProperty, () => lookUp.ItemsSource = ItemsSource);

            foreach (var item in Items)
            {
                lookUp.Items.Add(item);
            }
            SetValueFromSettings(DisplayMemberProperty, () => lookUp.DisplayMember = DisplayMember);
            SetValueFromSettings(ValueMemberProperty, () => lookUp.ValueMember = ValueMember);
            SetValueFromSettings(AllowRejectUnknownValuesProperty, () => lookUp.AllowRejectUnknownValues = AllowRejectUnknownValues);
            SetValueFromSettings(StyleSettingsProperty, () => lookUp.StyleSettings = StyleSettings);
        }
    }
}
