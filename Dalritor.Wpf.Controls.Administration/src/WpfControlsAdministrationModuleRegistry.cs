/*
 * Registers the WPF administration module with StructureMap as one more IModule implementation.
 */
using Dalritor.Core.Module;
using StructureMap;

namespace Dalritor.Wpf.Controls {
    public class WpfControlsAdministrationModuleRegistry : Registry {
        public WpfControlsAdministrationModuleRegistry() {
            For<IModule>().Add<WpfControlsAdministrationModule>();
        }
    }
}
