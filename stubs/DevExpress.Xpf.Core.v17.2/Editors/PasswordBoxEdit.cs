// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.PasswordBoxEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A password editor: the password is the edit value.</summary>
    public class PasswordBoxEdit : TextEditBase
    {
        public string Password
        {
            get { return EditValue as string; }
            set { EditValue = value; }
        }

        protected override string GetDisplayText(object editValue)
        {
            var text = editValue as string;
            return text == null ? string.Empty : new string('●', text.Length);
        }
    }
}
