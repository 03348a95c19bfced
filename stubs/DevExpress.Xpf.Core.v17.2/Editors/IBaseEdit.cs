// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.IBaseEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>The common face of editors, for the code that works with any editor.</summary>
    public interface IBaseEdit : IInputElement
    {
        object EditValue { get; set; }

        string DisplayText { get; }

        bool IsReadOnly { get; set; }

        bool DoValidate();
    }
}
