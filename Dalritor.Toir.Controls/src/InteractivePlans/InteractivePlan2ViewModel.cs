using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Toir.Entities.Controllers.InteractivePlans;
using Dalritor.Toir.Entities.Log;
using Dalritor.Toir.Entities.Models.InteractivePlans;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using DevExpress.XtraScheduler;

namespace Dalritor.Toir.Controls.InteractivePlans
{
    /// <summary>
    /// Interactive plan of maintenance: the sets of operations the controller selects by the
    /// wizard's parameters, shown grouped by the chosen kind of resource. Edits of the sets are
    /// kept on their entities until the plan is saved.
    /// </summary>
    public class InteractivePlan2ViewModel : ViewModelBase
    {
        private readonly IModelLogService _modelLogService;
        private readonly IEntityManager _entityManager;
        private readonly IInteractivePlan2Controller _interactivePlan2Controller;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IUIEntityManager _uiEntityManager;
        private SchedulerGroupType _groupType;
        private int _intervalCount;
        private SetOfOperationsViewModel _selectedSetOfOperations;
        private bool _isChanged;

        public InteractivePlan2ViewModel(Parameters2Model parametersModel,
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IConfigurationService configurationService,
            IModelEntityFactory modelEntityFactory,
            IModelLogService modelLogService,
            ISqlAdapter sqlAdapter,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IExpressionEvaluator expressionEvaluator,
            ISysUserRepository sysUserRepository,
            IInteractivePlan2Controller interactivePlan2Controller,
            IExpressionParsing expressionParsing,
            IEntityCommandFactory entityCommandFactory,
            IEntitiesCommandFactory entitiesCommandFactory,
            IUIEntityManager uiEntityManager,
            ILongOperationExecutor longOperationExecutor)
        {
            ParametersModel = parametersModel;
            _modelLogService = modelLogService;
            _entityManager = entityManager;
            _interactivePlan2Controller = interactivePlan2Controller;
            _entityCommandFactory = entityCommandFactory;
            _uiEntityManager = uiEntityManager;

            SaveCommand = new RelayCommand(Save, () => IsChanged);
            RefreshCommand = new RelayCommand(Refresh);
            EditCommand = new RelayCommand(EditSelected, () => SelectedSetOfOperations != null);

            Refresh();
        }

        /// <summary>
        /// The parameters chosen in the wizard; the plan reads them again on every refresh.
        /// </summary>
        public Parameters2Model ParametersModel { get; }

        public ObservableCollection<SetOfOperationsViewModel> SetsOfOperations { get; } = new ObservableCollection<SetOfOperationsViewModel>();

        public string Title => "Интерактивный план проведения ТО и Р";

        public ImageSource Icon => ImageResourceHelper.GetImage("Image/new_dalritor/Process_16.png", "Dalritor.Common.Resource");

        public SchedulerGroupType GroupType
        {
            get => _groupType;
            set => SetPropertyValue(ref _groupType, value, nameof(GroupType));
        }

        /// <summary>
        /// Number of time intervals the view shows at once.
        /// </summary>
        public int IntervalCount
        {
            get => _intervalCount;
            set => SetPropertyValue(ref _intervalCount, value, nameof(IntervalCount));
        }

        /// <summary>
        /// The kind of resource the sets are grouped by; each set works out its resource id from
        /// it, so a change is announced to them.
        /// </summary>
        public ResourceTypeEnum SelectedResourceType
        {
            get => ParametersModel.SelectedResourceType;
            set
            {
                if (ParametersModel.SelectedResourceType == value)
                {
                    return;
                }

                ParametersModel.SelectedResourceType = value;
                OnPropertyChanged(nameof(SelectedResourceType));
            }
        }

        public SetOfOperationsViewModel SelectedSetOfOperations
        {
            get => _selectedSetOfOperations;
            set
            {
                SetPropertyValue(ref _selectedSetOfOperations, value, nameof(SelectedSetOfOperations));
                EditCommand.OnCanExecuteChanged();
            }
        }

        public bool IsChanged
        {
            get => _isChanged;
            private set
            {
                SetPropertyValue(ref _isChanged, value, nameof(IsChanged));
                SaveCommand.OnCanExecuteChanged();
            }
        }

        public RelayCommand SaveCommand { get; }

        public RelayCommand RefreshCommand { get; }

        public RelayCommand EditCommand { get; }

        /// <summary>
        /// Called by the sets of operations after the user changed one of them.
        /// </summary>
        public void OnUiPropertiesChanged()
        {
            IsChanged = true;
        }

        /// <summary>
        /// Reloads the sets of operations by the current parameters; unsaved edits are dropped.
        /// </summary>
        public void Refresh()
        {
            SetsOfOperations.Clear();
            foreach (var process in _interactivePlan2Controller.GetOperationsSetsForPlan(ParametersModel))
            {
                SetsOfOperations.Add(new SetOfOperationsViewModel(this, process, _entityManager));
            }

            SelectedSetOfOperations = null;
            IsChanged = false;
        }

        private void Save()
        {
            var changedEntities = SetsOfOperations.Select(set => set.Entity).Where(entity => entity.IsChanged).Cast<IEntity>().ToArray();
            _uiEntityManager.SaveEntities(changedEntities);
            _modelLogService.AddLogAction(LogAction.InteractivePlan,
                ToirLogMessage.GetMessage(ToirLogAction.InteractivePlanSavingData, ToirLogActionStage.Finish));
            IsChanged = false;
        }

        private void EditSelected()
        {
            var set = SelectedSetOfOperations;
            if (_entityCommandFactory.EntityEdit(new EntityEditCommandContext
                {
                    Entity = set.Entity,
                    ShowDialog = true,
                    NeedValidate = true,
                    NeedSave = false
                }))
            {
                set.SignalOnEntityChanged();
            }
        }
    }
}
