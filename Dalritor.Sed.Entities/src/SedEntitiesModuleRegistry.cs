/*
 * StructureMap registry that adds SedEntitiesModule to the container as one more IModule
 * implementation.
 */
using Dalritor.Core.Module;
using StructureMap;

namespace Dalritor.Sed.Entities
{
    public class SedEntitiesModuleRegistry : Registry
    {
        public SedEntitiesModuleRegistry()
        {
            For<IModule>().Add<SedEntitiesModule>();
        }    
}
}
