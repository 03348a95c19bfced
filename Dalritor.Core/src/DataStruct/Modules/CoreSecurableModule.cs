/*
 * Secured module base that passes the security service on to SecurableModule and offers empty
 * overridable hooks for registering entity creators and custom list views.
 */
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Modules;

namespace Dalritor.Core.DataStruct.Modules
{
	public abstract class CoreSecurableModule : SecurableModule, ICoreModule
	{
		protected CoreSecurableModule(ISecurityService securityService)
			: base(securityService)
		{
		}
		public virtual void RegisterEntityCreators(IModelEntityFactory factory)
		{
		}

		public virtual void RegisterCustomListViews(ICustomListViewsProvider listViewsProvider)
		{
		}

	}
}
