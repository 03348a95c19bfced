/*
 * Registers four console commands with StructureMap as named IConsoleCommand implementations, so
 * each one can be resolved by its name, such as "fullplanning".
 */
using Dalritor.Core.Common.ConsoleCommand;
using StructureMap;
using Dalritor.Toir.Entities.ConsoleCommand;

namespace Dalritor.Toir.Entities
{
    public class ToirEntitiesModuleConsoleRegistry: Registry
    {
        public ToirEntitiesModuleConsoleRegistry()
        {
            For<IConsoleCommand>().Add<DeliverAllCertificatesConsoleCommand>().Named("fulldeliver");
            For<IConsoleCommand>().Add<FullPlanningConsoleCommand>().Named("fullplanning");
            For<IConsoleCommand>().Add<TestConsoleCommand>().Named("test");
            // This command type comes from the core library rather than from this module.
            For<IConsoleCommand>().Add<Dalritor.Core.Common.ConsoleCommand.ProvideStructureConsoleCommand>().Named("providestructure");
        }
    }
}
