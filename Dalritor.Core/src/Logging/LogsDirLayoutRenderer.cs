/*
 * Writes the logs directory into an NLog layout: the directory from the configuration service, or
 * its default when that is unset.
 */
using System.Text;
using Dalritor.Core.Common.Interfaces;
using NLog;
using NLog.LayoutRenderers;

namespace Dalritor.Core.Logging
{
    /// <summary>
    /// ${dalritor-logsdir}: каталог журналов из настроек, либо каталог по умолчанию.
    /// </summary>
    [LayoutRenderer("dalritor-logsdir")]
    public class LogsDirLayoutRenderer : LayoutRenderer
    {
        private readonly IConfigurationService _configurationService;

        public LogsDirLayoutRenderer(IConfigurationService configurationService)
        {
            _configurationService = configurationService;
        }

        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            // The setting is read on each Append call, so a changed directory applies to later
            // entries; null, empty or whitespace falls back to DefaultLogsDirectory.
            var directory = _configurationService.LogsDirectory;
            builder.Append(string.IsNullOrWhiteSpace(directory) ? _configurationService.DefaultLogsDirectory : directory);
        }
    }
}
