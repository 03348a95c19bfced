/*
 * Wraps one node of a product structure (a DetailModel and its ToirObject) as a bindable view
 * model, and the constructor builds the whole subtree of child nodes. Every node shares the owning
 * EditDetailStructureViewModel and the same services. Editable values are copied from the entity
 * into backing fields. The setters mark the node Modified, which refreshes the owner's
 * SaveCommand, and FlushChanges later copies the values back onto the entity and its
 * MovementHistory, collecting the changed entities and recursing into children when asked.
 * GetDeletedEntities collects the nodes marked Deleted. Dialog commands for counters and
 * resources, initial discharges and work sets run alongside, and the entity-edit and discharge
 * actions flush pending edits first and stop if that flush fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Dalritor.Core;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using Dalritor.Core.Security;
using Dalritor.Toir.Algorithms;
using Dalritor.Toir.Controls.CountersAndResources;
using Dalritor.Toir.Controls.EditDetailStructure.EditWorkSets;
using Dalritor.Toir.Controls.ViewResourceHistory;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.CertificateDeliverCustomDb;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.EditDetailStructure;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.Exceptions;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Log;
using Dalritor.Toir.Entities.Models.EditDetailStructure;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.Helpers;

namespace Dalritor.Toir.Controls.EditDetailStructure
{
    /// <summary>
    /// Модель вида для объекта на форме "Структура изделия"
    /// </summary>
    internal class DetailViewModel : ViewModelBase, IStructureElementViewModel
    {
        /// <summary>
        /// Also supplies the root object, the editing mode, the structure type, the passport
        /// characteristics, the maximum install date, the default base document and the save
        /// command that every node uses.
        /// </summary>
        private readonly EditDetailStructureViewModel _owner;    //Ссылка на родительскую модель представления организует связь детали с основным окном.
        /// <summary>
        /// Backing model: its ToirObject, MovementHistory, FolderInfo and resource flags feed most
        /// of the properties below.
        /// </summary>
        private readonly DetailModel _dataModel;
        /// <summary>
        /// Every child view model in model order, plus those added later. It keeps children that
        /// are filtered out of VisibleChildren, so flushing and deletion still reach them.
        /// </summary>
        private readonly List<DetailViewModel> _children = new List<DetailViewModel>();
        /// <summary>
        /// Parent node, which may be null for a node built without one; RemoveFromParent and
        /// InstallOnAircraftDate read it.
        /// </summary>
        private readonly DetailViewModel _parent;

        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IModelLogService _modelLogService;
        private readonly IGuiAircraftCommands _guiAircraftCommands;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;

        //Содержит истину, если объект должен быть удален. Используется только для объектов состава
        private bool _deleted;
        /// <summary>
        /// Set through the Added property for nodes created by AddChild; it cascades to the subtree
        /// and selects the green Background.
        /// </summary>
        private bool _added;

        /// <summary>
        /// One force-visibility flag per StructureType. AddChild sets all three on the node that
        /// receives the child, and ForceVisibility reads the one matching the owner's current view.
        /// </summary>
        private bool _mustForceVisibilityForFlat;
        private bool _mustForceVisibilityForTree;
        private bool _mustForceVisibilityForFolder;

        //backing bindable properties
        private string _name;
        /// <summary>
        /// These fields hold the user's edits; nothing reaches the entity until FlushChanges
        /// compares them with it and copies the differences.
        /// </summary>
        private bool _isUnique;
        private KlassifikatorPriznakovPasporta _selectedPassportCharacteristic;
        private string _inventoryNumber;
        private string _factoryNumber;
        private DateTime? _installDate;
        private DateTime? _operationStartDate;
        private DateTime? _productionDate;
        /// <summary>
        /// Display text rather than a flag: either the marker shown when initial discharges exist
        /// or an empty string.
        /// </summary>
        private string _isThereAnyInitialDischarge;

        /// <summary>
        /// Evaluated once in the constructor, so CanEditInitialDischarges uses the rights that were
        /// in effect when the node was built.
        /// </summary>
        private readonly bool _isEditInitialDischargesSecurityAllowed;
        /// <summary>
        /// Lower bound for InstallDate, already clamped by InitBackingBindingProperties to
        /// DateTimeHelper.MinimumDateTimeInDalritor.
        /// </summary>
        private DateTime _minimumInstallDate;
        /// <summary>
        /// When true, the setters of the editable fields and of Deleted return without storing the
        /// value or raising a notification.
        /// </summary>
        private bool _isReadOnly;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// Date from the model at construction, then replaced by the query in UpdateLastRepairDate.
        /// </summary>
        private DateTime? _lastRepairDate;
        /// <summary>
        /// Covers only this node's own edits; ThisOrChildModified adds the children's state to it.
        /// </summary>
        private bool _modified;

        //Видимые дочерние элементы
        public ObservableList<IStructureElementViewModel> VisibleChildren { get; } = new ObservableList<IStructureElementViewModel>();

        /// <summary>
        /// Only owner and dataModel are checked for null; the services are stored exactly as
        /// passed. Because children are built inside this constructor, creating one node creates
        /// its entire subtree.
        /// </summary>
        public DetailViewModel(EditDetailStructureViewModel owner, DetailModel dataModel, DetailViewModel parent, IUIApplicationService uiApplicationService, ISecurityService securityService, IModelLogService modelLogService, IGuiAircraftCommands guiAircraftCommands, IDataStructService dataStructService, IEntityManager entityManager, IEntityCommandFactory entityCommandFactory, IEntityRepositoryFactory entityRepositoryFactory, IUIEntityManager uiEntityManager, IExpressionParsing expressionParsing)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");

            if (dataModel == null)
                throw new ArgumentNullException("dataModel");

            _owner = owner;
            _dataModel = dataModel;
            _parent = parent;
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _modelLogService = modelLogService;
            _guiAircraftCommands = guiAircraftCommands;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _uiEntityManager = uiEntityManager;
            _expressionParsing = expressionParsing;

            _modified = false;

            // Each child receives this node's owner, services and Presenter value, and this node
            // as its parent.
            _children.AddRange(_dataModel.Children.Select((m => new DetailViewModel(owner, m, this, uiApplicationService, securityService, modelLogService, guiAircraftCommands, dataStructService, entityManager, entityCommandFactory, entityRepositoryFactory, uiEntityManager, _expressionParsing) {Presenter = Presenter})));

            Image = _dataModel.Icon;

            // The View right on the initial-discharge security object gates
            // CanEditInitialDischarges and therefore the IsThereAnyInitialDischarge text.
            _isEditInitialDischargesSecurityAllowed = _securityService.IsSecurityAllowed(SecurityObjects.EditInitialDischargesSO, SecurityRightTypes.View, false);

            // RelayCommand evaluates the predicate each time the command is queried.
            // EditWorkSetsCommand is stored as RelayCommand so DoEditWorkSets can call
            // OnCanExecuteChanged.
            EditCountersAndResourcesCommand = new RelayCommand(DoEditCountersAndResources, CanEditCountersAndResources);
            EditInitialDischargeCommand = new RelayCommand(DoEditInitialDischarges, CanEditInitialDischarges);
            EditWorkSetsCommand = new RelayCommand(DoEditWorkSets, CanEditWorkSets);
            // Assigned through the property so that the LastRepairDateString notification fires.
            // The value comes from the model, not from the query in UpdateLastRepairDate.
            LastRepairDate = dataModel.LastRepairDate; //кэшируем

            // Passing true writes straight into the backing fields, so loading raises no
            // notifications and Modified stays false.
            InitBackingBindingProperties(true);
        }

        /// <summary>
        /// Re-reads the repair date from storage; DoEditWorkSets calls it after the work-sets
        /// dialog closes.
        /// </summary>
        public void UpdateLastRepairDate()
        {
            // Filters Nabor_rabot by this ToirObject as Objekt_remonta, by Staliya equal to
            // MagicStrings.ProcessFinished, and by the Tipovoj_nabor_rabot.Vid.Klass.Klass path
            // equal to MagicStrings.ProcessTypeRepair. The results are ordered by
            // Okonchanie_aktualjnoe descending with Top = 1, so at most the latest row by that
            // property is returned.
            var retrieveOptions = new RetrieveOptions<Nabor_rabot>(_dataStructService.GetModel())
                                  {Filter = Expression.Equal(Expression.EntityProperty("Objekt_remonta"), ToirObject) & Expression.And(Expression.Equal(Expression.EntityProperty("Staliya"), Expression.Constant(MagicStrings.ProcessFinished)), Expression.Equal(Expression.EntityProperty(String.Join(".", "Tipovoj_nabor_rabot", "Vid", "Klass", "Klass")), Expression.Constant(MagicStrings.ProcessTypeRepair))),
                                   LoadAllChildTypes = true,
                                   OrderBy = new List<OrderByProperty>
                                             {new OrderByProperty(new CombinedEntityPropertyInfo(_dataStructService.GetModel().GetEntityType("Nabor_rabot"), "Okonchanie_aktualjnoe"), SortDirection.Descending)},
                                   Top = 1};
            // With no matching row, FirstOrDefault yields null and the null-conditional access
            // sets LastRepairDate to null.
            var lastRepairWorkSet = _entityManager.GetEntities(retrieveOptions).FirstOrDefault();
            // The stored value is EffectiveFinishDate, which is a different property from the
            // Okonchanie_aktualjnoe used for sorting.
            LastRepairDate = lastRepairWorkSet?.EffectiveFinishDate;
        }

        /// <summary>
        /// Добавить новый объект состава
        /// </summary>
        /// <param name="child">модель объекта состава</param>
        public DetailViewModel AddChild(DetailModel child)
        {
            // The Added initializer also flags every descendant of the new node. Presenter is
            // copied from this node.
            var result = new DetailViewModel(_owner, child, this, _uiApplicationService, _securityService, _modelLogService, 
                _guiAircraftCommands, _dataStructService, _entityManager, _entityCommandFactory, 
                _entityRepositoryFactory, _uiEntityManager, _expressionParsing) {Added = true, Presenter = Presenter};
            _children.Add(result);

            // Forces the node that receives the child to be visible in every view, so the branch
            // that holds the new child passes IsVisibleWhenFiltered.
            _mustForceVisibilityForTree = _mustForceVisibilityForFolder = _mustForceVisibilityForFlat = true;

            // Passing true keeps items without a resource, so the new child is listed even when it
            // has no resource.
            BuildVisibleChildren(true);

            return result;
        }

        /// <summary>
        /// Удалить дочерний объект.
        /// Если объект не является корневым используется при удалении объекта администратором
        /// Если объект является корневым используется при отмене всех изменений
        /// </summary>
        /// <param name="child">объект</param>
        public void RemoveChild(DetailViewModel child)
        {
            // The two collections are checked separately because a child can be in _children while
            // hidden from VisibleChildren. A child found in neither is ignored.
            if (VisibleChildren.Contains(child))
                VisibleChildren.Remove(child);//Удаляем с экрана.

            if (_children.Contains(child))
                _children.Remove(child); //Удаляем из коллекции для сохранения.
        }

        /// <summary>
        /// Detaches this node from its parent's collections. The node then drops out of the
        /// parent's later FlushChanges and GetDeletedEntities walks, and its entity is not marked
        /// deleted.
        /// </summary>
        public void RemoveFromParent()
        {
            _parent.RemoveChild(this);
        }

        /// <summary>
        /// Ссылка на "Презентера" главного окна отображения информации, в рамках которого происходит отработка этого контроллера.
        /// </summary>
        public ViewStructurePresenter Presenter { get; set; }

        /// <summary>
        /// Текущий объект является корневым.
        /// </summary>
        private bool IsRootDetail
        {
            get
            {
                return _owner.RootObject == _dataModel.ToirObject;
            }
        }

        /// <summary>
        /// With onLoad true the fields are set silently. With false the values go through the
        /// setters, which raise PropertyChanged and set Modified for each value SetPropertyValue
        /// reports as changed; while IsReadOnly is true those setters drop every value.
        /// </summary>
        private void InitBackingBindingProperties(bool onLoad)
        {
            var name = _dataModel.Name;
            // A null uniqueness flag on the entity is shown as false.
            var isUnique = ToirObject.Proveryatj_unikaljnostj_zavodskogo_nomera ?? false;
            var inventoryNumber = ToirObject.InventoryNumber;
            var factoryNumber = ToirObject.Zavodskoj_nomer;
            var passportCharacteristic = ToirObject.Priznak_pasporta;
            // A node without movement history gets a null install date.
            var installDate = _dataModel.MovementHistory?.Data_peremescheniya;
            // Clamps the minimum install date to the system-wide lower bound. A missing value, or
            // one earlier than DateTimeHelper.MinimumDateTimeInDalritor, is replaced by that bound;
            // any later model value is kept as it is.
            var minInstallDate = (!_dataModel.MinimumInstallDate.HasValue || _dataModel.MinimumInstallDate < DateTimeHelper.MinimumDateTimeInDalritor) ?
                DateTimeHelper.MinimumDateTimeInDalritor :
                _dataModel.MinimumInstallDate.Value;
            // Both dates are read from the entity itself, not from the model.
            var operationStartDate = ToirObject.Data_nachala_ekspluatacii;
            var productionDate = ToirObject.Data_vihoda_iz_zavoda_izgotovitelya;
            // The marker text depends only on the model's flag. The getter of
            // IsThereAnyInitialDischarge can still hide it.
            var isThereAnyInitialDischarge = _dataModel.IsThereAnyInitialDischarge ? "Заданы" : "";
            if (onLoad)
            {
                _name = name;
                _isUnique = isUnique;
                _inventoryNumber = inventoryNumber;
                _factoryNumber = factoryNumber;
                _selectedPassportCharacteristic = passportCharacteristic;
                _installDate = installDate;
                _minimumInstallDate = minInstallDate;
                _operationStartDate = operationStartDate;
                _productionDate = productionDate;
                _isThereAnyInitialDischarge = isThereAnyInitialDischarge;
            }
            else
            {
                Name = name;
                IsUnique = isUnique;
                InventoryNumber = inventoryNumber;
                FactoryNumber = factoryNumber;
                SelectedPassportCharacteristic = passportCharacteristic;
                InstallDate = installDate;
                MinimumInstallDate = minInstallDate;
                OperationStartDate = operationStartDate;
                ProductionDate = productionDate;
                IsThereAnyInitialDischarge = isThereAnyInitialDischarge;
            }
        }

        /// <summary>
        /// Редактировать выбранную деталь
        /// </summary>
        public void DoEditEntity()
        {
            // Pending edits to this node are first written onto the entity, excluding children, so
            // the edit dialog sees them. The returned list is discarded. A failed flush, such as a
            // rejected install date, ends the method without opening the dialog.
            if (ThisOrChildModified)
            {
                bool success;
                FlushChanges(false, out success);
                if (!success)
                    return;
            }

            // The dialog edits the same ToirObject instance that this view model reads from.
            var context = new EntityEditCommandContext
                          {
                              Entity = ToirObject,
                              ShowDialog = true,
                              NeedSave = true
                          };

            // Only a confirmed edit reloads the fields, through the setters, so the view updates
            // and Modified is set for any value that changed in the dialog.
            if (_entityCommandFactory.EntityEdit(context))
            {
                InitBackingBindingProperties(false);
            }
        }

        /// <summary>
        /// Применить изменения в данных узла.
        /// </summary>
        public IEnumerable<IEntity> FlushChanges(bool includeChildren, out bool success)
        {
            // success starts as true. It is cleared only by a failed history date change on this
            // node or by a failed child.
            success = true;
            var result = new List<IEntity>();
            // A node with no entity, or with an entity that is neither Aircraft nor
            // BazovoeOsnovnoeIzdelieVS, returns an empty array, and its children are not visited.
            if (ToirObject == null)
                return new IEntity[0];
            if (!(ToirObject is Aircraft) && !(ToirObject is BazovoeOsnovnoeIzdelieVS))
                return new IEntity[0];
            // Each field is assigned only when it differs from the entity's current value, so
            // unchanged values are not written again.
            if (IsUnique != (ToirObject.Proveryatj_unikaljnostj_zavodskogo_nomera ?? false))
                ToirObject.Proveryatj_unikaljnostj_zavodskogo_nomera = IsUnique;

            if (InventoryNumber != ToirObject.InventoryNumber)
                ToirObject.InventoryNumber = InventoryNumber;

            if (FactoryNumber != ToirObject.Zavodskoj_nomer)
                ToirObject.Zavodskoj_nomer = FactoryNumber;

            if (SelectedPassportCharacteristic != ToirObject.Priznak_pasporta)
                ToirObject.Priznak_pasporta = SelectedPassportCharacteristic;

            if (OperationStartDate != ToirObject.Data_nachala_ekspluatacii)
                ToirObject.Data_nachala_ekspluatacii = OperationStartDate;

            if (ProductionDate != ToirObject.Data_vihoda_iz_zavoda_izgotovitelya)
                ToirObject.Data_vihoda_iz_zavoda_izgotovitelya = ProductionDate;

            // The first reference date is taken from the install date only in DetailOnWarehouse mode. In
            // other modes InstallDate affects only the movement history and the aircraft install
            // date.
            if (_owner.Mode == EditDetailStructureMode.DetailOnWarehouse && InstallDate != ToirObject.Data_pervoj_spravki)
            {
                ToirObject.Data_pervoj_spravki = InstallDate;
            }

            // Data_ustanovki_na_VS is written only when the root is an aircraft or the owner
            // reports a storage site for the root. InstallOnAircraftDate itself is null unless the
            // root is an aircraft.
            if (ToirObject is BaseElementOfRealToirObjectStructure element)
            {
                if (_owner.RootObject.IsAircraft || _owner.IsRootHaveStorageSite)
                {
                    if (InstallOnAircraftDate != element.Data_ustanovki_na_VS)
                        element.Data_ustanovki_na_VS = InstallOnAircraftDate;
                }

                // The history's date is changed through the element, which may throw
                // AikiMovementException. The error is shown to the user and success becomes false.
                if (MovementHistory != null)
                {
                    if (InstallDate != MovementHistory.Data_peremescheniya)
                    {
                        try
                        {
                            element.SetHistoryInstallDate(MovementHistory, InstallDate);
                        }
                        catch (AikiMovementException e)
                        {
                            success = false;
                            var error =
                                $"Ошибка при изменении даты установки на ВС для \"{ToirObject}\":{Environment.NewLine}{e.Message}";
                            _uiApplicationService.ShowMessage(error, "Ошибка при изменении даты установки на ВС",
                                ButtonsType.OK, IconType.Error);
                        }
                    }
                }
            }

            // On failure, RejectChanges rolls back the entity, including the field copies made
            // above, so nothing partial remains on it.
            if (ToirObject.IsChanged)
            {
                if (success)
                    result.Add(ToirObject);
                else
                    ToirObject.RejectChanges();
            }

            // The same keep-or-reject rule applies to the movement history.
            if (MovementHistory != null)
            {
                if (MovementHistory.IsChanged)
                {
                    if (success)
                        result.Add(MovementHistory);
                    else
                        MovementHistory.RejectChanges();
                }
            }

            // A failure on this node returns an empty array, and its children are not flushed.
            if (!success)
                return new IEntity[0];

            var childrenSuccess = true;

            if (includeChildren)
            {
                result.AddRange(Children.Where((child => child.HasChanges)).SelectMany((child => 
                                                                            {
                                                                                bool tempSuccess;
                                                                                var changes = child.FlushChanges(true, out tempSuccess);
                                                                                childrenSuccess &= tempSuccess;
                                                                                return changes;
                                                                            })));
            }

            // A failed child returns an empty array of its own, but the changes already collected
            // from this node and from other children stay in the returned list while success
            // becomes false.
            success &= childrenSuccess;
            return result;
        }

        /// <summary>
        /// Получить список всех сущностей, которые необходимо пометить как удаленные при сохранении
        /// </summary>
        public IEnumerable<IEntity> GetDeletedEntities()
        {
            // Walks the whole subtree whatever the parent's state: a Deleted child under a node
            // that is not deleted is still included, and a Deleted parent does not add its
            // children implicitly.
            var deleted = new List<IEntity>();
            if (Deleted)
                deleted.Add(ToirObject);

            deleted.AddRange(Children.SelectMany(child => child.GetDeletedEntities()));

            return deleted;
        }

        private void DoEditCountersAndResources()
        {
            // Start and Finish messages bracket the dialog in the user-activity log.
            var message = ToirLogMessage.GetMessage(ToirLogAction.CountersAndResourcesEdit, ToirLogActionStage.Start, ToirObject);
            _modelLogService.AddLogAction(Dalritor.ModelServices.LogAction.UserActivity, message);

            EditCountersAndResourcesViewModel countersAndResources;
            // The resource cache is on only while the history and the dialog view model are built.
            // finally turns it off even if construction throws; in that case no dialog is shown
            // and no Finish message is logged.
            ToirObject.UseResourceCache = true;
            try
            {
                var resourceHistory = EditDetailStructureViewModel.GetResourceHistoryViewModel(ToirObject, _entityManager);
                countersAndResources = new EditCountersAndResourcesViewModel(this, resourceHistory, _uiApplicationService, _dataStructService, _entityManager, _entityCommandFactory, _entityRepositoryFactory, _uiEntityManager)
                                       {
                                           ToirObject = ToirObject,
                                           Title = String.Format("Счётчики и ресурсы ({0})", ToirObject)
                                       };
            }
            finally
            {
                ToirObject.UseResourceCache = false;
            }

            // The dialog's view model receives this node, the resource history and the services.
            // The title includes the object's ToString text.
            var form = new EditCountersAndResourcesForm {DataContext = countersAndResources};

            _uiApplicationService.ShowWpfDialog(form);

            // The Finish message is written after ShowWpfDialog returns.
            message = ToirLogMessage.GetMessage(ToirLogAction.CountersAndResourcesEdit, ToirLogActionStage.Finish, ToirObject);
            _modelLogService.AddLogAction(Dalritor.ModelServices.LogAction.UserActivity, message);
        }

        private void DoEditInitialDischarges()
        {
            // As in DoEditEntity, pending edits to this node are flushed first, and a failure
            // cancels the action.
            if (ThisOrChildModified)
            {
                bool success;
                FlushChanges(false, out success);
                if (!success)
                    return;
            }

            // The object, its model's movement history and a null date are passed. A false result
            // returns early and leaves the marker unchanged.
            if (
                !_guiAircraftCommands.EditInitialDischarges(ToirObject, _dataModel.MovementHistory,
                    new DateTime?()))
                return;

            // The marker is recomputed from storage: DannieRuchnie rows whose Realjnij_AiKI is
            // this object and whose Data equals the date part of Data_pervoj_spravki. Any such row
            // counts.
            var minFirstDischargeDate = ToirObject.Data_pervoj_spravki?.Date;
            var filter = Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), ToirObject) &
                         Expression.Equal(Expression.EntityProperty("Data"), minFirstDischargeDate);

            _dataModel.IsThereAnyInitialDischarge = _entityManager.GetEntities<DannieRuchnie>(filter).Any();
            // Set through the property so that bound views refresh.
            IsThereAnyInitialDischarge = _dataModel.IsThereAnyInitialDischarge ? "Заданы" : "";
        }
        
        /// <summary>
        /// Follows CanBeRepaired; DoEditWorkSets raises OnCanExecuteChanged after the dialog so
        /// this result is read again.
        /// </summary>
        private bool CanEditWorkSets()
        {
            return CanBeRepaired;
        }

        private void DoEditWorkSets()
        {
            // BeginInvoke queues the work on the current thread's dispatcher, so the command
            // returns before the dialog opens.
            Dispatcher.CurrentDispatcher.BeginInvoke((Action) (() =>
                                                               {
                                                                   // Reads the object's own Remontoprigodnostj, with
                                                                   // null treated as false. This differs from
                                                                   // CanBeRepaired, which reads the
                                                                   // StandardToirObject's flag.
                                                                   var aircraftHasAupp = ToirObject.Remontoprigodnostj ?? false;
                                                                   var workSetsViewModel = new EditWorkSetsViewModel(ToirObject, aircraftHasAupp,
                                                                       _dataStructService, _entityManager, _expressionParsing);
                                                                   EditWorkSetsForm form = new EditWorkSetsForm {DataContext = workSetsViewModel};

                                                                   _uiApplicationService.ShowWpfDialog(form);
                                                                   
                                                                   // After the dialog closes, the repair date is
                                                                   // queried again. Notifications for the date text and
                                                                   // CanBeRepaired, plus the command's state change,
                                                                   // make the view re-read them.
                                                                   UpdateLastRepairDate();
                                                                   OnPropertyChanged("LastRepairDateString");
                                                                   OnPropertyChanged("CanBeRepaired");
                                                                   EditWorkSetsCommand.OnCanExecuteChanged();
                                                               }));
        }

        /// <summary>
        /// Вложенные объекты состава
        /// </summary>
        public IEnumerable<DetailViewModel> Children => _children;

        /// <summary>
        /// Пересчитывает видимых детей текущего узла и рекурсивно всех видимых дочерних узлов.
        /// </summary>
        public void BuildVisibleChildren(bool areItemsWithoutResourceVisible)
        {
            // The Presenter chooses from all children. With areItemsWithoutResourceVisible false,
            // only those that pass IsVisibleWhenFiltered remain. The query is evaluated when
            // ReplaceContents consumes it.
            var visibleChildren = Presenter.BuildVisibleChildren(Children).Where(child => areItemsWithoutResourceVisible || child.IsVisibleWhenFiltered);

            // The replacement is framed by BeginUpdate and EndUpdate on the bound collection.
            VisibleChildren.BeginUpdate();
            VisibleChildren.ReplaceContents(visibleChildren);
            VisibleChildren.EndUpdate();

            // Recursion covers only visible children. Hidden ones keep their previous
            // VisibleChildren until they become visible and are rebuilt.
            VisibleChildren.ForEach(visibleChild => visibleChild.BuildVisibleChildren(areItemsWithoutResourceVisible));
        }

        /// <summary>
        /// Иконка описывающая характеристики папки
        /// </summary>
        public ImageSource FolderIcon => _dataModel.FolderInfo.Icon;

        /// <summary>
        /// Заголовок описывающий характеристики папки
        /// </summary>
        public string FolderName => _dataModel.FolderInfo.Name;

        /// <summary>
        /// Индекс группы к которой относится экземпляр
        /// </summary>
        public int FolderIndex => _dataModel.FolderInfo is EmptyFolderInfo ? 1 : 0;

        /// <summary>
        /// Наименование детали
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // In read-only mode the value is dropped without a notification.
                if (_isReadOnly)
                    return;

                // Modified becomes true when SetPropertyValue reports a change. Setting the
                // original value back does not clear it.
                if (SetPropertyValue(ref _name, value, nameof(Name)))
                    Modified = true;
            }
        }

        /// <summary>
        /// Флаг "Проверять уникальность заводского номера"
        /// </summary>
        public bool IsUnique
        {
            get { return _isUnique; }
            set
            {
                if (_isReadOnly)
                    return;

                // Same pattern: once set, Modified stays true until something resets it.
                if (SetPropertyValue(ref _isUnique, value, nameof(IsUnique)))
                    Modified = true;
            }
        }

        /// <summary>
        /// Инвентарный номер
        /// </summary>
        public string InventoryNumber
        {
            get { return _inventoryNumber; }
            set
            {
                if (_isReadOnly)
                    return;

                // FlushChanges copies this value to the entity's InventoryNumber.
                if (SetPropertyValue(ref _inventoryNumber, value, nameof(InventoryNumber)))
                    Modified = true;
            }
        }

        /// <summary>
        /// Заводской номер
        /// </summary>
        public string FactoryNumber
        {
            get { return _factoryNumber; }
            set
            {
                if (_isReadOnly)
                    return;

                // FlushChanges copies this value to Zavodskoj_nomer.
                if (SetPropertyValue(ref _factoryNumber, value, nameof(FactoryNumber)))
                    Modified = true;
            }
        }

        /// <summary>
        /// Значния признака паспорта
        /// </summary>
        public KlassifikatorPriznakovPasporta[] PassportCharacteristics => _owner.PassportCharacteristics;

        /// <summary>
        /// Выбранного признака паспорта
        /// </summary>
        public KlassifikatorPriznakovPasporta SelectedPassportCharacteristic
        {
            get { return _selectedPassportCharacteristic; }
            set
            {
                if (_isReadOnly)
                    return;

                // Also notifies SelectedPassportCharacteristicName, which derives from the same
                // field.
                if (SetPropertyValue(ref _selectedPassportCharacteristic, value, nameof(SelectedPassportCharacteristic), nameof(SelectedPassportCharacteristicName)))
                    Modified = true;
            }
        }

        public string SelectedPassportCharacteristicName
        {
            get
            {
                // A null selection shows as an empty string.
                return _selectedPassportCharacteristic != null ? _selectedPassportCharacteristic.Name : "";
            }
        }


        /// <summary>
        /// Дата непосредственной установки для выбранного объекта состава
        /// </summary>
        public DateTime? InstallDate
        {
            get { return _installDate; }
            set
            {
                if (_isReadOnly)
                    return;

                // A value that differs from the history's Data_peremescheniya also makes
                // HasMovementHistoryChanges true.
                if (SetPropertyValue(ref _installDate, value, nameof(InstallDate)))
                    Modified = true;
            }
        }

        /// <summary>
        /// Минимальное значение даты установки для выбранного объекта состава
        /// </summary>
        public DateTime MinimumInstallDate
        {
            get { return _minimumInstallDate; }
            set
            {
                if (_isReadOnly)
                    return;

                // FlushChanges does not copy this value to any entity, yet changing it still sets
                // Modified.
                if (SetPropertyValue(ref _minimumInstallDate, value, nameof(MinimumInstallDate)))
                    Modified = true;
            }
        }

        /// <summary>
        /// Максимальное значение даты установки для выбранного объекта состава
        /// </summary>
        public DateTime MaximumInstallDate => _owner.MaximumInstallDate;

        /// <summary>
        /// Дата начала эксплуатации на ВС
        /// </summary>
        public DateTime? OperationStartDate
        {
            get { return _operationStartDate; }
            set
            {
                if (_isReadOnly)
                    return;

                if (SetPropertyValue(ref _operationStartDate, value, nameof(OperationStartDate)))
                    Modified = true;
            }
        }

        /// <summary>
        /// Дата выхода из завода изготовителя
        /// </summary>
        public DateTime? ProductionDate
        {
            get { return _productionDate; }
            set
            {
                if (_isReadOnly)
                    return;

                if (SetPropertyValue(ref _productionDate, value, nameof(ProductionDate)))
                    Modified = true;
            }
        }

        /// <summary>
        /// Доступно ли редактирование даты установки
        /// </summary>
        public bool AllowEditInstallDate => !ToirObject.IsAircraft && Editable;

        /// <summary>
        /// Объект состава, чьи свойства отображаются в представлении
        /// </summary>
        public BaseRealToirObject ToirObject => _dataModel.ToirObject;

        /// <summary>
        /// Enabled when CountersAndResourcesViewModelString is not empty, which requires a
        /// StandardToirObject.
        /// </summary>
        public ICommand EditCountersAndResourcesCommand { get; }

        /// <summary>
        /// Enabled by CanEditInitialDischarges, which needs a StandardToirObject, the security
        /// right and a resource.
        /// </summary>
        public ICommand EditInitialDischargeCommand { get; }

        /// <summary>
        /// Иконка для отображения в дереве
        /// </summary>
        public ImageSource Image { get; }

        /// <summary>
        /// Фон элемента: добавленные объекты состава выделяются цветом
        /// </summary>
        public Brush Background => Added ?
            FreezableHelper.GetFreezed(new SolidColorBrush(Colors.DarkSeaGreen)) :
            FreezableHelper.GetFreezed(new SolidColorBrush());

        /// <summary>
        /// Возможность редактирования данных по выбранному объекту в "Структуре изделия"
        /// </summary>
        public bool Editable => ToirObject is BazovoeOsnovnoeIzdelieVS && !Deleted && !_isReadOnly;

        /// <summary>
        /// Null when the model has no history; FlushChanges and HasMovementHistoryChanges then skip
        /// all history handling.
        /// </summary>
        public MovementHistory MovementHistory => _dataModel.MovementHistory;

        /// <summary>
        /// Имеются ли не сохраненные изменения в объекте состава или его дочернем составе
        /// </summary>
        public bool HasChanges => ThisOrChildModified || ToirObject.IsChanged || Added || Deleted || HasMovementHistoryChanges || Children.Any(child => child.HasChanges);

        /// <summary>
        /// Only the install date is compared. Other history fields do not count here.
        /// </summary>
        private bool HasMovementHistoryChanges
        {
            get
            {
                if (MovementHistory == null)
                    return false;

                var installDate = InstallDate;
                if (installDate != MovementHistory.Data_peremescheniya)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Объект состава, отмеченный к удалению
        /// </summary>
        public bool Deleted
        {
            get { return _deleted; }
            set
            {
                // Read-only nodes ignore deletion marks.
                if (_isReadOnly)
                    return;

                // Also notifies Editable, because a deleted node is not editable. Unlike Added,
                // the mark does not cascade to children.
                if (SetPropertyValue(ref _deleted, value, nameof(Deleted), nameof(Editable)))
                    Modified = true;
            }
        }
        
        /// <summary>
        /// Было ли модифицировано текущее состояние свойств представления
        /// </summary>
        public bool ThisOrChildModified => Modified || Children.Any(child => child.ThisOrChildModified);

        /// <summary>
        /// Был ли добавлен текущий узел
        /// </summary>
        public bool Added
        {
            get { return _added; }
            private set
            {
                // A node already marked Deleted cannot be flagged Added. Because of the cascade,
                // the same exception is raised when a Deleted descendant is reached.
                if (Deleted)
                    throw new InvalidOperationException();
                SetPropertyValue(ref _added, value, nameof(Added));
                //Добавить подузлы
                if (_added)
                {
                    // Setting true cascades to every descendant. Setting false leaves the
                    // descendants as they are.
                    Children.ForEach((child =>
                    {
                        child.Added = true;
                    }));
                }
            }
        }

        /// <summary>
        /// Удовлетворяет ли условию видимости элемента.
        /// В дереве элемент видим, если прошел по фильтру.
        /// В остальных режимах элемент видим, если имеет ресурс.
        /// </summary>
        public bool IsVisibleWhenFiltered => (_owner.StructureType == StructureType.Tree ? _dataModel.IsVisibleInFilteredTree : _dataModel.HasResource) || ForceVisibility;

        /// <summary>
        /// Видимость элемента в деревье принудительная.
        /// </summary>
        public bool ForceVisibility
        {
            get
            {
                // Chooses the force flag matching the owner's current view. An unknown
                // StructureType throws ArgumentOutOfRangeException.
                switch (_owner.StructureType)
                {
                    case StructureType.Tree:
                        return _mustForceVisibilityForTree;

                    case StructureType.Folders:
                        return _mustForceVisibilityForFolder;

                    case StructureType.Flat:
                        return _mustForceVisibilityForFlat;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Должен ли быть виден элемент (true) или он виден если он имеет ресурс (false).
        /// </summary>
        public bool MustForceVisibilityForFolder => _mustForceVisibilityForFolder;

        /// <summary>
        /// Stored as RelayCommand so this class can call OnCanExecuteChanged, and exposed to the
        /// interface as ICommand.
        /// </summary>
        public RelayCommand EditWorkSetsCommand { get; }

        ICommand IStructureElementViewModel.EditWorkSetsCommand => EditWorkSetsCommand;

        /// <summary>
        /// The setter raises the notification under the LastRepairDateString name, the derived
        /// text, rather than under its own name.
        /// </summary>
        protected DateTime? LastRepairDate
        {
            get => _lastRepairDate;
            set => SetPropertyValue(ref _lastRepairDate, value, nameof(LastRepairDateString));
        }

        public string LastRepairDateString
        {
            get
            {
                // A non-repairable object shows a fixed text instead of a date. Otherwise the date
                // uses the dd.MM.yyyy pattern, and a null date yields null.
                if (!CanBeRepaired)
                    return "не ремонтируется";

                return LastRepairDate?.ToString("dd.MM.yyyy");
            }
        }

        /// <summary>
        /// Empty when the object has no StandardToirObject; otherwise the caption comes from
        /// EditCountersAndResourcesViewModel.GetCaption.
        /// </summary>
        public string CountersAndResourcesViewModelString => ToirObject.StandardToirObject == null ?
            string.Empty :
            EditCountersAndResourcesViewModel.GetCaption(ToirObject.StandardToirObject);

        private bool CanEditCountersAndResources()
        {
            return !string.IsNullOrEmpty(CountersAndResourcesViewModelString);
        }

        public string IsThereAnyInitialDischarge
        {
            // The getter hides the stored marker when editing is not allowed, so the field and the
            // displayed text can differ.
            get { return CanEditInitialDischarges() ? _isThereAnyInitialDischarge : ""; }
            set { SetPropertyValue(ref _isThereAnyInitialDischarge, value, nameof(IsThereAnyInitialDischarge)); }
        }
        
        private bool CanEditInitialDischarges()
        {
            // Without a StandardToirObject, the security right and the resource flag are not
            // consulted.
            if (ToirObject.StandardToirObject == null)
                return false;

            return _isEditInitialDischargesSecurityAllowed && _dataModel.HasResource;
        }

        public BaseDocument DefaultBaseDocument
        {
            // Delegates to the owner, so every node reads and writes one shared value.
            get => _owner.DefaultBaseDocument;
            set => _owner.DefaultBaseDocument = value;
        }

        /// <summary>
        /// Только для чтения. Используется при просмотре версии дерева из истоиии изменений.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            // Also notifies Editable and AllowEditInstallDate, which depend on it. Changing it
            // does not affect Modified.
            set { SetPropertyValue(ref _isReadOnly, value, nameof(IsReadOnly), nameof(Editable), nameof(AllowEditInstallDate)); }
        }

        /// <summary>
        /// Дата установки на ВС
        /// </summary>
        public DateTime? InstallOnAircraftDate
        {
            get
            {
                // The time of day is dropped from the node's own install date.
                var thisDate = (InstallDate != null) ? InstallDate.Value.Date : new DateTime?();

                // Without an aircraft root the result is null, and FlushChanges then writes
                // Data_ustanovki_na_VS only under the storage-site branch.
                if (!_owner.RootObject.IsAircraft)
                    return null;

                // A node whose parent is an aircraft uses its own date. Deeper nodes recurse up
                // through their parents and combine the parent's result with their own through
                // DateTimeHelper.MaxDateTime.
                return _parent.ToirObject.IsAircraft ? thisDate : DateTimeHelper.MaxDateTime(_parent.InstallOnAircraftDate, thisDate);
            }
        }

        /// <summary>
        /// Был ли изменен объект состава.
        /// При изменении обновляется доступность команды сохранения.
        /// </summary>
        public bool Modified
        {
            get { return _modified; }
            set
            {
                // The result of SetPropertyValue is ignored, so the owner's SaveCommand is asked
                // to re-query on every assignment. A null SaveCommand is skipped.
                SetPropertyValue(ref _modified, value, nameof(Modified));
                _owner.SaveCommand?.OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// Объект состава является ремонтопригодным?
        /// </summary>
        public bool CanBeRepaired
        {
            // A missing StandardToirObject is treated as not repairable, as in
            // CountersAndResourcesViewModelString and CanEditInitialDischarges.
            get
            {
                // A null Remontoprigodnostj on the standard object also counts as not repairable.
                var baseToirObject = ToirObject.StandardToirObject;
                return baseToirObject?.Remontoprigodnostj ?? false;
            }
        }
        
        public override string ToString()
        {
            // Returns the edited Name backing value, which can differ from the model's name, and
            // can be null.
            return Name;
        }
    }
}
