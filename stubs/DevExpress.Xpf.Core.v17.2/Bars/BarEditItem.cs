// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Bars.BarEditItem. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Bars
{
    /// <summary>An item that holds an editor: its value and the settings of the editor.</summary>
    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BarEditItem),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty EditSettingsProperty =
            DependencyProperty.Register(nameof(EditSettings), typeof(BaseEditSettings), typeof(BarEditItem));

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public BaseEditSettings EditSettings
        {
            get { return (BaseEditSettings)GetValue(EditSettingsProperty); }
            set { SetValue(EditSettingsProperty, value); }
        }

        public override BarItemLink CreateLink()
        {
            return new BarEditItemLink { Item = this };
        }
    }
}
