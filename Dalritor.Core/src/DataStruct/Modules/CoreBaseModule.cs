/*
 * Base module that implements ICoreModule with empty virtual hooks for entity creators, script
 * actions and custom list views, so subclasses override only the registrations they need.
 */
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Core.Module;

namespace Dalritor.Core.DataStruct.Modules
{
	public abstract class CoreBaseModule : ModuleBase, ICoreModule
	{
		public virtual void RegisterEntityCreators(IModelEntityFactory factory)
		{
		}
		public virtual void RegisterScriptActions(IScriptActionRepository scriptRepository)
		{
		}
		public virtual void RegisterCustomListViews(ICustomListViewsProvider listViewsProvider)
		{
		}
	}
}
