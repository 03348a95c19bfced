// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.CheckedComboBoxStyleSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>Items with check boxes: the edit value is the list of checked values.</summary>
    public class CheckedComboBoxStyleSettings : BaseEditStyleSettings
    {
    }
}
