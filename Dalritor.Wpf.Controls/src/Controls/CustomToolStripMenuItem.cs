/*
 * Windows Forms menu item that keeps the command passed to its constructor in a private property.
 */
namespace Dalritor.Wpf.Controls.Controls
{
using System.Windows.Forms;
using Dalritor.Core.Common.Commands.Interfaces;
    /// <summary>
    /// Кастомная кнопка/пункт меню.
    /// </summary>
    public class CustomToolStripMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Комманда.
        /// </summary>
        private ICommand Command { get; set; }

        public CustomToolStripMenuItem(ICommand command)
        {
            // No null check is made, so a null command is stored as given.
            Command = command;
        }
    }
}
