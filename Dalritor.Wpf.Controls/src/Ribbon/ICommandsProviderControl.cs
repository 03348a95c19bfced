using DevExpress.Xpf.Ribbon;

namespace Dalritor.Wpf.Controls.Ribbon
{
    /// <summary>
    /// A control that brings its own ribbon category, shown while it is the active control.
    /// </summary>
    public interface ICommandsProviderControl
    {
        RibbonPageCategory GetRibbonPageCategory();
    }
}
