using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Module;

namespace Dalritor.Wpf.Controls.Module
{
    /// <summary>
    /// A module of the WPF client; the application initializes it and lets it register its script
    /// actions after the main services are set up.
    /// </summary>
    public interface IUiModule : IModule
    {
        void RegisterScriptActions(IScriptActionRepository scriptRepository);
    }
}
