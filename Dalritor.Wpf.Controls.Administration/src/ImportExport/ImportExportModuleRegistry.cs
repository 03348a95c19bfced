/*
 * Registers ImportProvider with StructureMap as a concrete type, so the container can build it for
 * constructor injection.
 */
using Dalritor.Wpf.Controls.ImportExport.Import;
using StructureMap;

namespace Dalritor.Wpf.Controls.ImportExport
{
    /// <summary>
    /// Регистрация модуля ImportExport
    /// </summary>
    public class ImportExportModuleRegistry : Registry
    {
        public ImportExportModuleRegistry()
        {
            ForConcreteType<ImportProvider>();
        }
    }
}
