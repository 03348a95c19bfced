/*
 * Recalculates, as one maintenance task, every property that is computed on save. Execute logs the
 * start and asks for yes/no confirmation. On any answer other than Yes it logs the cancellation
 * and stops. Otherwise the recalculation runs through the long-operation executor, the finish is
 * logged, and a SqlException is shown to the user as an error message. After a success or a
 * handled SQL error, the UI service is disconnected.
 */
using System.Data.SqlClient;
using System.Globalization;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.DataStruct.Commands
{
    /// <summary>
    /// Команда выполнения массового пересчета вычисляемых при сохранении свойств (стоит в меню "Обслуживание")
    /// </summary>
    [SecurityCommand("update_all_calculated", DescriptionResourceName = "UpdateAllCalculatedCommand_Caption")]
    public class UpdateAllCalculatedCommand : SecurableCommandWithoutUI
    {
        #region Поля   

        /// <summary>
        /// Services injected through the constructor, set only there and used by Execute.
        /// </summary>
        private readonly IStructureProvider _baseStructureProvider;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IModelLogService _modelLogService;
        private readonly IUIApplicationService _uiService;
        #endregion

        #region Конструктор объекта UpdateAllCalculatedCommand.

        /// <summary>
        /// Инициализация объекта UpdateAllCalculatedCommand.    
        /// </summary>        
        public UpdateAllCalculatedCommand(ISecurityService securityService, IStructureProvider baseStructureProvider, ILongOperationExecutor longOperationExecutor, IModelLogService modelLogService, IUIApplicationService uiService) 
            : base(securityService)         
        {
            _baseStructureProvider = baseStructureProvider;
            _longOperationExecutor = longOperationExecutor;
            _modelLogService = modelLogService;
            _uiService = uiService;
        }
        #endregion        

        #region Методы

        /// <summary>
        /// Запуск пересчета вычисляемых свойств.    
        /// </summary>
        public override async void Execute()
        {
            _modelLogService.AddLogAction(LogAction.Execute, string.Format(Resources.Operation_Start, Resources.update_all_calculated));
            // Any dialog result other than Yes is treated as a cancel, so nothing is recalculated
            // and the connection is kept.
            var dialogResult = _uiService.ShowMessageDialog("После выполнения команды СТАР будет перезапущен. Продолжить?", Resources.Warning, ButtonsType.YesNo, IconType.Question);
            if (dialogResult != DalritorDialogResult.Yes)
            {
                _modelLogService.AddLogAction(LogAction.Execute, string.Format(Resources.Operation_UserCancelled, Resources.update_all_calculated));
                return;
            }             
            
            try
            {
                // The whole recalculation runs inside the executor's task. Awaiting it returns
                // control to the UI thread while it runs, and the lambda's true result is
                // discarded.
                await _longOperationExecutor.ExecuteTaskAsync(status =>
                {
                    // No progress count is available for the recalculation, so the status only
                    // shows an indeterminate bar under the operation title.
                    status.Indeterminate = true;
                    status.Title = Resources.update_all_calculated;

                    _baseStructureProvider.UpdateAllCalcultaedProperties();

                    return true;
                });
                _modelLogService.AddLogAction(LogAction.Execute, string.Format(Resources.Operation_Finish, Resources.update_all_calculated));
            }
            catch (SqlException ex)
            {
                var message = ex.Message;
                // The message is replaced only when the UI culture is ru-RU and the SQL text
                // starts with the timeout prefix. Every other message is shown unchanged.
                if (Equals(System.Threading.Thread.CurrentThread.CurrentUICulture, CultureInfo.GetCultureInfo("ru-ru")) &&
                    message.StartsWith("Timeout expired."))
                {
                    message = "Время ожидания истекло до завершения операции или сервер не отвечает.";
                }

                _uiService.ShowMessage(message, "Пересчета вычисляемых при сохранении свойств", ButtonsType.Ok, IconType.Error);
            }

            // This line runs after a success and after a caught SqlException. The cancel path has
            // already returned, so it never reaches the disconnect.
            _uiService.Disconnect();

        }      
        #endregion
    }
}
