namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// A command without UI that runs on a context.
    /// </summary>
    public abstract class GenericCommandWithoutUI<T>
    {
        public abstract void Execute(T context);
    }
}
