using System.Collections.Generic;
using System.Windows.Forms;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Components;

namespace Dalritor.Wpf.Controls.Controls.Interfaces
{
    /// <summary>
    /// Shows forms, common dialogs and bare controls modally and reports the dialog result.
    /// </summary>
    public interface IFormManager
    {
        /// <summary>
        /// Show the active dialog at the moment if any.
        /// </summary>
        object ActiveDialog { get; }

        /// <summary>
        /// Show the form as a dialog 主窗口对话框
        /// </summary>
        DialogResult ShowDialog(Form form);
        
        /// <summary>
        /// Show the dlg as a dialog 文件对话框
        /// </summary>
        DialogResult ShowDialog(CommonDialog form);
        

        /// <summary>
        /// Show the control contained in a dialog. 控件的对话框
        /// </summary>
        /// <param name="control">The control to show.</param>
        /// <param name="title">The title of the dialog.</param>
        /// <param name="buttonsType">The buttons type.</param>
        /// <param name="sizable">Whether the dialog is resizable.</param>
        /// <param name="askOnCancel">Whether ask for confirmation on cancel.</param>
        /// <param name="topmost">Whether the dialog is in the front.</param>
        /// <param name="cancelMessage">The string to display when the user clicks cancel.</param>
        /// <param name="extendedButtons">Extended buttons and their callbacks.</param>
        DialogResult ShowDialog(Control control, string title, ButtonsType buttonsType = ButtonsType.Ok, bool sizable = true, bool askOnCancel = false, bool topmost = false, string cancelMessage = null, Dictionary<string, System.Tuple<string, ICommand>> extendedButtons = null);
    }
}
