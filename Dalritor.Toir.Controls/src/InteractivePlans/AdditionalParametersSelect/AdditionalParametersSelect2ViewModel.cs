/*
 * View model for a wizard page that collects extra filters for selecting planned work. The
 * constructor fills the option lists from enum descriptions and from the controller. Each Selected
 * property reads from and writes straight to the Parameters2Model passed in. The setters for kinds
 * of operations, process stages and start-date status raise a change notice for CanMoveForward, so
 * the wizard re-checks whether it may go on after each change. CanMoveForward needs all three of
 * those selections to be non-empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Toir.Controls.InteractivePlans.SchedulerWizardPage;
using Dalritor.Toir.Entities.Controllers.InteractivePlans;
using Dalritor.Toir.Entities.Models.InteractivePlans;
using Dalritor.Toir.Entities.Planning;

namespace Dalritor.Toir.Controls.InteractivePlans.AdditionalParametersSelect
{
    /// <summary>
    /// Класс-источник данных для формы выбора параметров
    /// </summary>
    class AdditionalParametersSelect2ViewModel : SchedulerWizardPageViewModel
    {
        public AdditionalParametersSelect2ViewModel(Parameters2Model model, IInteractivePlan2Controller controller)
        {
            _parametersModel = model;

            ViewTypeSource = new ObservableCollection<ValueDescription<SchedulerViewTypeEnum>>(EnumHelper.GetAllValuesAndDescriptions<SchedulerViewTypeEnum>(true));

            KindsOfOperationsSource = new ObservableCollection<KindsOfOperationsViewModel>(
                controller
                    .GetKindsOfOperationsSource()
                    .Select(k => new KindsOfOperationsViewModel(k)));

            GroupsOfToirObjectsSource = new ObservableCollection<string>(controller.GetGroupsOfToirObjectsSource());

            ProcessStageSouce = new ObservableCollection<string>(controller.GetProcessStagesSource());

            StartDateStatusSource = new ObservableCollection<ValueDescription<StartDateStatusEnum>>(EnumHelper.GetAllValuesAndDescriptions<StartDateStatusEnum>(true));
            // This is a deferred LINQ projection over StartDateStatusSource, so it is evaluated
            // again on every read of SelectedStartDateStatus.
            _startDateStatusEnumValues = StartDateStatusSource.Select(vm => vm.Value);

        }

        #region Поля и константы

        #region Коллекции

        /// <summary>
        /// Список строковых коллекций для рабочих мест
        /// </summary>
        public ObservableCollection<string> ProcessStageSouce { get; }

        /// <summary>
        /// Коллекция коллекций для ТОиР объектов
        /// </summary>
        public ObservableCollection<string> GroupsOfToirObjectsSource { get; }

        /// <summary>
        /// Коллекция видов работ
        /// </summary>
        public ObservableCollection<KindsOfOperationsViewModel> KindsOfOperationsSource { get; }

        /// <summary>
        /// Вид отображения календаря
        /// </summary>
        public ObservableCollection<ValueDescription<SchedulerViewTypeEnum>> ViewTypeSource { get; }

        private readonly IEnumerable<StartDateStatusEnum> _startDateStatusEnumValues;
        public ObservableCollection<ValueDescription<StartDateStatusEnum>> StartDateStatusSource { get; }

        #endregion //Коллекции

        /// <summary>
        /// All selections live in this shared model, so the view model keeps no copy of its own,
        /// and every change shows at once in the model.
        /// </summary>
        private readonly Parameters2Model _parametersModel;

        #endregion //Поля и константы

        #region Публичные свойства

        /// <summary>
        /// Начальная дата интервала
        /// </summary>
        public DateTime StartDate
        {
            get { return _parametersModel.StartDateTime; }
            set
            {
                _parametersModel.StartDateTime = value;
                // Keeps StartDate no later than EndDate. For example, with EndDate on the 5th,
                // setting StartDate to the 10th moves EndDate to the 10th. EndDate's own check
                // (10th < 10th) is then false, so the two setters do not call each other again.
                if (value > EndDate)
                    EndDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Конечная дата интервала
        /// </summary>
        public DateTime EndDate
        {
            get { return _parametersModel.Date; }
            set
            {
                _parametersModel.Date = value;
                // This mirrors the StartDate setter. Setting EndDate before StartDate pulls
                // StartDate back to the same day.
                if (value < StartDate)
                    StartDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Вид календаря
        /// </summary>
        public SchedulerViewTypeEnum SelectedViewType
        {
            get { return _parametersModel.ViewType; }
            set { _parametersModel.ViewType = value; }
        }

        /// <summary>
        /// Выбранные виды работ
        /// </summary>
        public List<object> SelectedKindsOfOperations
        {
            // The list is rebuilt on every read by filtering the source by membership in the
            // model. Its order therefore follows the source, and model entries with no matching
            // source item are left out.
            get { return KindsOfOperationsSource.Where(kindVm => _parametersModel.KindsOfOperationsSets.Contains(kindVm.Item)).ToList<object>(); }
            set
            {
                // Clear followed by AddRange replaces the whole stored set with the editor's
                // current selection.
                _parametersModel.KindsOfOperationsSets.Clear();
                _parametersModel.KindsOfOperationsSets.AddRange(value.Cast<KindsOfOperationsViewModel>().Select(vm => vm.Item));
                OnPropertyChanged("CanMoveForward");
            }
        }

        /// <summary>
        /// Выбранные коллекции для ТОиР объектов
        /// </summary>
        public List<object> SelectedGroupsOfToirObjects
        {
            get { return _parametersModel.GroupsOfToirObjects.ToList<object>(); }
            set
            {
                // Unlike the other setters, this one raises no CanMoveForward notice, because
                // groups are not needed to move forward.
                _parametersModel.GroupsOfToirObjects.Clear();
                _parametersModel.GroupsOfToirObjects.AddRange(value.Cast<string>());
            }
        }

        /// <summary>
        /// Выбранные рабочие места
        /// </summary>
        public List<object> SelectedProcessStage
        {
            get { return _parametersModel.ProcessStages.ToList<object>(); }
            set
            {
                _parametersModel.ProcessStages.Clear();
                _parametersModel.ProcessStages.AddRange(value.Cast<string>());
                OnPropertyChanged("CanMoveForward");
            }
        }

        public List<object> SelectedStartDateStatus
        {
            get
            {
                // The flag value is split back into list items by keeping each enum value whose
                // bits HasFlag finds in the stored value.
                return _startDateStatusEnumValues
                    .Where(v => _parametersModel.StartDateStatus.HasFlag(v))
                    .Cast<object>()
                    .ToList();
            }
            set
            {
                // The chosen items are OR-combined into a single flag value, so A and B are stored
                // as A|B. A null value stores 0, and an empty list also gives 0 through the
                // default seed.
                _parametersModel.StartDateStatus = value==null ? 0 : value.Cast<StartDateStatusEnum>().Aggregate(default(StartDateStatusEnum), (res, next) => res | next);
                OnPropertyChanged("CanMoveForward");
            }
        }

        #endregion //Публичные свойства

        #region Переопределенные действия

        public override string Title => "Дополнительные параметры";

        /// <summary>
        /// The view type and the groups of objects do not count here. Each check rebuilds its list
        /// from the model.
        /// </summary>
        public override bool CanMoveForward => SelectedKindsOfOperations.Any() && SelectedProcessStage.Any() && SelectedStartDateStatus.Any();

        #endregion
    }

    /// <summary>
    /// Вспомогательный класс хранения значений Вида Работ
    /// </summary>
    public class KindsOfOperationsViewModel : Dalritor.Wpf.Controls.Data.ItemViewModel<KlassifikatorKlassovNaborovRabot>
    {
        public KindsOfOperationsViewModel(KlassifikatorKlassovNaborovRabot item) : base(item)
        {
        }

        /// <summary>
        /// A null CvetColor falls back to Transparent, so the binding always gets a color.
        /// </summary>
        public System.Windows.Media.Color Color => Item.CvetColor ?? System.Windows.Media.Colors.Transparent;
    }
}
