/*
 * Command provider handed to the report parameters editor. It offers no commands, and both its
 * default and select commands are the shared DummyCommand instance, so the parameters form gets no
 * extra entity actions.
 */
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;

namespace Dalritor.ExpressReport.Gui
{
    class ReportParametersCommandProvider : ICommandProvider
    {
        private readonly ExpressReport _report;

        public ReportParametersCommandProvider(ExpressReport report)
        {
            _report = report;
        }

        public IEnumerable<ICommand> GetCommands(object sender, DataEventArgs<object> context)
        {
            // A new empty list on every call, never null.
            return new List<ICommand>();
        }

        public ICommand GetDefaultCommand(object sender, DataEventArgs<object> context)
        {
            return DummyCommand.Instance;
        }

        public ICommand GetSelectCommand(object sender, DataEventArgs<object> context)
        {
            return DummyCommand.Instance;
        }
    }
}
