/*
 * Binds an Action<T> to a context fixed at construction, so the command runs without arguments:
 * BaseCommand.Execute calls ExecuteCore, which passes the stored context to the action.
 */
using System;
using System.Windows.Media;
using Dalritor.Core.Common.Commands.Interfaces;

namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// A command that runs a delegate on the context it was created with.
    /// </summary>
    public class DelegateCommand<T> : BaseCommand
    {
        private readonly Action<T> _action;
        /// <summary>
        /// Captured once; for a reference type the action sees the object's state at execution
        /// time, not at creation.
        /// </summary>
        private readonly T _context;

        public DelegateCommand(string id, Action<T> action, T context, ImageSource icon, ImageSource largeIcon, string caption,
            CommandPath path = null, string description = null, CommandRefreshEnum refresh = CommandRefreshEnum.None)
            : base(id, icon, largeIcon, caption, path, description, refresh)
        {
            _action = action;
            _context = context;
        }

        protected override void ExecuteCore()
        {
            _action(_context);
        }
    }
}
