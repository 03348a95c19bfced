/*
 * Base class for tree command providers bound to an IExpressDataControl. Subclasses supply the
 * command list, and may override the default and select commands, which return
 * DummyCommand.Instance.
 */
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls.Express;

namespace Dalritor.Wpf.Controls.Controls.Express
{
    public abstract class ExpressTreeControlCommandProvider : ICommandProvider
    {
        private readonly IExpressDataControl _control;

        protected ExpressTreeControlCommandProvider(IExpressDataControl control)
        {
            this._control = control;
        }

        public abstract IEnumerable<ICommand> GetCommands(
          object sender,
          DataEventArgs<object> context);

        public virtual ICommand GetDefaultCommand(object sender, DataEventArgs<object> context)
        {
            return DummyCommand.Instance;
        }

        public virtual ICommand GetSelectCommand(object sender, DataEventArgs<object> context)
        {
            return DummyCommand.Instance;
        }

        /// <summary>
        /// An unchanged name passes without consulting the validator, and any name passes when no
        /// validator is set. For example, IsNameValid("x", "x") is true whatever NameValidator
        /// returns.
        /// </summary>
        protected bool IsNameValid(string name, string currentName)
        {
            if (name == currentName)
                return true;
            return this._control.NameValidator == null || this._control.NameValidator(name);
        }
    }
}
