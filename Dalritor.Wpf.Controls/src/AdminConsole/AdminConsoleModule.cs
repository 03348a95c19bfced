/*
 * Declares the admin console as a module secured through the UI securable base module, identified
 * by the key AdminConsoleModule and a Russian display caption.
 */
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    public class AdminConsoleModule : UiSecurableModule
    {
        public AdminConsoleModule(ISecurityService securityService) : base(securityService)
        {
        }

        public override IModuleInfo ModuleInfo => new ModuleInfo("AdminConsoleModule", "Консоль администрирования");
    }
}
