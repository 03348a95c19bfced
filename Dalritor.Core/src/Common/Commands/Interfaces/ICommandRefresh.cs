using System;

namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// Contains refreshing state of the control.
    /// </summary>
    [Flags]
    public enum CommandRefreshEnum
    {
        /// <summary>
        /// No refresh
        /// </summary>
        None = 0,

        /// <summary>
        /// Refresh commands state.
        /// </summary>
        Commands = 1,

        /// <summary>
        /// Refresh control state.
        /// </summary>
        Control = 2,

        /// <summary>
        /// Refresh when the command has run.
        /// </summary>
        WhenReady = 4,

        /// <summary>
        /// Refresh when the command has changed a database record.
        /// </summary>
        WhenEditDbRecord = 8,
    }

    /// <summary>
    /// Represents a method that handles Refresh event of Command.
    /// </summary>
    /// <param name="command">The command which is refreshed.</param>
    /// <param name="refreshEnum">The refresh enum.</param>
    public delegate void CommandRefreshHandler(ICommand command, CommandRefreshEnum refreshEnum);
}
