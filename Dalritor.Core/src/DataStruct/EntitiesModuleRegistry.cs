using Dalritor.Core.Module;
using StructureMap;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Регистрация докуметных сервисов в контейнере
    /// </summary>
    public class EntitiesModuleRegistry : Registry
    {
        /// <summary>
        /// .ctor
        /// </summary>
        public EntitiesModuleRegistry()
        {
            // Add, not Use, so this module joins the other IModule registrations instead of
            // replacing them.
            For<IModule>().Add<EntitiesModule>();
        }
    }
}
