/*
 * Opens attached files through a temporary copy and, for edits, reports later saves of that copy
 * to subscribers. Every open saves the file to a temp path and starts that path as a process.
 * Edits also register the temp file in _openFiles and put a FileSystemWatcher on it. On a change,
 * OnChanged compares write time and bytes with the recorded version. NotifyDocumentChanged then
 * pushes an UnsavedAttachedFile to observers and replaces the entry with a new one chained to the
 * old.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Files;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Logging;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Helpers;

namespace Dalritor.Wpf.Controls.Documents
{
    public class FileEditService: IFileEditService
    {
        /// <summary>
        /// Entry for one opened temp file, holding its path, the attached file it came from and the
        /// write time recorded for it. It is both observable and observer, so a newer entry can
        /// forward notifications through it.
        /// </summary>
        class DocumentTempFileData : IObservable<IAttachedFile>, IObserver<IAttachedFile>
        {
            public string TempFilePath { get; }
            public IAttachedFile FileSource { get; }
            public DateTime LastChangeDateTime { get; }

            #region IObservable implementation

            private readonly object _lock;
            private readonly List<Subscription> _subscriptions;

            /// <summary>
            /// A subscription adds itself to the owner's list when created and removes itself on
            /// Dispose, both under the owner's lock.
            /// </summary>
            private class Subscription : IDisposable
            {
                public IObserver<IAttachedFile> Observer { get; }
                private readonly DocumentTempFileData _owner;

                public Subscription(DocumentTempFileData owner, IObserver<IAttachedFile> observer)
                {
                    if (observer == null)
                        throw new ArgumentNullException("observer");
                    _owner = owner;

                    Observer = observer;
                    lock (_owner._lock)
                        _owner._subscriptions.Add(this);
                }

                public void Dispose()
                {
                    lock (_owner._lock)
                    {
                        _owner._subscriptions.Remove(this);
                    }
                }
            }

            #endregion
            
            public DocumentTempFileData(string tempFilePath, IAttachedFile fileSource, DateTime lastChangeDateTime) 
            {
                TempFilePath = tempFilePath;
                FileSource = fileSource;
                LastChangeDateTime = lastChangeDateTime;

                _lock = new object();
                _subscriptions = new List<Subscription>();
            }

            #region IObserver implementation

            public void OnNext(IAttachedFile newFile)
            {
                // Observers are called under the lock, over a copy of the list, so an observer may
                // dispose its own subscription from OnNext.
                lock (_lock)
                    foreach (var s in _subscriptions.ToArray())
                        s.Observer.OnNext(newFile);
            }

            public void OnError(Exception exception)
            {
                lock (_lock)
                    foreach (var s in _subscriptions)
                        s.Observer.OnError(exception);
            }

            public void OnCompleted()
            {
                lock (_lock)
                    foreach (var s in _subscriptions)
                        s.Observer.OnCompleted();
            }

            #endregion

            public IDisposable Subscribe(IObserver<IAttachedFile> observer)
            {
                return new Subscription(this, observer);
            }
        }

        private readonly IConfigurationService _configurationService;
        private readonly IFileTable _fileTable;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ILogger _logger;
        /// <summary>
        /// Maps each temp file path to its current entry; a path edited twice shares one entry, so
        /// earlier subscribers keep receiving changes.
        /// </summary>
        private readonly Dictionary<string, DocumentTempFileData> _openFiles = new Dictionary<string, DocumentTempFileData>();
        private readonly object _openFilesLock = new object();

        public FileEditService(IConfigurationService configurationService, IFileTable fileTable, ILongOperationExecutor longOperationExecutor,
            IUIApplicationService uiApplicationService, ITypedLogger<FileEditService> logger)
        {
            _configurationService = configurationService;
            _fileTable = fileTable;
            _longOperationExecutor = longOperationExecutor;
            _uiApplicationService = uiApplicationService;
            _logger = logger.Instance;
        }

        public async void OpenFile(IAttachedFile document)
        {
            // The returned entry is discarded; plain opening neither watches the file nor hands
            // out an observable.
            await OpenFile(document, watchChanges: false);
        }

        public async Task<IObservable<IAttachedFile>> EditFile(IAttachedFile document)
        {
            return await OpenFile(document, watchChanges: true);
        }

        private async Task<IObservable<IAttachedFile>> OpenFile(IAttachedFile document, bool watchChanges)
        {
            if (document == null) throw new ArgumentNullException("document");

            var fileData = await SaveTempDocument(document);

            try
            {
                // Подписка на события изменения временного файла, если их еще нет
                var tempFile = new Process { StartInfo = { FileName = fileData.TempFilePath } };
                // A Win32Exception from starting the process is only logged, and the entry is
                // still returned below.
                tempFile.Start();

                if (watchChanges)
                {
                    // When the path is already tracked, its existing entry is kept and the freshly
                    // saved one is dropped, so every caller subscribes to the same observable.
                    if (!_openFiles.ContainsKey(fileData.TempFilePath))
                    {
                        _openFiles.Add(fileData.TempFilePath, fileData);
                    }
                    else
                    {
                        fileData = _openFiles[fileData.TempFilePath];
                    }

                    // Создание FileSystemWatcher для слежения за временным файлом
                    var fileWatcher = new FileSystemWatcher
                    {
                        Path = Path.GetTempPath(),
                        NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName,
                        Filter = Path.GetFileName(fileData.TempFilePath)
                    };

                    fileWatcher.Changed += (sender, e) => OnChanged(sender, e, e.FullPath);
                    // For a rename, the old path is used when it is tracked, so OnChanged finds
                    // the entry under its original key.
                    fileWatcher.Renamed += (sender, e) => OnChanged(sender, e, _openFiles.ContainsKey(e.OldFullPath)? e.OldFullPath: e.FullPath);

                    fileWatcher.EnableRaisingEvents = true;
                }
            }
            catch (Win32Exception e)
            {
                _logger.Error("{0}: {1}", Dalritor.Common.Resource.Properties.Resources.Document_OpenFileExceptionText, e.Message);
            }
            return fileData;
        }

        private async void OnChanged(object sender, FileSystemEventArgs e, string fullPath)
        {
            try
            {
                // для того, чтобы следить только за одним изменением временного файла, подавляем повторные вызовы метода
                ((FileSystemWatcher)sender).EnableRaisingEvents = false;

                // This blocks the watcher's event thread for one second before the file is read.
                System.Threading.Thread.Sleep(1000);

                var sourceFileLastChangeDateTime = _openFiles[fullPath].LastChangeDateTime;
                var newFileLastChangeDateTime = (new FileInfo(fullPath)).LastWriteTime;

                var newFile = ReadFile(fullPath);
                var oldFile = await _openFiles[fullPath].FileSource.LoadAsync();

                // Observers are notified only when both the write time differs from the recorded
                // one and the bytes differ from the source content. For example, saving without
                // edits changes the time but fails the byte check.
                if ((e.ChangeType.In(WatcherChangeTypes.Changed, WatcherChangeTypes.Renamed))
                    && (sourceFileLastChangeDateTime != newFileLastChangeDateTime) && (!oldFile.SequenceEqual(newFile)))
                { 
                    NotifyDocumentChanged(fullPath);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("{0}", ex);
            }
            finally
            {
                ((FileSystemWatcher)sender).EnableRaisingEvents = true;
            }
        }

        private byte[] ReadFile(string fileName)
        {
            byte[] fileContents;

            // ReadWrite sharing lets the file be read while the external application still holds
            // it open.
            using (FileStream sourceStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (BinaryReader reader = new BinaryReader(sourceStream))
                { fileContents = reader.ReadBytes((int)sourceStream.Length); }
            }

            return fileContents;
        }

        // ReSharper disable once ParameterOnlyUsedForPreconditionCheck.Local
        private async Task<DocumentTempFileData> SaveTempDocument(IAttachedFile file)
        {
            var tmpFileName = FileHelper.GetTempFileName(file);

            // If saving produced no file, the recorded time stays the default DateTime, so any
            // later write time counts as different.
            var fileCreationDateTime = new DateTime();
            await WpfFileHelper.SaveFile(tmpFileName, file, _longOperationExecutor, _uiApplicationService);
            if (File.Exists(tmpFileName))
            {
                fileCreationDateTime = (new FileInfo(tmpFileName)).LastWriteTime;

            }

            return new DocumentTempFileData(tmpFileName, file, fileCreationDateTime);
        }

        private void NotifyDocumentChanged(string sourceFileFullPath)
        {
            lock (_openFilesLock)
            {
                var sourceFile = _openFiles[sourceFileFullPath];
                Thread.CurrentThread.CurrentUICulture = _configurationService.UICulture;
                var newFile = ReadFile(sourceFileFullPath);

                var fileCreationDateTime = (new FileInfo(sourceFileFullPath)).LastWriteTime;

                var unsavedFile = new UnsavedAttachedFile(sourceFile.FileSource.Name, sourceFile.FileSource.Extension,
                    sourceFile.FileSource.MimeType, newFile, _fileTable);

                sourceFile.OnNext(unsavedFile);

                // The new entry records this write time and the new content as its source, so the
                // next save is compared against what was just reported.
                var nextFileData = new DocumentTempFileData(sourceFileFullPath, unsavedFile, fileCreationDateTime);
                // The old entry subscribes to the new one, so its observers keep getting later
                // versions; a third save flows new entry, then old entry, then the original
                // observer.
                nextFileData.Subscribe(sourceFile);
                // Replacing the entry under the same key lets later OnChanged calls find the
                // newest version.
                _openFiles[sourceFileFullPath] = nextFileData;
            }
        }
    }
}
