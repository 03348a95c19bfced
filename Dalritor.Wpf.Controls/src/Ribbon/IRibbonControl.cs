namespace Dalritor.Wpf.Controls.Ribbon
{
    /// <summary>
    /// A control that is shown in a dialog with a ribbon (its own commands go there).
    /// </summary>
    public interface IRibbonControl
    {
    }
}
