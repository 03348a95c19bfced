/*
 * Wraps one import log entry for a grid row, exposing its time, description and UID, plus a
 * command that opens the newest version of a document attached to that entry.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Dalritor.Core;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.DataIntegration
{
    public class ImportResultReportViewModel
    {
        private readonly LogEntity _logEntity;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly IDocumentCommandFactory _documentCommandFactory;

        public ImportResultReportViewModel(LogEntity logEntity, IEntityManager entityManager, IDataStructService dataStructService, IDocumentCommandFactory documentCommandFactory)
        {
            _logEntity = logEntity;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _documentCommandFactory = documentCommandFactory;
            // RelayCommand gets only an execute action, so CanOpenAttachedDocument does not serve
            // as its can-execute check.
            OpenAttachedDocument = new RelayCommand(DoOpenAttachedDocument);
        }

        public DateTime? DateTime => _logEntity.DateTime;
        public string Description => _logEntity.Description;
        public IUniqueIdentifier Uid => _logEntity.UID;

        public bool CanOpenAttachedDocument
        {
            // Each read fetches the Log entity again by UID and queries its last-version
            // documents; nothing is cached and no change notification is raised.
            get { return DocumentEntity.GetLastVersionDocuments(_entityManager.GetEntity(Uid, _dataStructService.GetModel().GetEntityType("Log")), _entityManager).Any(); }
        }

        public ICommand OpenAttachedDocument { get; }
        private void DoOpenAttachedDocument()
        {
            // FirstOrDefault yields null when the entry has no documents, and that value is passed
            // on as the single element of the array.
            DocumentEntity documentEntity = DocumentEntity.GetLastVersionDocuments(_entityManager.GetEntity(Uid, _dataStructService.GetModel().GetEntityType("Log")), _entityManager).FirstOrDefault();
            _documentCommandFactory.DocumentOpen(new[] {documentEntity});
        }
    }
}
