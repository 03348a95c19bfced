// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ValidationEventHandler. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Editors
{
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
