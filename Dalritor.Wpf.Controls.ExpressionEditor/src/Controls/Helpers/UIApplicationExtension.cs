/*
 * Extension methods show a WinForms Form or CommonDialog through an IFormManager and turn the
 * WinForms DialogResult it returns into a DalritorDialogResult.
 */
using System.Windows.Forms;
using Dalritor.Core.Components;
using Dalritor.Wpf.Controls.Controls.Interfaces;

namespace Dalritor.Wpf.Controls.Controls.Helpers
{
    public static class UIApplicationExtension
    {
        public static DalritorDialogResult ShowDalritorDialog(this Form form, IFormManager uiApplicationService)
        {
            // The manager decides how the form is shown; only the result type is changed here.
            return uiApplicationService.ShowDialog(form).ConvertToDalritorDialogResult();
        }

        public static DalritorDialogResult ShowDalritorDialog(this CommonDialog dialog, IFormManager uiApplicationService)
        {
            return uiApplicationService.ShowDialog(dialog).ConvertToDalritorDialogResult();
        }
    }
}
