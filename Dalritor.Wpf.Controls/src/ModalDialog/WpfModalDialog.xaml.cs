/*
 * Hosts a modal dialog window driven by a WpfModalDialogViewModel held in DataContext. When the
 * window loads, it focuses the default button for MessageForm content, or otherwise an element the
 * view model names. When the window closes, the view model can veto a cancel and is otherwise told
 * of the close. A recursive visual-tree search finds the rendered Button for the default button
 * item.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using Dalritor.Core.Components;

namespace Dalritor.Wpf.Controls.ModalDialog
{
    /// <summary>
    /// Interaction logic for WpfModalDialog.xaml
    /// </summary>
    public partial class WpfModalDialog : DXWindow, IModalDialog
    {
        public WpfModalDialog()
        {
            InitializeComponent();
        }

        public WpfModalDialogViewModel GetViewModel()
        {
            return DataContext as WpfModalDialogViewModel;
        }

        private void WpfModalDialog_OnClosing(object sender, CancelEventArgs e)
        {
            var vm = GetViewModel();
            // Only a Cancel result is offered for veto; any other result goes straight to OnClose.
            if (vm != null && vm.DalritorDialogResult == DalritorDialogResult.Cancel)
            {
                // OnCancel returning false vetoes the close, and OnClose below is then skipped
                // because the window stays open.
                if (!vm.OnCancel())
                {
                    e.Cancel = true;
                    return;
                }
            }
            vm?.OnClose();
        }

        private WpfModalDialogViewModel ViewModel
        {
            // Unlike GetViewModel this is a direct cast, so the Loaded handler requires
            // DataContext to be a WpfModalDialogViewModel.
            get { return ((WpfModalDialogViewModel) DataContext); }
        }

        private void WpfModalDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            UIElement _element = null;

            if (ViewModel.Content is MessageForm)
            {
                var defaultButton = ItemsControl.Items.OfType<ButtonViewModel>().FirstOrDefault(b => b.IsDefault);
                // If no item is default or its container isn't generated yet, FindVisualChild gets
                // null, returns null, and the focus target stays null.
                var button = FindVisualChild<Button>(ItemsControl.ItemContainerGenerator.ContainerFromItem(defaultButton) as ContentPresenter);
                if(button != null)
                    _element = button;
            }
            else
                _element = ViewModel.FocusedElement;

            FocusManager.SetFocusedElement(this, _element);
        }

        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {

                // Depth-first: each child is tested and then fully searched before its next
                // sibling, so the first match in tree order wins.
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    if (child is T)
                    {
                        return (T)child;
                    }

                    T childOfChild = FindVisualChild<T>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }
            return null;
        }
    }
}
