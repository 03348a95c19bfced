/*
 * Runs an import into the given entity repository through the import provider, then writes an
 * import-data log entry. A null format from the provider means nothing was imported, and the
 * method returns without logging. Otherwise the format's localized name and the count of the
 * provider's EntitiesForSave go into the log message. The logged count therefore reflects the
 * provider state left by that same Import call.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Common.Converters;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.ImportExport.Import;
using System;
using System.Linq;

namespace Dalritor.Wpf.Controls.ImportExport
{
    [SecurityCommand("ImportCommand", null, DescriptionResourceName = "ImportCommand_Caption")]
    public class ImportCommand : GenericCommandWithoutUI<IEntitiesRepository<IEntity>>
    {
        private readonly ImportProvider _importProvider;
        private readonly IModelLogService _modelLogService;

        public ImportCommand(ImportProvider importProvider, IModelLogService modelLogService)
        {
            _importProvider = importProvider;
            _modelLogService = modelLogService;
        }

        /// <summary>
        /// Выполняет команду
        /// </summary>
        /// <param name="context">Контекст выполнения команды</param>
        public override void Execute(IEntitiesRepository<IEntity> context)
        {
            DataFormatType? fileDataSourceType = null;
            if (context != null)
            {
                // The returned format drives both the early exit and the format name shown in the
                // log text.
                fileDataSourceType = _importProvider.Import(context);
                if (fileDataSourceType == null)
                    return;
            }

            string ce = String.Format(LocalEnumConverter.ToString<DataFormatType>(fileDataSourceType.Value));
            ((ILogService)_modelLogService).AddLogAction(LogAction.ImportData, LogMessage.GetMessage(_importProvider.EntitiesForSave.Count(), ce));
        }
    }
}
