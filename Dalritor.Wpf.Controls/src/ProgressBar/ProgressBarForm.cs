/*
 * Borderless progress window that the user cannot close or minimize. When loaded, it shrinks and
 * disables the close button and collapses the minimized part of the window template. Every close
 * attempt is cancelled until code sets CanClose, which the executor sets just before it calls
 * Close.
 */
using Dalritor.Wpf.Controls.Core;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace Dalritor.Wpf.Controls.ProgressBar
{
    public partial class ProgressBarForm : DXWindow
    {
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private const int GWL_STYLE = (-16);
        private const int WS_SYSMENU = 0x80000;

        /// <summary>
        /// While false, the Closing handler cancels every close, including calls to Close made from
        /// code.
        /// </summary>
        public bool CanClose { get; set; }

        public ProgressBarForm()
        {
            InitializeComponent();
        }

        private void ProgressBarForm_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The template part is looked up by name, so this runs in Loaded, after the template
            // has been applied.
            FrameworkElement closeButton = LayoutHelper.FindElement(this,
                (FrameworkElement frameworkElement) => Equals(frameworkElement?.Name, ButtonParts.PART_CloseButton.ToString()));
            closeButton.Width = 0;
            closeButton.Height = 0;
            closeButton.IsEnabled = false;
            FrameworkElement minimizedPart = LayoutHelper.FindElement(this,
                (FrameworkElement frameworkElement) => Equals(frameworkElement?.Name, OtherParts.PART_Minimized.ToString()));
            minimizedPart.Visibility = Visibility.Collapsed;
        }

        private void ProgressBarForm_OnClosing(object sender, CancelEventArgs e)
        {
            if (!CanClose)
            {
                e.Cancel = true;
            }
        }
    }
}
