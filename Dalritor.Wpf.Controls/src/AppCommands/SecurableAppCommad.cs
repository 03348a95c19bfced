/*
 * Adapts a SecurableCommandWithoutUI to the app command model by wrapping it in a relay command
 * under the given module name.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.AppCommands
{
    public class SecurableAppCommad : AppCommandBase
	{
	    private readonly SecurableCommandWithoutUI _command;

        public SecurableAppCommad(string moduleName, SecurableCommandWithoutUI command, CommandDescription commandDescription)
            : base(moduleName, commandDescription)
        {
            _command = command;
            // The lambdas forward every call, so CanExecute reflects the wrapped command's state
            // at the moment it is asked.
            Command = new RelayCommand(() => _command.Execute(), () => _command.CanExecute());
        }

        public override RelayCommand Command { get; }
    }
}
