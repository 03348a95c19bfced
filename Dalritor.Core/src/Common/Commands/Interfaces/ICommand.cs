using System.Windows.Media;

namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// Represents a command that can be executed by the application.
    /// </summary>
    public interface ICommand
    {
        /// <summary>
        /// Gets the identifier of the command.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets order number of the command.
        /// </summary>
        int? OrderNumber { get; set; }

        /// <summary>
        /// Gets a value indicating whether the command is available.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets shortcut keys for the command.
        /// </summary>
        string ShortcutKeys { get; set; }

        /// <summary>
        /// Gets path to the command in the menu.
        /// </summary>
        CommandPath Path { get; }

        /// <summary>
        /// Gets the icon of the command.
        /// </summary>
        ImageSource Icon { get; }

        /// <summary>
        /// Gets the large icon of the command.
        /// </summary>
        ImageSource LargeIcon { get; }

        /// <summary>
        /// Gets the caption of the command.
        /// </summary>
        string Caption { get; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        void Execute();

        /// <summary>
        /// Occurs when the command requests to refresh.
        /// </summary>
        event CommandRefreshHandler CommandRefreshEvent;
    }
}
