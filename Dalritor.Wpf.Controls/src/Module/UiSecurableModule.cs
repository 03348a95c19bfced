/*
 * Abstract base for UI modules that take a security service. After the base initialization, it
 * registers an Open-right security object for each ISingletonView type that carries a
 * DataPresenterControlAttribute. Each object uses the attribute's name and caption and the
 * module's name. Script action registration is empty unless a subclass overrides it.
 */
using System.Linq;
using System.Security.Claims;

using Dalritor.Core.Extensions;
using Dalritor.Core.Module;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Modules;

namespace Dalritor.Wpf.Controls.Module
{
    public abstract class UiSecurableModule : SecurableModule, IUiModule
    {
        protected UiSecurableModule(ISecurityService securityService) : base(securityService)
        {
        }

        public virtual void RegisterScriptActions(IScriptActionRepository scriptRepository)
        {
        }

        public override void Initialize()
        {
            base.Initialize();

            // register SecurityObject for all DataPresenterControls
            var viewModelTypes = GetType().Assembly.GetTypes().Where(t => typeof(ISingletonView).IsAssignableFrom(t));
            // GetType() returns the concrete subclass, so the scan covers the deriving module's
            // assembly rather than this one.
            foreach (var vmType in viewModelTypes)
            {
                // Passing false excludes inherited attributes, so only types that declare the
                // attribute themselves are registered.
                var attr = vmType.GetCustomAttribute<DataPresenterControlAttribute>(false);
                if (attr != null)
                    CustomSecurityObject.AddSecurityObject(attr.Name, ModuleInfo.Name, attr.Caption, SecurityRightTypes.Open);
            }
        }
    }
}
