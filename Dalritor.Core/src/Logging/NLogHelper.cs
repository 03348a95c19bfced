using System;
using NLog;
using NLog.Config;
using StructureMap;

namespace Dalritor.Core.Logging
{
    /// <summary>
    /// Makes the application's own NLog target and layout renderers known to NLog and lets NLog
    /// create them through the container, so their services are injected.
    /// </summary>
    public static class NLogHelper
    {
        /// <summary>
        /// Registers the target and layout renderers under the names the configuration uses
        /// (the names of their attributes). Call once, before the first logger is created.
        /// </summary>
        public static void RegisterNLogCustomComponents()
        {
            ConfigurationItemFactory.Default.Targets.RegisterDefinition("Dalritor", typeof(DalritorLogTarget));
            ConfigurationItemFactory.Default.LayoutRenderers.RegisterDefinition("dalritor-logsdir", typeof(LogsDirLayoutRenderer));
            ConfigurationItemFactory.Default.LayoutRenderers.RegisterDefinition("dalritor-username", typeof(UserNameLayoutRenderer));
        }

        /// <summary>
        /// NLog creates its items through the container from now on; a type the container cannot
        /// build is created as before.
        /// </summary>
        public static void ConfigDIForNLog(this IContainer container)
        {
            var defaultCreateInstance = ConfigurationItemFactory.Default.CreateInstance;
            ConfigurationItemFactory.Default.CreateInstance = type => container.TryGetInstance(type) ?? defaultCreateInstance(type);
        }

        /// <summary>
        /// Reads the configuration again, so its items are created anew (through the container).
        /// </summary>
        public static void ReloadNLog()
        {
            LogManager.Configuration = LogManager.Configuration?.Reload();
        }
    }
}
