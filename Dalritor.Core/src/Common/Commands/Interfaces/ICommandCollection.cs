using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// Represents collection of commands.
    /// </summary>
    public interface ICommandCollection
    {
        /// <summary>
        /// Adds the command to the collection.
        /// </summary>
        /// <param name="command">The command.</param>
        void AddCommand(ICommand command);

        /// <summary>
        /// Removes the specified command from the collection.
        /// </summary>
        /// <param name="command">The command.</param>
        void RemoveCommand(ICommand command);

        /// <summary>
        /// Removes all commands from the collection.
        /// </summary>
        void ClearCommands();

        /// <summary>
        /// Gets the command by identifier from the collection.
        /// </summary>
        /// <param name="commandId">The command identifier.</param>
        /// <returns>Instance of <see cref="ICommand"/> if found; otherwise null.</returns>
        ICommand GetCommand(string commandId);

        /// <summary>
        /// Gets all commands in the collection.
        /// </summary>
        /// <returns>All commands in the collection.</returns>
        ICommand[] GetCommands();
        /// <summary>
        /// Adds a set of commands to the collection.
        /// </summary>
        /// <param name="commands">The set of commands to add to the collection.</param>
        void AddRange(IEnumerable<ICommand> commands); 
    }
}
