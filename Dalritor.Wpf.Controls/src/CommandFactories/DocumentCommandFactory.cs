/*
 * Implements document commands: adding a document linked to an owner entity, deleting documents
 * with confirmation, editing a document's file, saving documents to disk, opening them and
 * printing them. Commands that take several documents first collect those whose Content is null,
 * warn with their list, and act only on the rest. Saving uses a save dialog for a single document,
 * or a folder dialog plus SaveFiles for several, run under the long operation executor with an
 * indeterminate status. Deletes and downloads are logged through the model log service under the
 * DocumentViewinig action.
 */
using Dalritor.Common.Resource;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Dalritor.ModelServices;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Files;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Document;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Documents;
using Dalritor.Wpf.Controls.Helpers;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Wpf.Controls.CommandFactories
{
    public class DocumentCommandFactory : IDocumentCommandFactory
    {
        private readonly IDataStructService _dataStructService;
        private readonly IModelLogService _modelLogService;
        private readonly IUIApplicationService _uiApplicationServiceWin;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IFileEditService _fileEditService;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IConfigurationService _configurationService;

        public DocumentCommandFactory(IDataStructService dataStructService, IModelLogService modelLogService, IUIApplicationService uiApplicationServiceWin,
            IEntityCommandFactory entityCommandFactory, IUIEntityManager uiEntityManager,
            IFileEditService fileEditService, ILongOperationExecutor longOperationExecutor, IConfigurationService configurationService)
        {
            _dataStructService = dataStructService;
            _modelLogService = modelLogService;
            _uiApplicationServiceWin = uiApplicationServiceWin;
            _entityCommandFactory = entityCommandFactory;
            _uiEntityManager = uiEntityManager;
            _fileEditService = fileEditService;
            _longOperationExecutor = longOperationExecutor;
            _configurationService = configurationService;
        }

        public void AddDocument(EntityEditCommandContext context)
        {
            // The filter joins two conditions with &: RelObject_ID equals the edited entity, and
            // RelTypeName equals that entity's type name. This links the new document to its
            // owner; the document type itself comes from context.EntityType.
            var exp = Expression.Equal(Expression.EntityProperty("RelObject_ID"), context.Entity)
                & Expression.Equal(Expression.EntityProperty("RelTypeName"), context.Entity.EntityType.Name);
            _entityCommandFactory.AddEntity(
                new EntityAddCommandContext
                {
                    EntityType = context.EntityType,
                    Expression = exp,
                    ParentRefreshableControl = context.ParentRefreshableControl,
                    CustomIcon = ImageResourceHelper.GetImage("Image/new_dalritor/document_add_16.png"),
                    ShowDialog = context.ShowDialog,
                });
        }

        public void RemoveDocuments(IEnumerable<DocumentEntity> context)
        {
            // An empty sequence returns before any confirmation dialog or refresh.
            if (!context.Any()) return;

            // The active control is captured before the confirmation dialog opens, and it is
            // refreshed afterwards if it is refreshable.
            var parentControl = _uiApplicationServiceWin.GetCurrentActiveControl() as IRefreshableControl;

            if (_uiApplicationServiceWin.ShowRemovalConfirmation(
                context, Dalritor.Common.Resource.Properties.Resources.Document, Dalritor.Common.Resource.Properties.Resources.Documents))
            {
                try
                {
                    // Works on a copy of the sequence. Each document is deleted and then logged
                    // under its name. The first exception ends the loop: documents handled before
                    // it stay deleted and logged, and later ones are not tried.
                    foreach (var doc in context.ToArray())
                    {
                        _uiEntityManager.DeleteEntity(doc);
                        var message = LogMessage.GetMessage(string.Format("{0}", doc.Name), DocumentManagerActivityType.DocumentRemoved);
                        _modelLogService.AddLogAction(LogAction.DocumentViewinig, doc, message);
                    }
                }
                catch (Exception ex)
                {
                    _uiApplicationServiceWin.ShowMessage(
                        ex.Message,
                        Dalritor.Common.Resource.Properties.Resources.Messages_ErrorCaption,
                        ButtonsType.OK,
                        IconType.Error);
                }
                finally
                {
                    // Runs after success and after a shown error, so the list reflects whatever
                    // deletions did take place.
                    if (parentControl != null)
                        parentControl.Refresh(false);
                }
            }
        }

        public void DocumentEditFile(DocumentEntity context)
        {
            // FileEditHelper gets a getter for the current content and a callback that stores new
            // content on the document and saves the entity.
            FileEditHelper.EditFile(() => context.Content, content =>
            {
                context.Content = content;
                context.Save();
            }, _fileEditService, _modelLogService, _uiApplicationServiceWin);
        }

        /// <summary>
        /// Writes documents from storage to the local disk. A single document goes through a
        /// save-file dialog; otherwise the user picks a folder and SaveFiles writes all of them
        /// under a long operation.
        /// </summary>
        public async void DocumentUpload(IEnumerable<DocumentEntity> context)
        {
            var documents = context.ToArray();
            if (documents.OnlyOne())
            {
                var selectedDocument = documents.First();
                // A single document without content triggers a warning and an early return, so no
                // dialog opens and nothing is logged.
                if (selectedDocument.Content == null)
                {
                    var notValidContent = Environment.NewLine + selectedDocument;
                    _uiApplicationServiceWin.ShowWarning(Resources.Documents_CantOpen_ContentIsEmpty.FormatStr(notValidContent));
                    return;
                }

                using (var dialog = new SaveFileDialog())
                {
                    // Trim('.') strips the dot from FileInfo's extension. If the content's
                    // extension is empty, the name's own extension is used. A suffix is added only
                    // when the name has no extension or a different one. Examples: "report.pdf"
                    // with "pdf" stays "report.pdf"; "report" with "docx" becomes "report.docx";
                    // "report.txt" with "pdf" becomes "report.txt.pdf".
                    var originalExtension = new FileInfo(selectedDocument.Name).Extension.Trim('.');
                    var extension = selectedDocument.Content.Extension;
                    if (extension.IsNullOrEmpty())
                        extension = originalExtension;
                    dialog.FileName = selectedDocument.Name + (originalExtension.IsNullOrEmpty() || originalExtension != extension ? "." + extension : "");
                    dialog.CheckFileExists = false;
                    dialog.CheckPathExists = false;
                    dialog.Title = Resources.Dialogs_SaveFileCaption;
                    dialog.InitialDirectory = _configurationService.UploadDirectory;
                    dialog.RestoreDirectory = true;
                    // The first filter entry limits the list to the chosen extension and the
                    // second shows all files; FilterIndex is 1-based, so the first entry is
                    // selected.
                    dialog.Filter = $"Файлы {extension} (*.{extension})|*.{extension}|All files (*.*)|*.*";
                    dialog.FilterIndex = 1;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        var fileName = dialog.FileName;
                        await WpfFileHelper.SaveFile(fileName, selectedDocument.Content, _longOperationExecutor, _uiApplicationServiceWin);
                        // The folder of the saved file is stored in configuration and becomes the
                        // dialog's InitialDirectory on the next single download.
                        _configurationService.UploadDirectory = Path.GetDirectoryName(fileName);
                    }
                }

                // Log
                var message = LogMessage.GetMessage(selectedDocument.Name, DocumentManagerActivityType.DocumentDownload);
                // Runs after the dialog closes, whichever button was pressed.
                _modelLogService.AddLogAction(LogAction.DocumentViewinig, selectedDocument, message);
            }
            else
            {
                using (var directoryDialog = new FolderBrowserDialog())
                {
                    directoryDialog.Description = Resources.Documents_UploadDirectoryDialogText;
                    directoryDialog.RootFolder = Environment.SpecialFolder.Desktop;
                    directoryDialog.ShowNewFolderButton = true;
                    if (directoryDialog.ShowDialog() == DialogResult.OK)
                    {
                        var directoryPath = directoryDialog.SelectedPath;
                        // SaveFiles runs inside the long operation with an indeterminate status;
                        // the lambda returns 0 as the executor's result value.
                        await _longOperationExecutor.ExecuteTaskAsync(async (ILongOperationStatusUpdate status) =>
                        {
                            status.Title = Resources.DownloadingFile;
                            status.Indeterminate = true;
                            await SaveFiles(directoryPath, documents);
                            return 0;
                        });                        
                    }                
                }
            }
        }

        /// <summary>
        /// Warns once about documents without content, then handles the rest one by one. For each
        /// it builds a full path, skips paths outside the chosen folder, asks before overwriting,
        /// loads the bytes and starts a write without awaiting it. All writes are awaited together
        /// at the end. streams maps each open file stream to its write task; runStreams maps each
        /// path to its stream, so a second document with the same path replaces the first one's
        /// stream.
        /// </summary>
        public async Task SaveFiles(string directoryPath, DocumentEntity[] documents)
        {
            var len = documents.Length;
            var streams = new Dictionary<FileStream, Task>(len);
            var runStreams = new Dictionary<string, FileStream>(len);

            var notValidDocuments = documents.Where(doc => doc.Content == null).ToArray();
            if (notValidDocuments.Any())
            {
                var notValidContent = Environment.NewLine
                                  + string.Join(Environment.NewLine, notValidDocuments.Select(d => d.ToString()));
                _uiApplicationServiceWin.ShowWarning(Resources.Documents_CantOpen_ContentIsEmpty.FormatStr(notValidContent));
            }

            foreach (var document in documents)
            {
                if (document.Content != null)
                {
                    // With folder "C:\Out", the name "a.txt" gives "C:\Out\a.txt". The name
                    // "..\a.txt" resolves to "C:\a.txt", fails IsInsideDirectory and is skipped
                    // without a message.
                    var pathName = Path.GetFullPath(Path.Combine(directoryPath, document.Name));
                    if (!IsInsideDirectory(directoryPath, pathName))
                        continue;
                    // A missing file is written directly; an existing one is written only if the
                    // user answers Yes, and No leaves it untouched.
                    var result = !File.Exists(pathName);

                    if (!result)
                    {
                        if (_uiApplicationServiceWin.ShowMessageDialog(
                                string.Format(Dalritor.Common.Resource.Properties.Resources.Dialogs_ReplaceExistingFileWarning, document.Name), Dalritor.Common.Resource.Properties.Resources.Dialogs_SaveFileCaption,
                                ButtonsType.YesNo, IconType.Question) == DalritorDialogResult.Yes)
                        {
                            result = true;
                        }
                    }

                    if (result)
                    {
                        // When the same path came up earlier in this call, that stream is closed
                        // and its task dropped from streams, so Task.WhenAll no longer waits on
                        // it. The new stream then recreates the file.
                        if (runStreams.ContainsKey(pathName))
                        {
                            runStreams[pathName].Close();
                            streams.Remove(runStreams[pathName]);
                            runStreams.Remove(pathName);
                        }

                        var fileBytes = await WpfFileHelper.LoadAsync(document.Content, _uiApplicationServiceWin);
                        // If LoadAsync returns null, nothing is written or logged for that
                        // document.
                        if (fileBytes != null)
                        {
                            // FileMode.Create truncates or creates the file, and useAsync opens it
                            // for asynchronous I/O. The write task is stored rather than awaited,
                            // so writes overlap while later documents load.
                            var stream = new FileStream(pathName, FileMode.Create, FileAccess.Write,
                                FileShare.None, bufferSize: 4096, useAsync: true);
                            var task = stream.WriteAsync(fileBytes, 0, fileBytes.Length);

                            streams.Add(stream, task);
                            runStreams.Add(pathName, stream);
                            var message = LogMessage.GetMessage(document.Name, DocumentManagerActivityType.DocumentDownload);
                            _modelLogService.AddLogAction(LogAction.DocumentViewinig, document, message);
                        }
                    }
                }
            }

            // Wait for the completion of all the streams
            await Task.WhenAll(streams.Values);
            foreach (var file in streams)
            {
                file.Key.Close();
            }
        }

        private static bool IsInsideDirectory(string directoryPath, string fullPath)
        {
            // Normalises the folder and ends it with exactly one separator, so "C:\Out" and
            // "C:\Out\" both become "C:\Out\". The trailing separator stops "C:\Outside\a.txt"
            // from matching. The comparison ignores case.
            var basePath = Path.GetFullPath(directoryPath)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Warns about documents without content, then asks the file edit service to open each of
        /// the rest; nothing is logged here.
        /// </summary>
        public void DocumentOpen(IEnumerable<DocumentEntity> context)
        {
            var documents = context.ToArray();
            var notValidDocuments = documents.Where(doc => doc.Content == null).ToArray();
            if (notValidDocuments.Any())
            {
                var notValidContent = Environment.NewLine
                                      + string.Join(Environment.NewLine, notValidDocuments.Select(d => d.ToString()));
                _uiApplicationServiceWin.ShowWarning(Resources.Documents_CantOpen_ContentIsEmpty.FormatStr(notValidContent));
            }

            var validDocuments = documents.Where(doc => doc.Content != null).ToArray();
            foreach (var validDocument in validDocuments)
                _fileEditService.OpenFile(validDocument.Content);
        }

        /// <summary>
        /// Warns about documents without content, then prints the rest inside a long operation with
        /// an indeterminate status. PrintDocuments receives the log service. A FileStorageException
        /// is shown as an error and the operation still returns 0; other exceptions are not caught
        /// here.
        /// </summary>
        public async void Print(IEnumerable<DocumentEntity> context)
        {
            var documents = context.ToArray();
            var notValidDocuments = documents.Where(doc => doc.Content == null).ToArray();
            if (notValidDocuments.Any())
            {
                var notValidContent = Environment.NewLine
                                      + string.Join(Environment.NewLine, notValidDocuments.Select(d => d.ToString()));
                _uiApplicationServiceWin.ShowWarning(Resources.Documents_CantOpen_ContentIsEmpty.FormatStr(notValidContent));
            }
            
            await _longOperationExecutor.ExecuteTaskAsync(async (ILongOperationStatusUpdate status) =>
            {
                status.Title = Resources.DownloadingFile;
                status.Indeterminate = true;
                try
                {
                    await documents.Where(doc => doc.Content != null).PrintDocuments(_modelLogService);
                }
                catch (FileStorageException ex)
                {
                    _uiApplicationServiceWin.ShowError(ex.Message);
                }
                return 0;
            });
        }

    }
}
