using System.Collections.Generic;

namespace Dalritor.Core.Common.ConsoleCommand
{
    /// <summary>
    /// IConsoleCommand interface 
    /// </summary>
    public interface IConsoleCommand
    {
        /// <summary>
        /// The name of command.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Executes the specified arguments.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        void Execute(IDictionary<string, string> arguments);
    }
}
