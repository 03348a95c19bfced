/*
 * Registers the configuration services with StructureMap as singletons, so every resolve of each
 * interface returns one shared instance for the container's lifetime.
 */
using StructureMap;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Security;

namespace Dalritor.Core.Configuration
{
	public class ConfigurationRegistry : Registry
	{
        public ConfigurationRegistry()
        {
            For<IGlobalSettings>().Use<GlobalSettings>().Singleton();
            For<IConfigurationService>().Use<ConfigurationService>().Singleton();
            For<ISystemSettings>().Use<SystemSettings>().Singleton();
        }
	}
}
