/*
 * Registers version, script, editor and viewer repositories, dependency, list-view settings,
 * clipboard, timer, recent-action and restriction services; most are singletons, and two keep
 * StructureMap's default lifecycle.
 */
using Dalritor.Core.Dependency;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Services.ListViewSettings;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Services;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.Restriction;

namespace Dalritor.Core
{
	public class MiscRegistry : StructureMap.Registry
	{
		public MiscRegistry()
		{
			For<IDalritorVersionService>().Use<DalritorVersionService>().Singleton();
			For<IScriptActionRepository>().Use<ScriptActionRepository>().Singleton();
			For<IEditorsRepository>().Use<EditorsRepository>().Singleton();
			For<IViewersRepository>().Use<ViewersRepository>().Singleton();

			For<IDalritorDependencyService>().Use<DalritorDependencyService>().Singleton();
			// No lifecycle is given, so the default applies and this converter is not shared as a
			// singleton.
			For<IPropertyHierarchyConverter>().Use<PropertyHierarchyConverter>();

			For<IListViewSettingsRepository>().Use<ListViewSettingsRepository>().Singleton();
			For<IListViewSettingsService>().Use<ListViewSettingsService>().Singleton();
			For<IClipboardService>().Use<ClipboardService>().Singleton();
			For<ITimerEventService>().Use<TimerEventService>().Singleton();
			// Recent actions are stored through the generic storage interface, closed over
			// RecentActionInfo, and that storage is injected into the service registered next.
			For<IStorage<Services.RecentActions.RecentActionInfo>>().Use<Services.RecentActions.RecentActionsIsolatedStorage>().Singleton();
			For<IRecentActionsService>().Use<Services.RecentActions.RecentActionsService>().Singleton();
			// Like the converter above, this uses the default lifecycle rather than a singleton.
			For<ICheckRestrictionsService>().Use<Restriction.CheckRestrictionsService>();
		}
	}
}
