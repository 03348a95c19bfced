/*
 * Abstract IModule base whose Initialize hook does nothing unless overridden.
 */
namespace Dalritor.Core.Module
{
    public abstract class ModuleBase : IModule
    {
        public abstract IModuleInfo ModuleInfo { get; }


        public virtual void Initialize()
        { }
    }
}
