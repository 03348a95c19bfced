namespace Dalritor.Core.Module
{
    /// <summary>
    /// Интерфейс модуля
    /// </summary>
    public interface IModule
    {
        IModuleInfo ModuleInfo { get; }

        /// <summary>
        /// Called once the module is loaded, separately from construction.
        /// </summary>
        void Initialize();
    }
}
