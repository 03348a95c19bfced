/*
 * StructureMap registry that adds AdminConsoleModule to the container's set of IModule
 * implementations.
 */
using StructureMap;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    public class AdminConsoleModuleRegistry : Registry
    {
        public AdminConsoleModuleRegistry()
        {
            For<Dalritor.Core.Module.IModule>().Add<AdminConsoleModule>();
        }
    }
}
