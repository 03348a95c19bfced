using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace Dalritor.ExpressionEditor.FormManager
{
    /// <summary>
    /// WPF content that hosts a WinForms control, so the control can be shown in the application's
    /// WPF dialog frame.
    /// </summary>
    public class WinFormControlHolder : UserControl
    {
        public WinFormControlHolder()
        {
            Host = new WindowsFormsHost();
            Content = Host;
        }

        public WindowsFormsHost Host { get; }
    }
}
