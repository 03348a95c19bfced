/*
 * A view model that turns a list of import log entries into row view models for the import history
 * grid.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.DataIntegration
{
    public class ImportFilesSelectViewModel : ViewModelBase
    {
        public ImportFilesSelectViewModel(IEnumerable<LogEntity> logEntities, IEntityManager entityManager, IDataStructService dataStructService, IDocumentCommandFactory documentCommandFactory)
        {
            // Each log entry is wrapped in an ImportResultReportViewModel that shares the same
            // services; LogEntities has only a getter, so the set of rows is fixed once this
            // object is built.
            LogEntities = new ObservableCollection<ImportResultReportViewModel>(logEntities.Select(logEntity => new ImportResultReportViewModel(logEntity, entityManager, dataStructService, documentCommandFactory)));
        }

        public IEnumerable<ImportResultReportViewModel> LogEntities { get; }
    }
}
