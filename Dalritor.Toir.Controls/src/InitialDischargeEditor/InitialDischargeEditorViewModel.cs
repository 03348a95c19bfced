/*
 * Backs an editor for the initial and actual counter discharges of a ToirObject that is either an
 * Aircraft or a BazovoeOsnovnoeIzdelieVS. The constructor checks the object's type, stores the
 * services and builds the commands, then calls Refresh. Refresh chooses the actual date, asks the
 * controller for a model and rebuilds Ancestors and ItemSource, with one InitialDischargeViewModel
 * per counter. SaveChanges gathers the pending entities from the rows, validates them and saves
 * them. If validation or the save fails, every change is rejected and an error message is shown.
 * Several properties are computed from others, so their setters raise change notifications for the
 * dependents as well.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.InitialDetailDischargeEditor;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.InitialDischargeEditor
{
    public class InitialDischargeEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// True when a date was passed to the constructor. Refresh then keeps that date instead of
        /// replacing it with Data_pervoj_spravki or the installation date.
        /// </summary>
        private readonly bool _isCustomActualDate;

        private readonly RelayCommand _refreshCommand;

        private readonly RelayCommand _editRecordingStartDateCommand;

        /// <summary>
        /// This secured command does the real work. The relay command delegates both Execute and
        /// CanExecute to it.
        /// </summary>
        private readonly EditRecordingStartDateCommand _editRecordingStartDateSecurableCommand;

        private readonly MovementHistory _movementHistory;

        private readonly IUIApplicationService _uiApplicationService;

        private readonly IInitialDetailDischargeEditorController _initialDetailDischargeEditorController;

        private readonly IExpressionEvaluator _expressionEvaluator;

        private readonly IExpressionParsing _expressionParsing;

        private readonly IUIEntityManager _uiEntityManager;

        private bool _isCalculationModeAllowed;

        private BaseRealToirObject _selectedAncestor;

        /// <summary>
        /// This field holds only the requested flag. The IsCalculationMode getter also requires
        /// that calculation is allowed and that an ancestor is selected.
        /// </summary>
        private bool _isCalculationMode;

        private DateTime? _actualDate;

        private string _actualDateTitleFormat;

        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;

        public ObservableList<BaseRealToirObject> Ancestors { get; } = new ObservableList<BaseRealToirObject>();

        public ObservableList<InitialDischargeViewModel> ItemSource { get; } = new ObservableList<InitialDischargeViewModel>();

        /// <summary>
        /// Throws ArgumentNullException for a null toirObject and ArgumentException for any type
        /// other than the two supported ones. A supplied actualDate is cut to its date part.
        /// </summary>
        public InitialDischargeEditorViewModel(
            BaseRealToirObject toirObject,
            MovementHistory movementHistory,
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IGuiAircraftCommands guiAircraftCommands,
            IInitialDetailDischargeEditorController initialDetailDischargeEditorController,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IUIEntityManager uiEntityManager,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator,
            DateTime? actualDate = null)
        {
            if (toirObject == null)
            {
                throw new ArgumentNullException(nameof(toirObject));
            }
            ToirObject = toirObject;
            _movementHistory = movementHistory;
            _uiApplicationService = uiApplicationService;
            _initialDetailDischargeEditorController = initialDetailDischargeEditorController;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _uiEntityManager = uiEntityManager;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;

            if (actualDate != null)
            {
                _actualDate = actualDate.Value.Date;
                _isCustomActualDate = true;
            }

            var aircraft = ToirObject as Aircraft;
            var valueVS = ToirObject as BazovoeOsnovnoeIzdelieVS;
            if (aircraft == null && valueVS == null)
            {
                throw new ArgumentException($"Недопустимый тип объекта ТОиР ({ToirObject.GetType()})");
            }
            Title = string.Format(Properties.Resources.InitialDischargeEditor_Title, ToirObject);

            _editRecordingStartDateSecurableCommand = new EditRecordingStartDateCommand(securityService, guiAircraftCommands);
            _refreshCommand = new RelayCommand(Refresh);
            _editRecordingStartDateCommand = new RelayCommand(DoEditRecordingStartDate, CanEditRecordingStartDate);

            // Refresh runs last because it relies on the controller field and the custom-date flag
            // set above.
            Refresh();
        }

        private void Refresh()
        {
            // The format is reset on every refresh so that a label chosen in an earlier pass does
            // not persist.
            ActualDateTitleFormat = "{0:dd.MM.yyyy}";
            if (!_isCustomActualDate)
            {
                ActualDate = ToirObject.Data_pervoj_spravki?.Date;
                ActualDateTitleFormat = "Дата начала учёта: {0:dd.MM.yyyy}";
            }

            var valueVS = ToirObject as BazovoeOsnovnoeIzdelieVS;
            // Calculation mode is considered only for an installed item with an "Установка"
            // movement. In every other case it is switched off.
            if (valueVS != null && _movementHistory != null && _movementHistory.Action == "Установка")
            {
                InstallationDate = _movementHistory.Data_peremescheniya.Value.Date;
                // Calculation is allowed only when the installation date is strictly earlier than
                // the actual date. Otherwise, unless the date is custom, the actual date moves to
                // the installation date and the label changes.
                IsCalculationModeAllowed = InstallationDate < ActualDate;
                if (!IsCalculationModeAllowed && !_isCustomActualDate)
                {
                    ActualDate = InstallationDate;
                    ActualDateTitleFormat = "Дата установки: {0:dd.MM.yyyy}";
                }
            }
            else
            {
                IsCalculationModeAllowed = false;
            }
            // Without an actual date no model is built, so Ancestors and ItemSource keep whatever
            // they held before.
            if (ActualDate == null)
            {
                return;
            }

            var model = valueVS != null
                ? _initialDetailDischargeEditorController.CreateModel(valueVS, InstallationDate, ActualDate.Value)
                : _initialDetailDischargeEditorController.CreateModel((Aircraft) ToirObject, ActualDate.Value);
            Ancestors.ReplaceContents(model.Ancestors);
            OnPropertyChanged(nameof(ToirObjectHasAnyAncestor));
            // The first ancestor is selected by default. When there are no ancestors it becomes
            // null, which also turns calculation mode off.
            SelectedAncestor = Ancestors.FirstOrDefault();

            var items = new List<InitialDischargeViewModel>();
            var details = model.InitialDetailDischarges;
            var detailsActual = model.ActualDetailDischarges;
            var ancestors = model.InitialAncestorsDischarges;
            var ancestorsActual = model.ActualAncestorsDischarges;
            // Rows follow the counters' Poryadok order.
            var counters = model.DetailCounters.OrderBy(i => i.Spravochnik_schetchikov.Poryadok);
            foreach (var counter in counters)
            {
                var counterKind = counter.Spravochnik_schetchikov;
                var currentDetailDischarge = FindDischarge(details, counterKind);
                // Each ancestor maps to its discharge for this counter kind, or to null when it
                // has none.
                var ancestorsDetailDischarges = ancestors.ToDictionary(p => p.Key, p => FindDischarge(p.Value, counterKind));
                var currentDetailDischargeActual = FindDischarge(detailsActual, counterKind);
                var ancestorsDetailDischargesActual = ancestorsActual.ToDictionary(p => p.Key, p => FindDischarge(p.Value, counterKind));
                var ancestorsWithNotNullDischarge = new HashSet<BaseRealToirObject>(ancestorsDetailDischarges.Where(p => p.Value != null).Select(p => p.Key));

                // When Remontoprigodnostj is not true, TotalPpr is cleared on both the initial and
                // the actual discharge of the object itself.
                if (((AnyToirObject)ToirObject).Remontoprigodnostj != true)
                {
                    currentDetailDischarge.TotalPpr = null;
                    currentDetailDischargeActual.TotalPpr = null;
                }
                var viewModel =
                    new InitialDischargeViewModel(
                        this,
                        counter,
                        ancestorsWithNotNullDischarge,
                        currentDetailDischarge,
                        ancestorsDetailDischarges,
                        currentDetailDischargeActual,
                        ancestorsDetailDischargesActual);
                items.Add(viewModel);
                // Each row is subscribed to this view model's PropertyChanged event through
                // Owner_PropertyChanged.
                PropertyChanged += viewModel.Owner_PropertyChanged;
            }

            ItemSource.ReplaceContents(items);
            // ItemSource has just been replaced, so its count-based flag is re-announced.
            OnPropertyChanged(nameof(HasNoncalendarCounters));
        }

        /// <summary>
        /// Returns the first discharge whose counter kind equals kind, or null if there is none.
        /// The static Equals also copes with null kinds.
        /// </summary>
        private static DannieRuchnie FindDischarge(IEnumerable<DannieRuchnie> discharges, SpravochnikVidovSchetchikov kind)
        {
            return discharges.FirstOrDefault(d => Equals(d.Schetchik.Spravochnik_schetchikov, kind));
        }

        /// <summary>
        /// The refresh reloads the date after the recording start date has been edited.
        /// </summary>
        private void DoEditRecordingStartDate()
        {
            _editRecordingStartDateSecurableCommand.Execute(ToirObject);
            Refresh();
        }

        private bool CanEditRecordingStartDate()
        {
            return _editRecordingStartDateSecurableCommand.CanExecute();
        }

        public bool SaveChanges()
        {
            // The results are copied into a list at once, so each row's
            // FlushChangesAndGetEntitiesToSave runs only one time even though the entities are
            // enumerated several times below.
            var groupsOfEntitiesToSave = ItemSource.SelectMany(i => i.FlushChangesAndGetEntitiesToSave());
            var entitiesToSale = new List<IEntity>(groupsOfEntitiesToSave);

            // Валидация полученных объектов перед сохранением, если есть ошибки, то отменяем вызов операции сохранения
            var brokenRuleArgs = new BrokenRuleArgs();
            var isCorrect = true;
            foreach (var entity in entitiesToSale)
            {
                // The &= operator keeps validating after the first failure, so brokenRuleArgs
                // collects the problems of every entity.
                isCorrect &= entity.Validate(_expressionEvaluator, _expressionParsing, _expressionConverter, _expressionValidator, brokenRuleArgs, null);
            }
            if (!isCorrect)
            {
                // On a validation failure the changes of all collected entities are rolled back,
                // not only those of the failing ones.
                foreach (var entity in entitiesToSale)
                {
                    entity.RejectChanges();
                }
                _uiApplicationService.ShowMessage(brokenRuleArgs.Description, "Ошибка при сохранении", ButtonsType.Ok, IconType.Error, null);
                return false;
            }

            try
            {
                // When saving throws, the same rollback runs and the exception message is shown.
                // The method returns true only after a save that did not throw.
                _uiEntityManager.SaveEntities(entitiesToSale, true, false, null);
            }
            catch (Exception exception)
            {
                foreach (var entity in entitiesToSale)
                {
                    entity.RejectChanges();
                }
                _uiApplicationService.ShowMessage(exception.Message, "Ошибка при сохранении", ButtonsType.Ok, IconType.Error, null);
                return false;
            }

            return true;
        }

        public ICommand RefreshCommand => _refreshCommand;

        public string Title { get; }

        #region Ancestors

        public bool ToirObjectHasAnyAncestor => Ancestors.Count > 0;

        public BaseRealToirObject SelectedAncestor
        {
            get => _selectedAncestor;
            // IsCalculationMode is notified as well because its getter depends on the selected
            // ancestor.
            set => SetPropertyValue(ref _selectedAncestor, value, nameof(SelectedAncestor), nameof(IsCalculationMode));
        }

        #endregion

        #region ActualDate

        /// <summary>
        /// Fills the current format with ActualDate. For example, with the date-only format it
        /// shows just the dd.MM.yyyy date.
        /// </summary>
        public string ActualDateTitle => string.Format(_actualDateTitleFormat, ActualDate);

        private string ActualDateTitleFormat
        {
            set => SetPropertyValue(ref _actualDateTitleFormat, value, nameof(ActualDateTitle));
        }

        public DateTime? ActualDate
        {
            get => _actualDate;
            // HasActualDate, ActualDateTitle and IsEditRecordingStartDateButtonVisible are all
            // computed from this field, so each one is notified too.
            private set => SetPropertyValue(
                ref _actualDate,
                value,
                nameof(ActualDate),
                nameof(HasActualDate),
                nameof(ActualDateTitle),
                nameof(IsEditRecordingStartDateButtonVisible));
        }

        public bool HasActualDate => _actualDate != null;

        #endregion

        #region ItemSources

        public bool HasNoncalendarCounters => ItemSource.Count > 0;

        #endregion

        #region OtherCommandsAndProperties

        public ICommand EditRecordingStartDateCommand => _editRecordingStartDateCommand;

        public bool IsCalculationModeAllowed
        {
            get => _isCalculationModeAllowed;
            set => SetPropertyValue(ref _isCalculationModeAllowed, value, nameof(IsCalculationModeAllowed), nameof(IsCalculationMode));
        }

        /// <summary>
        /// The edit button is offered only while there is no actual date.
        /// </summary>
        public bool IsEditRecordingStartDateButtonVisible => !HasActualDate;

        #endregion

        public DateTime InstallationDate { get; private set; }

        public BaseRealToirObject ToirObject { get; }

        /// <summary>
        /// True only when Remontoprigodnostj is true. A null value counts as false.
        /// </summary>
        public bool CanEditToirObjectPpr => (((AnyToirObject)ToirObject).Remontoprigodnostj ?? false).Equals(true);

        public bool IsCalculationMode
        {
            get => _isCalculationMode && IsCalculationModeAllowed && SelectedAncestor != null;
            // The setter compares the effective value before and after the change and raises a
            // notification only when it differs. Setting true while calculation is not allowed
            // therefore stores the flag silently, and the flag takes effect later when
            // IsCalculationModeAllowed or SelectedAncestor changes and notifies.
            set
            {
                var wasModeActive = IsCalculationMode;
                _isCalculationMode = value;
                if (wasModeActive != IsCalculationMode)
                {
                    OnPropertyChanged(nameof(IsCalculationMode));
                }
            }
        }
    }
}
