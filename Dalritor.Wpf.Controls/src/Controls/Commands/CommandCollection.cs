using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Commands.Interfaces;

namespace Dalritor.Wpf.Controls.Controls.Commands
{
    /// <summary>
    /// The commands of a tool strip, kept in the order they were added. A command added again is
    /// not added twice; GetCommand finds a command by its Id.
    /// </summary>
    public class CommandCollection : ICommandCollection
    {
        private readonly List<ICommand> _commands = new List<ICommand>();

        public void AddCommand(ICommand command)
        {
            if (command != null && !_commands.Contains(command))
            {
                _commands.Add(command);
            }
        }

        public void RemoveCommand(ICommand command)
        {
            _commands.Remove(command);
        }

        public void ClearCommands()
        {
            _commands.Clear();
        }

        public ICommand GetCommand(string commandId)
        {
            return _commands.FirstOrDefault(command => command.Id == commandId);
        }

        public ICommand[] GetCommands()
        {
            return _commands.ToArray();
        }

        public void AddRange(IEnumerable<ICommand> commands)
        {
            foreach (var command in commands)
            {
                AddCommand(command);
            }
        }
    }
}
