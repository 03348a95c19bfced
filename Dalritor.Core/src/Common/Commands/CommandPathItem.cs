/*
 * Describes one nested-menu item of a command's path: its name, caption and icon name, with both
 * icons looked up through CommandImages on every read.
 */
using System.Windows.Media;

namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// Пункт пути команды в меню (вложенное меню)
    /// </summary>
    public class CommandPathItem
    {
        public CommandPathItem(string name, string caption, string iconName)
        {
            Name = name;
            // The caption argument is kept as PathPart.
            PathPart = caption;
            IconName = iconName;
        }

        public string Name { get; }

        /// <summary>
        /// Заголовок пункта
        /// </summary>
        public string PathPart { get; }

        public string IconName { get; }

        /// <summary>
        /// Null when IconName is null or empty; otherwise the "_16" image.
        /// </summary>
        public ImageSource Icon
        {
            get { return CommandImages.GetIcon(IconName, false); }
        }

        public ImageSource LargeIcon
        {
            get { return CommandImages.GetIcon(IconName, true); }
        }
    }
}
