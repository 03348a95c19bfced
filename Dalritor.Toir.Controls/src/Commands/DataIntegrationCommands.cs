/*
 * Opens the file import dialog for data integration. The class keeps nine injected services only
 * to pass them to a new ImportFilesSelectForm, then shows that form through the UI application
 * service. Each call builds a fresh form with its own icon.
 */
using System;
using System.Windows.Media.Imaging;
using Dalritor.Common.Resource;
using Dalritor.DataIntegration;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Controls;

using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;

namespace Dalritor.Toir.Controls.Commands
{
    /// <summary>
    /// Holds no state besides the injected services.
    /// </summary>
    public class DataIntegrationCommands : IDataIntegrationCommands
    {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly IEntityManager _entityManager;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IFileTable _fileTable;
        private readonly IDocumentCommandFactory _documentCommandFactory;

        /// <summary>
        /// Each dependency is stored unchanged so the import form can receive it later.
        /// </summary>
        public DataIntegrationCommands(
            IUIApplicationService uiApplicationService, IDbConnectionManager dbConnectionManager, IEntityManager entityManager,
            ISysUserRepository sysUserRepository, IDataStructService dataStructService, ISecurityService securityService,
            IUIEntityManager uiEntityManager, IFileTable fileTable, IDocumentCommandFactory documentCommandFactory)
        {
            _uiApplicationService = uiApplicationService;
            _dbConnectionManager = dbConnectionManager;
            _entityManager = entityManager;
            _sysUserRepository = sysUserRepository;
            _dataStructService = dataStructService;
            _securityService = securityService;
            _uiEntityManager = uiEntityManager;
            _fileTable = fileTable;
            _documentCommandFactory = documentCommandFactory;
        }

        public void ImportDataFromAlfaSalary()
        {
            // A new form per call, receiving the services in the order its constructor takes them;
            // the icon is loaded from the resource assembly through a pack URI.
            var dialog = new ImportFilesSelectForm(
                _uiApplicationService,
                _dbConnectionManager,
                _entityManager,
                _sysUserRepository,
                _dataStructService, 
                _securityService,
                _uiEntityManager,
                _fileTable,
                _documentCommandFactory
                )
            {
                Icon = new BitmapImage(new Uri("pack://application:,,,/Dalritor.Common.Resource;component/Image/new_dalritor/LoadFromDocument_16.png")),
            };

            // The dialog result is not read here; whatever import happens is left to the form
            // itself.
            _uiApplicationService.ShowWpfDialog(dialog);
        }
    }
}
