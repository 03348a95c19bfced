/*
 * Abstract base for UI modules whose script action registration does nothing unless a subclass
 * overrides it.
 */
using Dalritor.Core.Module;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Wpf.Controls.Module
{
    public abstract class UiBaseModule : ModuleBase, IUiModule
    {
        public virtual void RegisterScriptActions(IScriptActionRepository scriptRepository)
        {
        }
    }
}
