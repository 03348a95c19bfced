/*
 * Describes how an object appears in the UI: short and full captions, description, category, WPF
 * icon and hotkey text.
 */
using System.Windows.Media;

namespace Dalritor.Core.Common.UI
{
    public interface IUIObjectInfo
    {
        string Caption { get; }

        string FullCaption { get; }

        string Description { get; }

        string Category { get; }

        ImageSource Icon { get; }

        string Hotkeys { get; }
    }
}
