// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.RichEdit.v17.2): DevExpress.Xpf.RichEdit.RichEditUICommand. It draws nothing of its own;
// only the members that the parts call are here.

using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.XtraRichEdit;

namespace DevExpress.Xpf.RichEdit
{
    /// <summary>The commands of a rich text editor that bar items bind to.</summary>
    public class RichEditUICommand : DependencyObject
    {
    }
}
