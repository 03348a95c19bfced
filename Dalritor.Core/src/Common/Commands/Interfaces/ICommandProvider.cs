using System.Collections.Generic;

namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// Represents a service that provides commands.
    /// </summary>
    public interface ICommandProvider
    {
        /// <summary>
        /// Gets the commands from this source based on specified sender and context.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="context">The context.</param>
        /// <returns>Collection of <see cref="ICommand"/>.</returns>
        IEnumerable<ICommand> GetCommands(object sender, DataEventArgs<object> context);

        /// <summary>
        /// Gets the default action from the service for the give context.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="context">The context.</param>
        /// <returns>Command is default action, otherwise null.</returns>
        ICommand GetDefaultCommand(object sender, DataEventArgs<object> context);

        /// <summary>
        /// Gets the select command.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="context">The context.</param>
        /// <returns>Last selected command, otherwise null.</returns>
        ICommand GetSelectCommand(object sender, DataEventArgs<object> context);
    }
}
