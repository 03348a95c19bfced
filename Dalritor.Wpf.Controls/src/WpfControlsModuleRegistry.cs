/*
 * Registers WpfControlsModule as one more IModule implementation with StructureMap, alongside any
 * others, so the module loader can find it.
 */
using System.Windows;
using StructureMap;
using StructureMap.Pipeline;
using StructureMap.TypeRules;
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls
{
	public class WpfControlsModuleRegistry : Registry
    {
        public WpfControlsModuleRegistry()
        {
            For<IModule>().Add<WpfControlsModule>();
        }
    }
}
