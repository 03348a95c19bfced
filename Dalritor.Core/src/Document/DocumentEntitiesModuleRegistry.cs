/*
 * StructureMap registry that adds DocumentEntitiesModule as one more IModule implementation in the
 * container.
 */
using Dalritor.Core.Module;
using StructureMap;

namespace Dalritor.Core.Document
{
    public class DocumentEntitiesModuleRegistry : Registry
    {
        public DocumentEntitiesModuleRegistry()
        {
            For<IModule>().Add<DocumentEntitiesModule>();
        }
    }
}
