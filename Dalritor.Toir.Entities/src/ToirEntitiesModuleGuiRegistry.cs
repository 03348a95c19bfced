/*
 * Maps the certificate editor controller interface to its concrete class in StructureMap.
 */
using StructureMap;
using Dalritor.Toir.Entities.Controllers;

namespace Dalritor.Toir.Entities
{
    public class ToirEntitiesModuleGuiRegistry: Registry
    {
        public ToirEntitiesModuleGuiRegistry()
        {
            For<ICertificateEditorController>().Use<CertificateEditorController>();
        }
    }
}
