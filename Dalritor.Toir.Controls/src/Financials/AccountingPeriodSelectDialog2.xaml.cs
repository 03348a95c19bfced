/*
 * Lets the user pick an accounting period and then close or open it, with the mode fixed when the
 * view model is created. The window sizes itself and, on OK, awaits the view model's DoExecute
 * before closing. Closing runs inside a long operation: write-offs for account 97 are inserted for
 * the period, skipped operations are logged, then the period is closed and a next one is
 * generated. Opening first asks for confirmation, then deletes those write-offs and reopens the
 * period. If the insert or delete step fails, ClosePeriod or OpenPeriod is not called and an error
 * entry is logged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DevExpress.Xpf.Core;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Toir.Entities.Controllers.Financials;
using Dalritor.Toir.Entities.Financials;
using Dalritor.Toir.Entities.Log;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.Financials
{
    public partial class AccountingPeriodSelectDialog2 : DXWindow
    {
        public AccountingPeriodSelectDialog2()
        {
            InitializeComponent();
            // Height and MaxHeight both get 30% of the primary screen height, and the same for
            // width, so the window cannot grow beyond that size.
            Height = MaxHeight = SystemParameters.PrimaryScreenHeight * 0.3;
            Width = MaxWidth = SystemParameters.PrimaryScreenWidth * 0.3;
        }

        private AccountingPeriodSelectViewModel2 GetViewModel()
        {
            // DataContext must hold an AccountingPeriodSelectViewModel2 before OK is clicked; any
            // other type makes this cast throw.
            return (AccountingPeriodSelectViewModel2) DataContext;
        }

        private async void OK_OnClick(object sender, RoutedEventArgs e)
        {
            // The window is closed with DialogResult true after DoExecute completes; its returned
            // bool is not checked here.
            await this.GetViewModel().DoExecute();
            DialogResult = true;
        }
    }


    //Period selector window
    public class AccountingPeriodSelectViewModel2 : ViewModelBase
    {
        private readonly IUIApplicationService _uiService;
        private readonly ILogService _logService;
        private readonly IFinancialsController _controller;
        private OtchetnijPeriod _selectedPeriod;
        private readonly bool _isCloseOperation;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IConfigurationService _configurationService;

        public AccountingPeriodSelectViewModel2(IUIApplicationService uiService, ILogService logService,
            ISecurityService securityService, IEntityManager entityManager, IFinancialsController financialsController,
            OtchetnijPeriod selectedPeriod, bool isCloseOperation, ILongOperationExecutor longOperationExecutor,
            IConfigurationService configurationService)
        {
            _uiService = uiService;
            _logService = logService;
            _isCloseOperation = isCloseOperation;
            _controller = financialsController;
            _longOperationExecutor = longOperationExecutor;
            _configurationService = configurationService;

            // A close operation offers the periods in the Open stage, and an open operation offers
            // the Closed ones.
            IEnumerable<OtchetnijPeriod> periods = isCloseOperation
                ? _controller.GetPeriods(AccountingPeriodStages.Open)
                : _controller.GetPeriods(AccountingPeriodStages.Closed);

            OperatingPeriods = new ObservableList<OtchetnijPeriod>(periods);
            // The preselected period is set even if it is not among the offered periods.
            SelectedValue = selectedPeriod;
            //Описание окна

            Title = isCloseOperation ? "Закрытие отчетного периода" : "Открытие отчетного периода";
        }

        public string Title { get; }

        /// <summary>
        /// Recomputed on each read; the SelectedValue setter raises its change by name.
        /// </summary>
        public bool CanOperatePeriod => this.SelectedValue != null;


        public ObservableList<OtchetnijPeriod> OperatingPeriods { get; }

        public OtchetnijPeriod SelectedValue
        {
            get { return _selectedPeriod; }
            set
            {
                if (SetPropertyValue(ref _selectedPeriod, value, nameof(SelectedValue)))
                {
                    OnPropertyChanged("CanOperatePeriod");
                }
            }
        }

        //Функции для кнопки ОК
        public async Task<bool> DoExecute()
        {
            // The mode chosen in the constructor picks the operation; DoClose returns false when
            // the insert fails, DoOpen when the user declines or the delete fails.
            if (_isCloseOperation)
            {
                return await DoClose();
            }

            return await DoOpen();
        }


        //Закрытие/Открытие отчетного периода
        private async Task<bool> DoClose()
        {           
            // The work runs through ILongOperationExecutor, which supplies the status object for
            // the progress title; the lambda's bool becomes this method's result.
            return await _longOperationExecutor.ExecuteTaskAsync((status) =>
            {
                // The configured UI culture is applied to the thread that runs the operation
                // before any work starts.
                Thread.CurrentThread.CurrentUICulture = _configurationService.UICulture;
                status.Title = $@"Закрытие отчетного периода {SelectedValue}";
                status.Indeterminate = true;
                // The write-off data is inserted before the period is closed; if the insert fails,
                // the period is neither closed nor followed by a generated next period.
                if (_controller.InsertChargeOff97AccountReportData(SelectedValue, out int operationsCount,
                        out IEnumerable<FinansovayaOperaciya> unprocessedOperations))
                {
                    _logService.AddLogAction(LogAction.Custom, ToirLogMessage.GetMessage(ToirLogAction.InsertChargeOff97AccountReportData, ToirLogActionStage.Finish));

                    _logService.AddLogAction(LogAction.Custom, $"Обработано {operationsCount} финансовых операций по ТОиР.");
                
                    // Each operation the insert skipped gets its own log line naming the object
                    // and its Uid.
                    unprocessedOperations.ForEach(oper => _logService.AddLogAction(LogAction.Custom,
                        $@"Операция ""{oper.Name}"" не была обработана при списании, так как у объекта ""{oper._Izdelie}"" (UID=""{oper._Izdelie.Uid}"") не был задан ресурс или он был установлен в 0."));

                    _controller.ClosePeriod(SelectedValue);
                
                    // GenerateNextPeriod may return false; only a true result is logged, and the
                    // generated period itself is not used here.
                    if (_controller.GenerateNextPeriod(SelectedValue, out var newPeriod))
                    {
                        _logService.AddLogAction(LogAction.Custom,
                            $"Сгенерирован следующий по отношению к {SelectedValue} отчетный период.");
                    }

                    _logService.AddLogAction(LogAction.Custom,
                        string.Format(ToirLogMessage.GetMessage(ToirLogAction.CloseAccountingPeriod, ToirLogActionStage.Finish),
                            SelectedValue));
                
                    return true;
                }
                
                _logService.AddLogAction(LogAction.Custom, ToirLogMessage.GetMessage(ToirLogAction.InsertChargeOff97AccountReportData, ToirLogActionStage.Error));
            
                return false;
            });
        }

        private async Task<bool> DoOpen()
        {
            // The start entry is written before the confirmation, so a No answer leaves a start
            // entry without a matching finish.
            _logService.AddLogAction(LogAction.Custom, ToirLogMessage.GetMessage(ToirLogAction.OpenAccountingPeriod, ToirLogActionStage.Start)); 
            
            // Continuing deletes the period's write-offs, so only an explicit Yes goes on.
            var result = _uiService.ShowMessageDialog("Все списания 97 счета за выбранный отчетный период будут удалены. Продолжить выполнение операции?", "Внимание!", ButtonsType.YesNo, IconType.Question);

            if (result != DalritorDialogResult.Yes)
            {
                return false;
            }

            // Reached only after an explicit Yes; the prompt is shown before the long operation
            // starts.
            return await _longOperationExecutor.ExecuteTaskAsync((status) =>
            {
                status.Title = $@"Открытие отчетного периода {SelectedValue}";
                status.Indeterminate = true;

                // Deleting the write-offs comes first; OpenPeriod is called only when the delete
                // reports success, otherwise an error entry is logged and false returned.
                if (_controller.DeleteChargeOff97AccountReportData(SelectedValue))
                {
                    _logService.AddLogAction(LogAction.Custom,
                        ToirLogMessage.GetMessage(ToirLogAction.DeleteChargeOff97AccountReportData, ToirLogActionStage.Finish));

                    _controller.OpenPeriod(SelectedValue);
                    
                     _logService.AddLogAction(LogAction.Custom, string.Format(ToirLogMessage.GetMessage(ToirLogAction.OpenAccountingPeriod, ToirLogActionStage.Finish),
                            SelectedValue));
                    
                    return true;
                }
                
                _logService.AddLogAction(LogAction.Custom,
                    ToirLogMessage.GetMessage(ToirLogAction.DeleteChargeOff97AccountReportData, ToirLogActionStage.Error));
                
                return false;
            });
        }
    }
    
}
