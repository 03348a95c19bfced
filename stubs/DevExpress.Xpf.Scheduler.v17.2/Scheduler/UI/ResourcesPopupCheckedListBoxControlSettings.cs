// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Scheduler.v17.2): DevExpress.Xpf.Scheduler.UI.ResourcesPopupCheckedListBoxControlSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Scheduler.UI
{
    /// <summary>The settings of a <see cref="ResourcesPopupCheckedListBoxControl"/>: the scheduler whose resources it lists.</summary>
    public class ResourcesPopupCheckedListBoxControlSettings : ComboBoxEditSettings
    {
        public static readonly DependencyProperty SchedulerControlProperty =
            DependencyProperty.Register(nameof(SchedulerControl), typeof(SchedulerControl), typeof(ResourcesPopupCheckedListBoxControlSettings));

        public SchedulerControl SchedulerControl
        {
            get { return (SchedulerControl)GetValue(SchedulerControlProperty); }
            set { SetValue(SchedulerControlProperty, value); }
        }
    }
}
