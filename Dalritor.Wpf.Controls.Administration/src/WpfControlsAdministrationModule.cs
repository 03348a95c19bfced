/*
 * Declares the WPF administration module, giving it a fixed name and caption and handing the
 * security service to its UiSecurableModule base.
 */
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls {
    public class WpfControlsAdministrationModule : UiSecurableModule {
        public WpfControlsAdministrationModule(ISecurityService securityService) : base(securityService) {
        }
        public override IModuleInfo ModuleInfo => new ModuleInfo("WpfControlsAdministrationModule", "Административные компоненты WPF");
    }
}
