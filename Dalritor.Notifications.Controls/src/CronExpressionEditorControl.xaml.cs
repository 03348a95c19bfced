/*
 * Code-behind for a WPF user control that keeps its view model's SelectedTab in step with the tab
 * chosen in a DevExpress layout group.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Core;

namespace Dalritor.Notifications.Controls
{
    /// <summary>
    /// CronExpressionEditorControl.xaml 的交互逻辑
    /// </summary>
    public partial class CronExpressionEditorControl : UserControl
    {
        public CronExpressionEditorControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gives null when DataContext is unset or holds another type.
        /// </summary>
        public CronExpressionEditorViewModel ViewModel => DataContext as CronExpressionEditorViewModel;

        private void LayoutGroup_OnSelectedTabChildChanged(object sender, ValueChangedEventArgs<System.Windows.FrameworkElement> e)
        {
            // SelectedTabIndex is read from the sender, so this handler is meant for a
            // LayoutGroup.
            ViewModel.SelectedTab = (sender as DevExpress.Xpf.LayoutControl.LayoutGroup).SelectedTabIndex;
        }
    }
}
