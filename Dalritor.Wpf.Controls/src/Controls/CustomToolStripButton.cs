namespace Dalritor.Wpf.Controls.Controls
{
    using System.Windows.Forms;
    using Dalritor.Core.Common.Commands.Interfaces;

    /// <summary>
    /// Кастомная кнопка с командой.
    /// </summary>
    public class CustomToolStripButton : ToolStripButton
    {
        /// <summary>
        /// Комманда.
        /// </summary>
        private ICommand Command { get; set; }

        /// <summary>
        /// The command is only stored in a private property; nothing shown here runs it.
        /// </summary>
        public CustomToolStripButton(ICommand command)
        {
            Command = command;
        }
    }
}
