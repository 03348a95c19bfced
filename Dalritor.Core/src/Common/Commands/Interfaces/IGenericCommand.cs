using System;

namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// Represents a command that accepting context.
    /// </summary>
    /// <typeparam name="T">Type of context.</typeparam>
    public interface IGenericCommand<in T> : ICommand
    {
        /// <summary>
        /// Executes the command for the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        void Execute(T context);
    }


    /// <summary>
    /// Represents a command with context and get result of the performed action.
    /// </summary>
    /// <typeparam name="T">The type of command context.</typeparam>
    /// <typeparam name="TResult">The type of command result.</typeparam>
    public interface IGenericCommand<in T, out TResult> : IGenericCommand<T>, ICommand
    {
        /// <summary>
        /// Executes the command and returns its result. It takes no context argument, so the
        /// context has to be provided some other way, for example through Execute(T).
        /// </summary>
        TResult ExecuteResult();
    }
}
