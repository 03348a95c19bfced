/*
 * Backs the automatic planning dialog. The constructor takes the title, start date, default end
 * date, filter expression and plannable entity types from the controller, and picks a default
 * entity type from the given objects. The form fills SelectedPlanningTypes, and each change there
 * refreshes ExpressionString, CanPlan and the end-date command. DoPlan asks for confirmation, then
 * runs the controller's Plan inside a long operation. The end-date command asks the controller for
 * a date computed from the expression only when the selection's common type is "VS".
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Dalritor.Core.Common.Collections;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.LongOperation;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Controllers.AutomaticNewPlanning;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Data;

using Dalritor.Core;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Toir.Controls.AutomaticNewPlanning
{
    internal class AutomaticNewPlanningViewModel : ViewModelBase
    {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IAutomaticNewPlanningController _automaticNewPlanningController;
        private readonly IDataStructService _dataStructService;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly string _title;
        /// <summary>
        /// Every planning type the controller offered, wrapped for the view; the selection is drawn
        /// from these items.
        /// </summary>
        private readonly ObservableList<ItemViewModel<EntityType>> _planningTypesSource;
        /// <summary>
        /// Filled by the form from the editor selection; its CollectionChanged handler drives the
        /// derived properties and the command state.
        /// </summary>
        private readonly ObservableList<ItemViewModel<EntityType>> _selectedPlanningTypes;
        private readonly RelayCommand _calculateEndDateCommand;
        private readonly DateTime _startDate;
        private DateTime _endDate;
        private bool _shouldCreatePlanForChildObjects;
        private Expression _expression;
        private ItemViewModel<EntityType> _lastSelectedPlanningType;
        private readonly EntityType _defaultEntityType;
        private readonly IExpressionConverter _expressionConverter;

        public AutomaticNewPlanningViewModel(
            IUIApplicationService uiApplicationService,
            IAutomaticNewPlanningController automaticNewPlanningController,
            IDataStructService dataStructService,
            ILongOperationExecutor longOperationExecutor,
            IExpressionConverter expressionConverter,
            System.Collections.Generic.IEnumerable<AnyToirObject> toirObjects = null)
        {
            _uiApplicationService = uiApplicationService;
            _automaticNewPlanningController = automaticNewPlanningController;
            _dataStructService = dataStructService;
            _longOperationExecutor = longOperationExecutor;
            _expressionConverter = expressionConverter;

            // The command is enabled exactly when CanPlan is true.
            _calculateEndDateCommand = new RelayCommand(DoCalculateEndDate, CanCalculateEndDate);
            _title = automaticNewPlanningController.GetTitle();
            _shouldCreatePlanForChildObjects = true;

            _startDate = automaticNewPlanningController.GetStartDate();
            // toirObjects may be null here; the controller receives it as given.
            _expression = automaticNewPlanningController.GetDefaultExpression(toirObjects);
            var types = automaticNewPlanningController.GetEntityTypes();
            _endDate = automaticNewPlanningController.GetDefaultEndDate();

            _planningTypesSource = new ObservableList<ItemViewModel<EntityType>>(types.Select(t => new ItemViewModel<EntityType>(t)));
            _selectedPlanningTypes = new ObservableList<ItemViewModel<EntityType>>();
            _selectedPlanningTypes.CollectionChanged += SelectedPlanningTypesOnCollectionChanged;

            // Without toirObjects there is no common type, so the default below falls back to
            // "VS".
            var commonEntityType = toirObjects == null ? null : EntityTypeHelper.GetCommonType(toirObjects.Select(to => to.EntityType));
            var defaultEntityTypeVs = dataStructService.GetModel().GetEntityType("VS");
            // The common type is kept only if it or one of its base types is named
            // "Bazovij_objekt_TOiR"; with no objects, no common type, or no such base, the model's
            // "VS" type is used.
            _defaultEntityType = toirObjects == null || commonEntityType == null ||
                                 !commonEntityType.GetBaseTypesAndSelf(true).Any(t => t.Name == "Bazovij_objekt_TOiR")
                ? defaultEntityTypeVs
                : commonEntityType;

            // Stays null when the default type is not among the controller's types.
            LastSelectedPlanningType = _planningTypesSource.FirstOrDefault(i => i.Item.Equals(_defaultEntityType));
        }

        public string Title { get { return _title; } }

        public DateTime StartDate { get { return _startDate; } }

        public DateTime EndDate
        {
            get { return _endDate; }
            set
            {
                SetPropertyValue(ref _endDate, value, "EndDate");
            }
        }

        public bool ShouldCreatePlanForChildObjects
        {
            get { return _shouldCreatePlanForChildObjects; }
            set
            {
                SetPropertyValue(ref _shouldCreatePlanForChildObjects, value, "ShouldCreatePlanForChildObjects");
            }
        }

        public ObservableList<ItemViewModel<EntityType>> PlanningTypesSource
        {
            get { return _planningTypesSource; }
        }

        public ObservableList<ItemViewModel<EntityType>> SelectedPlanningTypes
        {
            get { return _selectedPlanningTypes; }
        }

        public ItemViewModel<EntityType> LastSelectedPlanningType
        {
            get { return _lastSelectedPlanningType; }
            set
            {
                SetPropertyValue(ref _lastSelectedPlanningType, value, "LastSelectedPlanningType");
            }
        }
        
        public RelayCommand CalculateEndDateCommand
        {
            get { return _calculateEndDateCommand; }
        }
        
        public string ExpressionString
        {
            get
            {
                // With nothing selected, the expression is shown in the context of the default
                // type; otherwise in that of the selection's common type.
                var entity = SelectedPlanningTypes.Any()
                    ? EntityTypeHelper.GetCommonType(SelectedPlanningTypes.Select(vm => vm.Item))
                    : _defaultEntityType;

                var context = new EntityTypeContext(entity);
                return _expressionConverter.ExpressionSystemToDisplay(_expression, context);
            }
        }

        private bool CanEditExpression()
        {
            return SelectedPlanningTypes.Any();
        }

        private void SelectedPlanningTypesOnCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Both properties are computed from the selection, so the view must re-read them after
            // any change.
            OnPropertyChanged("ExpressionString");
            OnPropertyChanged("CanPlan");

            // Re-queries the end-date command, whose enabled state follows CanPlan.
            _calculateEndDateCommand.OnCanExecuteChanged(null);
        }

        public bool CanPlan
        {
            // Validity is detected by comparing the display text with the invalid-expression
            // resource string, so each read converts the expression again.
            get { return SelectedPlanningTypes.Any() && ExpressionString != Resources.Expression_Invalid; }
        }

        public async Task<bool> DoPlan()
        {
            // A deferred LINQ query: the selection is enumerated when the controller reads it, not
            // here.
            var selectedEntityTypes = SelectedPlanningTypes.Select(vm => vm.Item);

            var result = _uiApplicationService.ShowMessageDialog("В начале выполнения операции удаляются ранее сгенерированные наборы работ. Продолжить выполнение?", "Внимание!", ButtonsType.YesNo, IconType.Question);
            // Any answer other than Ok returns before existing plans are touched.
            if (result != DalritorDialogResult.Ok)
            {
                return false;
            }

            // The update object goes to the controller so it can report progress while the bar
            // stays indeterminate.
            await _longOperationExecutor.ExecuteTaskAsync(update =>
            {
                update.Indeterminate = true;
                update.Title = "Актуализация планов работ";

                // The current EndDate and child-object flag are read at run time, so edits made
                // before OK are used.
                _automaticNewPlanningController.Plan(_startDate, EndDate, selectedEntityTypes,
                    _expression, _shouldCreatePlanForChildObjects, update);

                return true;
            });

            // Reached once the awaited operation finishes; an exception from it propagates to the
            // form instead.
            return true;
        }

        private void DoCalculateEndDate()
        {
            // The command runs only while CanPlan holds, so the selection is not empty here.
            var commonEntityType = EntityTypeHelper.GetCommonType(SelectedPlanningTypes.Select(vm => vm.Item));
            // Only a "VS" common type gets an end date derived from the expression; any other type
            // gets the controller's default end date.
            if (commonEntityType.Name == "VS")
            {
                EndDate = _automaticNewPlanningController.GetEndDate(_expression);
            }
            else
            {
                EndDate = _automaticNewPlanningController.GetDefaultEndDate();
            }
        }

        private bool CanCalculateEndDate()
        {
            return CanPlan;
        }
    }
}
