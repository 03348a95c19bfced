/*
 * Lets the user edit an attached file in an external application and take back the saved result.
 * EditFile gets the file, has the file edit service open it with change watching, logs the opening
 * and subscribes a FileModifiedObserver. Each reported change is marshalled to the dispatcher
 * captured in EditFile. There the user must confirm before the new version goes to the setter and
 * is logged as an update.
 */
using System;
using System.Windows.Threading;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.Service;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.Documents
{
    public static class FileEditHelper
    {
        /// <summary>
        /// Receives new file versions from the edit service; errors and completion are ignored.
        /// </summary>
        private class FileModifiedObserver: IObserver<IAttachedFile>
        {
            private readonly Action<IAttachedFile> _fileSetter;
            private readonly Dispatcher _dispatcher;
            private readonly IUIApplicationService _uiApplicationService;
            private readonly IModelLogService _modelLogService;

            public FileModifiedObserver(Action<IAttachedFile> fileSetter, Dispatcher dispatcher, 
                IUIApplicationService uiApplicationService, IModelLogService modelLogService)
            {
                _fileSetter = fileSetter;
                _dispatcher = dispatcher;
                _uiApplicationService = uiApplicationService;
                _modelLogService = modelLogService;
            }

            public void OnNext(IAttachedFile value)
            {
                // Notifications can arrive on a file-watcher thread, so the prompt and the setter
                // run on the stored dispatcher.
                _dispatcher.BeginInvoke(new Action(() =>
                {
                    var fileName = $"{value.Name}.{value.Extension}";
                    var dialogResult = _uiApplicationService.ShowMessageDialog($"Файл {fileName} отредактирован во внешнем приложении. Загрузить новую версию?", 
                        "Файл обновлён", Dalritor.Core.Components.ButtonsType.OkCancel);
                    // Cancel leaves the stored file as it was; only OK passes the new version on
                    // and logs an update.
                    if (dialogResult == Dalritor.Core.Components.DalritorDialogResult.OK)
                    {
                        _fileSetter(value);

                        var logMessage = LogMessage.GetMessage(fileName, DocumentManagerActivityType.UpdateDocument);
                        _modelLogService.AddLogAction(LogAction.Document, logMessage);
                    }
                }));
            }

            public void OnError(Exception error)
            {

            }

            public void OnCompleted()
            {
            }
        }

        /// <summary>
        /// сохраняет файл на диск, открывает во внешнем приложении, при сохранении документа во внешнем приложении 
        /// после подтверждения пользователя передаёт новую версию в метод fileSetter
        /// </summary>
        public static async void EditFile(Func<IAttachedFile> fileGetter, Action<IAttachedFile> fileSetter, IFileEditService fileEditService,
            IModelLogService modelLogService, IUIApplicationService uiApplicationService)
        {
            var fileValue = fileGetter();
            // A null file means there is nothing to edit, so nothing is opened or logged.
            if (fileValue == null)
            {
                return;
            }

            var observer = await fileEditService.EditFile(fileValue);
            
            var message = LogMessage.GetMessage(fileValue.Name + "."+fileValue.Extension, DocumentManagerActivityType.OpenDocument);
            modelLogService.AddLogAction(LogAction.Document, message);

            // Dispatcher.CurrentDispatcher is read after the await, on the thread the method
            // resumed on, and that dispatcher later runs the confirmation prompt.
            observer.Subscribe(new FileModifiedObserver(fileSetter, Dispatcher.CurrentDispatcher,
                uiApplicationService, modelLogService));
        }

    }
}
