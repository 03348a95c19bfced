/*
 * A WPF window for choosing XML files and running three kinds of crew data import through
 * DataImportHelper, with a grid listing past import runs. Each Select handler opens a WinForms
 * OpenFileDialog that starts at the path already in its text box, and writes the chosen path back.
 * The matching Load handler checks that the file exists. It then passes the path, the injected
 * services and the current model to the helper, and calls RefreshLogHistory. RefreshLogHistory
 * queries log entries with the ImportData action, sorts them newest first and replaces DataContext
 * with a new ImportFilesSelectViewModel, so the grid is rebuilt rather than updated in place. The
 * constructor assigns every field before the first refresh, because that refresh reads
 * _dataStructService, _entityManager and _documentCommandFactory.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.DataIntegration
{
    /// <summary>
    /// Логика взаимодействия для ImportFilesSelectForm.xaml
    /// </summary>
    public partial class ImportFilesSelectForm : DevExpress.Xpf.Core.DXWindow
    {
        /// <summary>
        /// Injected services: most are passed straight through to DataImportHelper, and the rest
        /// feed the log query and the row view models.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly IEntityManager _entityManager;
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IFileTable _fileTable;
        private readonly IDocumentCommandFactory _documentCommandFactory;

        public ImportFilesSelectForm(IUIApplicationService uiApplicationService, IDbConnectionManager dbConnectionManager, IEntityManager entityManager, ISysUserRepository sysUserRepository, IDataStructService dataStructService, ISecurityService securityService, IUIEntityManager uiEntityManager, IFileTable fileTable, IDocumentCommandFactory documentCommandFactory)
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

            InitializeComponent();
            // The grid is filled once when the window opens; after that, only the three working
            // Load handlers refresh it.
            RefreshLogHistory();
        }

        private void grdImportLog_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void cmdCrewInputDataFileSelect_Click(object sender, RoutedEventArgs e)
        {
            // The dialog comes from System.Windows.Forms and is disposed when the using block
            // ends; the departs, posts and Lanvolia selectors repeat this pattern.
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = @"XML-files (*.xml) | *.xml";
                // Setting FileName from the text box opens the dialog at the previously chosen
                // file, if there is one.
                ofd.FileName = bteCrewInputDataFileInput.Text;
                // On Cancel the text box keeps its old value.
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    bteCrewInputDataFileInput.Text = ofd.FileName;
                }
            }
        }

        private void cmdCrewInputDataFileLoad_Click(object sender, RoutedEventArgs e)
        {
            // Whatever the text box holds at click time is used, not only a path picked in the
            // dialog.
            string inputFileName = bteCrewInputDataFileInput.Text;

            // File.Exists returns false for a null or empty path and for a directory, so an empty
            // box leads to the not-found message rather than an exception.
            if (File.Exists(inputFileName))
            {
                // The call blocks this handler; the refresh below runs only after the helper
                // returns, and is skipped if the helper throws.
                DataImportHelper.ImportCrewMembersDataFromAlfaSalary(inputFileName, _uiApplicationService, _dbConnectionManager, _entityManager, _sysUserRepository, _securityService, _dataStructService.GetModel(), _uiEntityManager, _fileTable);
                RefreshLogHistory();
            }
            else
            {
                // Uses the WinForms MessageBox with resource text and no caption, unlike the
                // Lanvolia handler, which goes through _uiApplicationService.
                System.Windows.Forms.MessageBox.Show(Properties.Resources.Messages_FileNotExisted);
            }
        }

        private void cmdCrewInputDepartFileSelect_Click(object sender, RoutedEventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = @"XML-files (*.xml) | *.xml";
                ofd.FileName = bteCrewInputDepartFileInput.Text;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    bteCrewInputDepartFileInput.Text = ofd.FileName;
                }
            }
        }

        private void cmdCrewInputDepartFileLoad_Click(object sender, RoutedEventArgs e)
        {
            string inputFileName = bteCrewInputDepartFileInput.Text;

            if (File.Exists(inputFileName))
            {
                // Same flow as the crew-members load; only the helper method differs.
                DataImportHelper.ImportCrewDepartsDataFromAlfaSalary(inputFileName, _uiApplicationService, _dbConnectionManager, _entityManager, _sysUserRepository, _securityService, _dataStructService.GetModel(), _uiEntityManager, _fileTable);
                RefreshLogHistory();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.Messages_FileNotExisted);
            }
        }

        private void cmdCrewInputPostFileSelect_Click(object sender, RoutedEventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = @"XML-files (*.xml) | *.xml";
                ofd.FileName = bteCrewInputPostFileInput.Text;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    bteCrewInputPostFileInput.Text = ofd.FileName;
                }
            }
        }

        private void cmdCrewInputPostFileLoad_Click(object sender, RoutedEventArgs e)
        {
            string inputFileName = bteCrewInputPostFileInput.Text;

            if (File.Exists(inputFileName))
            {
                // Same flow as the crew-members load; only the helper method differs.
                DataImportHelper.ImportCrewPostsDataFromAlfaSalary(inputFileName, _uiApplicationService, _dbConnectionManager, _entityManager, _sysUserRepository, _securityService, _dataStructService.GetModel(), _uiEntityManager, _fileTable);
                RefreshLogHistory();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.Messages_FileNotExisted);
            }
        }

        private void cmdLanvoliaFileSelect_Click(object sender, RoutedEventArgs e)
        {
            using (var ofd = new OpenFileDialog())
            {
                ofd.Filter = @"XML-files (*.xml) | *.xml";
                ofd.FileName = bteLanvoliaFileInput.Text;
                if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    bteLanvoliaFileInput.Text = ofd.FileName;
                }
            }
        }

        private void cmdLanvoliaFileLoad_Click(object sender, RoutedEventArgs e)
        {
            // This handler always shows the error dialog and never reads bteLanvoliaFileInput.
            _uiApplicationService.ShowMessageDialog("Произошла ошибка в процессе загрузки данных. Обратитесь к системному администратору.", "Ошибка", ButtonsType.Ok, IconType.Error);
        }

        /// <summary>
        /// Rebuilds the whole log list from the entity manager on every call; it is called from the
        /// constructor and after each successful Load.
        /// </summary>
        private void RefreshLogHistory()
        {
            // The finally block restores the cursor even if the query or the view model
            // construction throws; the exception still reaches the caller.
            try
            {
                // Показываем курсор в режиме ожидания, т.к. длительная операция
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                // Only log entries with the ImportData action are listed; all
                // three load buttons are expected to write under that action for their runs to
                // appear.
                var importDataFilter = Expression.Equal(Expression.EntityProperty("Action"), LogAction.ImportData);

                // The model is fetched again for each use below, so the query and its properties
                // are all taken from the current model.
                RetrieveOptions<LogEntity> retrieveOptions = new RetrieveOptions<LogEntity>(_dataStructService.GetModel())
                {
                    Filter = importDataFilter
                };
                // Adds DateTime and Description to the retrieved properties; the row view model
                // reads these two values besides the UID.
                retrieveOptions.AddProperties(new[]
                {
                    _dataStructService.GetModel().GetEntityType("Log").GetProperty("DateTime"),
                    _dataStructService.GetModel().GetEntityType("Log").GetProperty("Description")
                });

                // Entries are ordered by DateTime descending after GetEntities returns, so the
                // newest run is listed first.
                IEnumerable<LogEntity> logEntitySet = _entityManager.GetEntities<LogEntity>(retrieveOptions).OrderByDescending(item => item.DateTime);
                // ToList enumerates the sorted entries once; every row view model gets the same
                // services and looks up its attached documents on its own.
                DataContext = new ImportFilesSelectViewModel(logEntitySet.ToList(), _entityManager, _dataStructService, _documentCommandFactory);
            }
            finally
            {
                // Возвращаем стандартный курсор
                Mouse.OverrideCursor = null;
            }
        }
    }
}
