using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace Dalritor.Wpf.Controls.FormManager
{
    /// <summary>
    /// Makes a WPF window the owner of a WinForms form, so the form stays above that window while
    /// it is shown modally.
    /// </summary>
    public static class FormManagerHelper
    {
        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong32(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(IntPtr hWnd, int nIndex, IntPtr dwNewLong);

        private const int GWL_HWNDPARENT = -8;

        public static void SetOwner(Form form, Window owner)
        {
            var ownerHandle = new WindowInteropHelper(owner).Handle;
            if (IntPtr.Size == 8)
            {
                SetWindowLongPtr64(form.Handle, GWL_HWNDPARENT, ownerHandle);
            }
            else
            {
                SetWindowLong32(form.Handle, GWL_HWNDPARENT, ownerHandle.ToInt32());
            }
        }
    }
}
