/*
 * Builds one node of an editable tree over a standard structure. Each node wraps a
 * BaseStandardToirObject, copies its card fields (PDO folder code and number, passport
 * characteristic, manufacturer, first safety group) into bindable properties, and writes them to
 * the entity in FlushChangesToEntity. Assigning StandardToirObject in the constructor runs
 * Refresh, which creates child nodes from the owner's MapOfChildren, so constructing a root builds
 * its whole subtree in one call. Each node passes its ancestor chain down, and a child already on
 * that chain stops construction with StandardStructureCycleException. The owning
 * EditStandardDetailStructureViewModel supplies the shared lists, the children map and counter
 * data, and is told when the conversion mark changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using JetBrains.Annotations;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Toir.Controls.CountersAndResources;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Controllers.EditCountersAndResources;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Log;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Toir.Controls.EditStandartDetailStructure
{
    /// <summary>
    /// Implements IStandardStructureElementViewModel for one element; a node reaches its children
    /// through VisibleChildren and its parent through Parent, which in this class is set only by
    /// the node that creates it.
    /// </summary>
    [SuppressMessage("ReSharper", "ExceptionNotThrown")]
    internal class StandardDetailViewModel : ViewModelBase, IStandardStructureElementViewModel
    {
        //Поля для хранения ссылок на элемент вышестоящего (владелец) и элементы нижестоящего уровней состава
        private readonly EditStandardDetailStructureViewModel _owner;
        private readonly ISecurityService _securityService;
        private readonly IModelLogService _modelLogService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IEditCountersAndResourcesController _editCountersAndResourcesController;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        /// <summary>
        /// Ancestor chain from the root down to and including this node's object; it is handed to
        /// every child so each node holds the full path above it.
        /// </summary>
        private readonly BaseStandardToirObject[] _newParents;

        /// <summary>
        /// The wrapped entity; it is non-null once the constructor finishes, because the
        /// StandardToirObject setter rejects null.
        /// </summary>
        private BaseStandardToirObject _standardToirObject;
        private bool _shouldBeConverted, _isConvertable;
        /// <summary>
        /// Edited copies of the entity's values, filled by Refresh and written back by
        /// FlushChangesToEntity; changing them does not touch the entity before that call.
        /// </summary>
        private string _name, _pdoFolderCode, _numberInPdoFolder, _countersAndResourcesHistory;
        private KlassifikatorPriznakovPasporta _selectedPassportCharacteristic;
        private IEntity _selectedManufacturer;
        /// <summary>
        /// Cached caption for counters and resources; null marks it stale, and the next read of
        /// CountersAndResourcesString rebuilds it.
        /// </summary>
        private string _countersAndResourcesString;

        //Кнопка "Открыть карточку счётчиков"
        private readonly RelayCommand _editCountersAndResourcesHistoryCommand;

        //Выбранный объект не является фиктивным элементом состава
        private bool _isNotFiction;

        //Это первая группа безпасности
        private bool _isPervayaGruppaBezopasnosti;

        private readonly IUIEntityManager _uiEntityManager;


        public IUIApplicationService UiApplicationService { get; }

        /// <summary>
        /// Rebuilt by Refresh in name order; Refresh casts every item to StandardDetailViewModel
        /// when it detaches old children.
        /// </summary>
        public ObservableCollection<IStandardStructureElementViewModel> VisibleChildren { get; } = new ObservableCollection<IStandardStructureElementViewModel>();

        public StandardDetailViewModel([NotNull] EditStandardDetailStructureViewModel owner,
            [NotNull] BaseStandardToirObject data,
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IModelLogService modelLogService,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IEditCountersAndResourcesController editCountersAndResourcesController,
            IEntityCommandFactory entityCommandFactory,
            IEntityRepositoryFactory entityRepositoryFactory,
            IUIEntityManager uiEntityManager,
            BaseStandardToirObject[] parents = null)
        {
            // Both checks run before any field is set or any child is built.
            if (owner == null) throw new ArgumentNullException(nameof(owner));
            if (data == null) throw new ArgumentNullException(nameof(data));
            // Входим в новый состав (Detail)
            if (parents == null)
                parents = new BaseStandardToirObject[0];
            // The chain is built before the cycle test so the error path ends with the repeated
            // element. Example: root A has child B whose child is A again: A gets [A], B gets [A,
            // B], and the third call finds A in [A, B] and throws with the path A -> B -> A.
            _newParents = parents.Append(data).ToArray();
            // Проверяем цикл
            if (parents.Contains(data))
            {
                var path = _newParents.Select(obj => obj.ToString());
                // Because Refresh constructs children recursively, this throw is what stops
                // endless recursion on a cyclic children map.
                throw new StandardStructureCycleException(
                    $"Ошибка в типовом составе: АиКИ входит в состав самой себя{Environment.NewLine}{String.Join(" -> ", path)}");
            }

            _owner = owner;
            UiApplicationService = uiApplicationService;
            _securityService = securityService;
            _modelLogService = modelLogService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _editCountersAndResourcesController = editCountersAndResourcesController;
            _entityCommandFactory = entityCommandFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _uiEntityManager = uiEntityManager;
            // The counters card button is enabled only for non-fictitious elements; IsNotFiction
            // raises CanExecuteChanged whenever it flips.
            _editCountersAndResourcesHistoryCommand = new RelayCommand(DoEditResourceCard, CanEditResourceCard);
            // Assigned last because the setter calls Refresh, which reads _owner and the services
            // and builds the child subtree.
            StandardToirObject = data;
        }


        //Управление Кнопкой "Открыть карточку счётчиков"
        private bool CanEditResourceCard()
        {
            return IsNotFiction;
        }


        //Открыть карточку счётчиков при нажатии кнопки
        private void DoEditResourceCard()
        {
            // Queued with BeginInvoke on the current thread's dispatcher, so the dialog opens
            // after the click handler returns rather than inside it.
            Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() => {
                var form = new EditCountersAndResourcesForm();
                // The dialog view model receives this node and the owner's shared resource history
                // view model.
                var viewModel = new EditCountersAndResourcesViewModel(this, _owner.GetResourceHistoryViewModel(), UiApplicationService, _dataStructService,
                    _entityManager, _entityCommandFactory, _entityRepositoryFactory,
                    _uiEntityManager);

                form.DataContext = viewModel;

                // Start and finish log entries bracket the dialog, and both name the edited
                // object.
                _modelLogService.AddLogAction(LogAction.Custom, ToirLogMessage.GetMessage(ToirLogAction.CountersAndResourcesEdit, ToirLogActionStage.Start, _standardToirObject));

                viewModel.StandardToirObject = _standardToirObject;
                viewModel.Title = $"Счётчики и ресурсы ({_standardToirObject})";
                // The lines below run after ShowWpfDialog returns; counters may have been edited
                // there, so convertibility and the caption are recomputed.
                UiApplicationService.ShowWpfDialog(form);
                //После обновления должны заново пересоздать кнопку "Конвертировать в РЭ" 
                IsConvertable = (_editCountersAndResourcesController.GetCountersInheritance(_standardToirObject) == CountersInheritance.Individual);
                // Clearing the cache makes the next read of CountersAndResourcesString call
                // GetCaption again.
                _countersAndResourcesString = null;
                OnPropertyChanged(nameof(CountersAndResourcesString));

                _modelLogService.AddLogAction(LogAction.Custom, ToirLogMessage.GetMessage(ToirLogAction.CountersAndResourcesEdit, ToirLogActionStage.Finish, _standardToirObject));
            }));
        }


        //Открытие карточки элемента типового состава при нажатии кнопки "Открыть карточку"
        public void DoEditEntity()
        {
            // EntityEdit shows the entity card as a dialog and saves it; only when it returns true
            // is the node refreshed, which re-reads every field and rebuilds all children.
            if (_entityCommandFactory.EntityEdit(new EntityEditCommandContext
            {
                Entity = _standardToirObject,
                NeedSave = true,
                ShowDialog = true
            }))
            {
                Refresh();
            }
        }


        //Сохранение элемента типового состава
        public bool FlushChangesToEntity()
        {
            // Copies each edited value back only when it differs from the entity and returns true
            // if at least one was written, so the caller can tell whether anything changed.
            bool result = false;

            // PdoFolderCode and NumberInPdoFolder show an empty string for fictitious elements,
            // but these comparisons use the backing fields, so a stored code is not replaced by
            // that display value.
            if (_standardToirObject.Kod_PDO_papka != _pdoFolderCode)
            {
                _standardToirObject.Kod_PDO_papka = _pdoFolderCode;
                result = true;
            }

            if (_standardToirObject.Kod_PDO_nomer_v_papke != _numberInPdoFolder)
            {
                _standardToirObject.Kod_PDO_nomer_v_papke = _numberInPdoFolder;
                result = true;
            }

            if (!Equals(_standardToirObject.Priznak_pasporta, _selectedPassportCharacteristic))
            {
                _standardToirObject.Priznak_pasporta = _selectedPassportCharacteristic;
                result = true;
            }

            if (!Equals(_standardToirObject.Organizaciya_izgotovitelj, _selectedManufacturer))
            {
                // The cast expects the selected manufacturer to be a BaseOrgStructureElement or
                // null; any other IEntity type throws InvalidCastException.
                _standardToirObject.Organizaciya_izgotovitelj = (BaseOrgStructureElement) _selectedManufacturer;
                result = true;
            }

            // ReSharper disable once PossibleInvalidOperationException
            if (_standardToirObject.IsPervayaGruppaBezopasnosti != _isPervayaGruppaBezopasnosti)
            {
                // The entity flag is nullable while the field is not: when the entity holds null,
                // Refresh loaded false, and null != false is true, so a flush writes false and
                // returns true even if the user changed nothing.
                _standardToirObject.IsPervayaGruppaBezopasnosti = _isPervayaGruppaBezopasnosti;
                result = true;
            }

            return result;
        }


        //Элемент типового состава
        public BaseStandardToirObject StandardToirObject
        {
            get { return _standardToirObject; }
            set
            {
                // A null value is rejected before the field or the children are touched.
                if (value == null) throw new ArgumentNullException(nameof(value));
                _standardToirObject = value;
                // IsPervayaGruppaBezopasnostiVisible depends only on the entity's type, so it is
                // announced whenever the entity is replaced.
                OnPropertyChanged(nameof(IsPervayaGruppaBezopasnostiVisible));
                Refresh();
            }
        }


        //Обновить структуру
        private void Refresh()
        {
            // Создаётся список с назначеннными элементам свойствами и статусами. Для последующего отображения. 

            //Очищаем структуру
            foreach (IStandardStructureElementViewModel child in VisibleChildren)
            {
                ((StandardDetailViewModel) child).Parent = null;
            }

            // The loop above unhooks each old child from this node before the list is emptied; the
            // children are then created anew below.
            VisibleChildren.Clear();

            //Определяем изначальные значения свойств элемента
            IsNotFiction = !(_standardToirObject is StandardAircraft ||
                             _standardToirObject is Tipovaya_sistema_VS ||
                             _standardToirObject is Tipovoj_fiktivnij_element_sostava);

            // IsNotFiction is false for StandardAircraft, Tipovaya_sistema_VS and
            // Tipovoj_fiktivnij_element_sostava objects. A non-fictitious element is convertible
            // only when no entry in the owner's CountersOfStandardDetails has it as Tipovoj_AiKI.
            IsConvertable = IsNotFiction && _owner.CountersOfStandardDetails.All(c => c.Tipovoj_AiKI != _standardToirObject);
            Name = _standardToirObject.ToString();
            PdoFolderCode = _standardToirObject.Kod_PDO_papka;
            NumberInPdoFolder = _standardToirObject.Kod_PDO_nomer_v_papke;
            // A null first-safety-group flag on the entity is shown as false.
            IsPervayaGruppaBezopasnosti = _standardToirObject.IsPervayaGruppaBezopasnosti ?? false;
            SelectedManufacturer = _standardToirObject.Organizaciya_izgotovitelj;
            SelectedPassportCharacteristic = _standardToirObject.Priznak_pasporta;

            var dispatcher = Application.Current.Dispatcher;

            // The icon is read on the application's UI thread, either directly when already on it
            // or through a synchronous Invoke, so Image is set before Refresh continues.
            if (dispatcher.CheckAccess())
            {
                Image = UIObjectInfo.GetInfo(_standardToirObject).Icon;
            }
            else
            {
                dispatcher.Invoke(() =>
                {
                    Image = UIObjectInfo.GetInfo(_standardToirObject).Icon;
                });
            }

            //Отображаем и обновляем в "Состав" все назначенные элементам типового состава дочерние элементы
            if (_owner.MapOfChildren.ContainsKey(_standardToirObject))
            {
                // Children come from the owner's map keyed by the entity; an element with no entry
                // gets no children. They are ordered by Name, and each receives this node's
                // ancestor chain, so building a child also builds its whole subtree.
                foreach (BaseStandardToirObject standardToirObject in _owner.MapOfChildren[_standardToirObject].OrderBy(o => o.Name))
                {
                    VisibleChildren.Add(new StandardDetailViewModel(
                        _owner,
                        standardToirObject,
                        this.UiApplicationService,
                        _securityService, 
                        _modelLogService,
                        _dataStructService,
                        _entityManager,
                        _editCountersAndResourcesController,
                        _entityCommandFactory,
                        _entityRepositoryFactory,
                        _uiEntityManager,
                        _newParents)
                    {
                        Parent = this
                    });
                }
            }

            // Debug-only check that the children are in name order; the OrderBy above produces
            // that order.
            Debug.Assert(VisibleChildren.Count == 0 ||
                         VisibleChildren.SequenceEqual(VisibleChildren.OrderBy(c =>
                             ((StandardDetailViewModel) c).StandardToirObject.Name)));

            // Announces the caption so bound views read it again after the rebuild.
            OnPropertyChanged(nameof(CountersAndResourcesString));
        }


        //Проверить наличие дочерних счётчиков
        internal bool HasChildrenCounters(ICounterClass counterClass)
        {
            // Searches the descendants of this node, not the node itself.
            return HasChildrenCounters(_standardToirObject, counterClass);
        }


        /// <summary>
        /// Depth-first search through the owner's children map: true as soon as a child has its own
        /// Individual counter of the given class or any of that child's descendants does; false for
        /// an element with no map entry or when nothing matches.
        /// </summary>
        private bool HasChildrenCounters(BaseStandardToirObject toirObject, ICounterClass counterClass)
        {
            BaseStandardToirObject[] children;
            if (!_owner.MapOfChildren.TryGetValue(toirObject, out children))
            {
                return false;
            }

            foreach (BaseStandardToirObject child in children)
            {
                if (child.GetCounters(false).Any(counter => counter.Inheritance == CounterInheritance.Individual && counter.CounterClass == counterClass))
                {
                    return true;
                }

                if (HasChildrenCounters(child, counterClass))
                {
                    return true;
                }
            }

            return false;
        }


        /*===СТРУКТУРА===*/

        //Выбранный объект не является фиктивным элементом состава
        public bool IsNotFiction
        {
            get { return _isNotFiction; }
            private set
            {
                // Besides IsNotFiction, the manufacturer and passport names are announced, and
                // when the value changes the command's CanExecute is re-evaluated.
                if (SetPropertyValue(ref _isNotFiction, value, nameof(IsNotFiction),
                    nameof(SelectedManufacturerName), nameof(SelectedPassportCharacteristicName)))
                {
                    _editCountersAndResourcesHistoryCommand.OnCanExecuteChanged();
                }
            }
        }


        //Первая группа безопасности 
        public bool IsPervayaGruppaBezopasnosti
        {
            get { return _isPervayaGruppaBezopasnosti; }
            set { SetPropertyValue(ref _isPervayaGruppaBezopasnosti, value, nameof(IsPervayaGruppaBezopasnosti)); }
        }

        //Отображение свойства "Первая группа безопасности" в карточке объекта
        public bool IsPervayaGruppaBezopasnostiVisible => _standardToirObject is Tipovoe_resursnoe_izdelie;


        //Отметка о необходимости конвертации элемента типового состава
        public bool ShouldBeConverted
        {
            get { return _shouldBeConverted; }
            set
            {
                // The stored value is IsConvertable && value, so ShouldBeConverted cannot become
                // true on an element that is not convertible; the owner is notified only when the
                // stored value changes, so it can re-check its convert command.
                if (SetPropertyValue(ref _shouldBeConverted, IsConvertable && value, nameof(ShouldBeConverted)))
                {
                    _owner.OnConvertToResourceDetailCommandIsEnabledPropertyChanged();
                }
            }
        }

        //Конвертируемый объект
        public bool IsConvertable
        {
            get { return _isConvertable; }
            set
            {
                if (SetPropertyValue(ref _isConvertable, value, nameof(IsConvertable)))
                {
                    // Losing convertibility also clears the conversion mark, which in turn
                    // notifies the owner.
                    if (!_isConvertable)
                        ShouldBeConverted = false;
                }
            }
        }


        //Название элемента типового состава
        public string Name
        {
            get { return _name; }
            private set { SetPropertyValue(ref _name, value, nameof(Name)); }
        }


        /*===КАРТОЧКА ЭЛЕМЕНТА ТИПОВОГО СОСТАВА===*/

        //Код ПДО папки, в котоой хранится паспорт к РЭ/РИ
        public string PdoFolderCode
        {
            get
            {
                // Fictitious elements show an empty code while the stored value is kept.
                if (!_isNotFiction)
                    return "";

                return _pdoFolderCode;
            }
            set { SetPropertyValue(ref _pdoFolderCode, value, nameof(PdoFolderCode)); }
        }

        //Номер в папке
        public string NumberInPdoFolder
        {
            get
            {
                if (!_isNotFiction)
                    return "";

                return _numberInPdoFolder;
            }
            set { SetPropertyValue(ref _numberInPdoFolder, value, nameof(NumberInPdoFolder)); }
        }

        /*Редактируемость свойств и их список Карточки элемента типового состава*/
        //Максимальная длина кода ПДО папки
        public int MaxLengthOfPdoFolderCode => _owner.MaxLengthOfPdoFolderCode;

        //В правом комбобоксе - Какую папку на выбор показывать
        public IEnumerable<string> PdoFolderCodeItemList => _owner.PdoFolderCodeItemList;

        //Редактируемость кода ПДО папки
        public bool IsPdoFolderCodeEditable => _owner.IsPdoFolderCodeEditable;

        //Максимальная длина номера в папке
        public int MaxLengthOfNumberInPdoFolder => _owner.MaxLengthOfNumberInPdoFolder;

        //Список для комбобокса признак паспорта
        public IEnumerable<KlassifikatorPriznakovPasporta> PassportCharacteristics => _owner.PassportCharacteristics;

        //Выбранное значение для комбобокса признак паспорта
        public KlassifikatorPriznakovPasporta SelectedPassportCharacteristic
        {
            get { return _selectedPassportCharacteristic; }
            set
            {
                // Also announces SelectedPassportCharacteristicName, whose text comes from this
                // selection.
                SetPropertyValue(ref _selectedPassportCharacteristic, value, nameof(SelectedPassportCharacteristic),
                    nameof(SelectedPassportCharacteristicName));
            }
        }

        // Название признака паспорта
        public string SelectedPassportCharacteristicName
        {
            get
            {
                if (_selectedPassportCharacteristic == null)
                    return "";
                return _selectedPassportCharacteristic.Name;
            }
        }

        //Список для комбобокса Изготовитель — возможные элементы оргструктуры
        public IEnumerable<IEntity> Manufacturers => _owner.Factories;

        //Выбранное значение для комбобокса Изготовитель
        public IEntity SelectedManufacturer
        {
            get { return _selectedManufacturer; }
            set { SetPropertyValue(ref _selectedManufacturer, value, nameof(SelectedManufacturer), nameof(SelectedManufacturerName)); }
        }

        // Название выбранного производителя
        public string SelectedManufacturerName => _selectedManufacturer?.ToString() ?? "";


        /*Карточка счётчиков и ресурсов*/
        //История и команда с кнопки
        public string CountersAndResourcesHistory
        {
            get { return _countersAndResourcesHistory; }
            private set { SetPropertyValue(ref _countersAndResourcesHistory, value, nameof(CountersAndResourcesHistory)); }
        }

        public ICommand EditCountersAndResourcesHistoryCommand => _editCountersAndResourcesHistoryCommand;

        /*Изображение для деревьев*/
        public ImageSource Image { get; private set; }


        /*===СВЯЗКА===*/
        //Указание на родительский элемент
        public IStandardStructureElementViewModel Parent { get; private set; }

        /// <summary>
        /// Built lazily by EditCountersAndResourcesViewModel.GetCaption; a null caption is cached
        /// as an empty string, so GetCaption is not called again until the cache is cleared.
        /// </summary>
        public string CountersAndResourcesString
        {
            get
            {
                // Сохраняем в кэше для ускорения работы
                if (_countersAndResourcesString == null)
                {
                    _countersAndResourcesString = EditCountersAndResourcesViewModel.GetCaption(_standardToirObject) ?? string.Empty;
                }
                return _countersAndResourcesString;
            }
        }

        /// <summary>
        /// Clears the cached caption and raises the change, so the next read calls GetCaption
        /// again.
        /// </summary>
        public void OnCountersAndResourcesStringPropertyChanged()
        {
            _countersAndResourcesString = null;
            OnPropertyChanged(nameof(CountersAndResourcesString));
        }


        //Базовый документ по умолчанию
        public BaseDocument DefaultBaseDocument
        {
            // Stored on the owner, so setting it through any node changes the default seen by all
            // nodes.
            get { return _owner.DefaultBaseDocument; }
            set { _owner.DefaultBaseDocument = value; }
        }
    }
}
