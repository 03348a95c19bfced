using DevExpress.Xpf.LayoutControl;

namespace Dalritor.Wpf.Controls.EditorForm
{
    /// <summary>
    /// The layout control of an editor form built from a stored layout. Its type name is the root
    /// element of the stored layout XML ("CustomizableLayoutControl"), which the form editor
    /// compares with the plain LayoutControl name.
    /// </summary>
    public class CustomizableLayoutControl : LayoutControl
    {
    }
}
