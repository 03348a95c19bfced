/*
 * Extends ITreeNode with what a WPF tree shows for a node: commands, an icon, a caption and a
 * settable expanded state.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;
using System.Windows.Media;
using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    public interface IWpfTreeNode : ITreeNode
    {
        IEnumerable<BarItemViewModel> Commands { get; }
        ImageSource Icon { get; }
        string Caption { get; }
        bool IsExpanded { get; set; }
    }
}
