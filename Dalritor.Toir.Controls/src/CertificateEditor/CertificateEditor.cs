/*
 * Opens the certificate (Spravka) editor form. GetEditor(IEntity, filter, parentControl) is the
 * runtime entry point: an unsaved certificate first goes through a template-and-aircraft selection
 * step, and any other entity opens in Edit mode. Both paths end in GetEditor(Spravka, mode, out
 * logAction). That method picks the log action for the mode, writes a start-of-form log entry, and
 * binds a new CertificateEditorViewModel to a new CertificateEditorForm. Most injected services
 * are only forwarded to the two view models, and the class keeps no mutable state between calls.
 */
namespace Dalritor.Toir.Controls.CertificateEditor
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;

    using Dalritor.Wpf.Controls.Controls;
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.EntityFilter;
    using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
    using Dalritor.Core.DataStruct.EntityCollections;
    using Dalritor.Core.DataStruct.Editors;
    using Dalritor.Core.DataStruct.Services;
    using Dalritor.Core.Security;
    using Dalritor.Toir.Entities.Commands;
    using Dalritor.Toir.Entities.Controllers;
    using Dalritor.Toir.Entities.Controllers.SelectStandartCertificate;
    using Dalritor.Toir.Entities.FlexibleResource;
    using Dalritor.Toir.Entities.Log;
    using Dalritor.Core.ModelServices.Interfaces;
    using Dalritor.Wpf.Controls.DataStruct.Commands;
    using Dalritor.Wpf.Controls.DataStruct.Interfaces;
    using Dalritor.Wpf.Controls.EditorForm;
    using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
    using Dalritor.Wpf.Controls;
    using Dalritor.Core.DataStruct.Activities.Validation;
    using Dalritor.Toir.Entities.ToirObjectStructure;
    using Dalritor.Core.DataStruct.Exceptions;
    using Dalritor.Core.Components;
    using Dalritor.Wpf.Controls.Data;
    using Dalritor.Toir.Controls.SelectStandartCertificate;

    using static Dalritor.Toir.Controls.Properties.Resources;

    [DisplayName("Редактор справки")]
    public class CertificateEditor : IRuntimeEditor
    {
        /// <summary>
        /// Every service is set once in the constructor and never reassigned; besides forwarding,
        /// the UI service shows dialogs and messages and the log service records form opening.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IModelLogService _modelLogService;
        private readonly IGuiAircraftCommands _guiAircraftCommands;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly ICertificateEditorController _certificateEditorController;
        private readonly IFlightController _flightController;
        private readonly ISelectStandartCertificateController _selectStandartCertificateController;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IEditorFormFactory _editorFormWpfFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IUIEntityManager _uiEntityManager;
        private readonly IWpfContextMenuService _wpfContextMenuService;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;

        public CertificateEditor(
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IModelLogService modelLogService,
            IGuiAircraftCommands guiAircraftCommands,
            IDataStructService dataStructService,
            IEntityManager entityManager,
            IExpressionEvaluator expressionEvaluator,
            ICertificateEditorController certificateEditorController,
            IFlightController flightController,
            ISelectStandartCertificateController selectStandartCertificateController,
            IExpressionParsing expressionParsing,
            IEntityCommandFactory entityCommandFactory,
            IEditorFormFactory editorFormWpfFactory,
            IEntityRepositoryFactory entityRepositoryFactory,
            IUIEntityManager uiEntityManager,
            IWpfContextMenuService wpfContextMenuService,
            IExpressionConverter expressionConverter,
            IExpressionValidator expressionValidator)
        {
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _modelLogService = modelLogService;
            _guiAircraftCommands = guiAircraftCommands;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _certificateEditorController = certificateEditorController;
            _flightController = flightController;
            _selectStandartCertificateController = selectStandartCertificateController;
            _expressionParsing = expressionParsing;
            _entityCommandFactory = entityCommandFactory;
            _editorFormWpfFactory = editorFormWpfFactory;
            _entityRepositoryFactory = entityRepositoryFactory;
            _uiEntityManager = uiEntityManager;
            _wpfContextMenuService = wpfContextMenuService;
            _expressionConverter = expressionConverter;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// Builds the form for a certificate in the given mode. logAction is always assigned, even
        /// when null is returned: it is ViewCertificate for a null certificate or an unlisted mode,
        /// and otherwise the action matching the mode. Returns null for a null certificate or when
        /// building the view model fails with EntityPropertyValueException.
        /// </summary>
        public CertificateEditorForm GetEditor(Spravka certificate, CertificateEditorMode mode, out ToirLogAction logAction)
        {
            logAction = ToirLogAction.ViewCertificate;

            // Checked before logging, so a null certificate leaves no log entry.
            if (certificate is null)
                return null;

            switch (mode)
            {
                case CertificateEditorMode.View:
                    logAction = ToirLogAction.ViewCertificate;
                    break;
                case CertificateEditorMode.Create:
                    logAction = ToirLogAction.CreateCertificate;
                    break;
                case CertificateEditorMode.Edit:
                    logAction = ToirLogAction.EditCertificate;
                    break;
                // Any other mode keeps the ViewCertificate value set at the top.
                default:
                    break;
            }

            // The start entry is written before the view model is built, so it is recorded even
            // when construction then fails and null is returned.
            _modelLogService.AddLogAction(ModelServices.LogAction.OpenForm,
                ToirLogMessage.GetMessage(logAction, ToirLogActionStage.Start, certificate.VS));

            var editor = new CertificateEditorForm();
            // Null when there is no current control or it does not implement IRefreshableControl;
            // the view model receives it either way.
            var activeWorkspaceControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl;

           
            try
            {
                // The certificate, mode and chosen log action travel with the services into the
                // view model. Only EntityPropertyValueException is caught below; any other
                // exception reaches the caller.
                var viewModel = new CertificateEditorViewModel(certificate, mode, logAction, 
                    activeWorkspaceControl,
                    _uiApplicationService, 
                    _securityService, 
                    _guiAircraftCommands, 
                    _dataStructService, 
                    _entityManager, 
                    _expressionEvaluator, 
                    _certificateEditorController, 
                    _flightController,
                    _expressionParsing,
                    _entityCommandFactory,
                    _editorFormWpfFactory,
                    _entityRepositoryFactory,
                    _uiEntityManager,
                    _wpfContextMenuService,
                    _expressionConverter,
                    _modelLogService,
                    _expressionValidator
                    );

                // Binding happens only after the view model is fully built.
                editor.DataContext = viewModel;
            }
            catch (EntityPropertyValueException e)
            {
                // Shows the exception text in an error dialog with a single OK button, and the
                // caller gets no form.
                _uiApplicationService.ShowMessage(e.Message, @"Ошибка данных", ButtonsType.Ok, IconType.Error);
                return null;
            }
            

            return editor;
        }

        /// <summary>
        /// Returns true when the type, or any type returned by GetBaseTypesAndSelf(true), is named
        /// "Spravka"; matching is by name only, and a null type gives false.
        /// </summary>
        public bool CanEdit(EntityType context)
        {
            if (context is null)
                return false;
            var types = context.GetBaseTypesAndSelf(true);
            return types.Any(type => type.Name == "Spravka");
        }

        /// <summary>
        /// The aircraft is the first Aircraft constant found in the filter, else the certificate's
        /// own VS. The template is the first SpravkaTipovaya constant in the filter, or null if
        /// there is none.
        /// </summary>
        public UIElement GetEditor(IEntity entity, Expression filter, object parentControl)
        {
            var newSpravka = entity as Spravka;
            var entityAircraft = filter.GetAllSubexpressions<ConstantExpression>().FirstOrDefault(c => c.Value is Aircraft)?.Value as Aircraft;
            entityAircraft = entityAircraft ?? newSpravka?.VS;

            var entityTypical = filter.GetAllSubexpressions<ConstantExpression>().FirstOrDefault(c => c.Value is SpravkaTipovaya)?.Value as SpravkaTipovaya;
            // A certificate with no UID yet counts as new and goes through selection. Everything
            // else opens in Edit mode; a non-Spravka entity becomes null there and yields no form.
            if (newSpravka != null && newSpravka.UID == null)
            {
                return GetEditorForNewValue(newSpravka, entityAircraft, entityTypical, _uiApplicationService, _entityManager);
            }

            return GetEditorForValue(entity as Spravka, CertificateEditorMode.Edit);
        }

        /// <summary>
        /// Forwards to GetEditor and drops the log action it reports.
        /// </summary>
        private UIElement GetEditorForValue(Spravka spravka, CertificateEditorMode edit)
        {
            return GetEditor(spravka, edit, out var dummy);
        }

        /// <summary>
        /// Prepares a new certificate from a chosen template and aircraft, then opens it in Create
        /// mode, which logs CreateCertificate. Returns null if the selection dialog is cancelled.
        /// </summary>
        private UIElement GetEditorForNewValue(Spravka certificate, Aircraft aircraft, SpravkaTipovaya standardCertificate, IUIApplicationService uiApplicationService, IEntityManager entityManager)
        {
            // Falls back to a newly created Spravka when none is passed; the flag is reset on
            // whichever instance is used.
            var transcriptNew = certificate ?? entityManager.CreateEntity<Spravka>(null);
            transcriptNew.Spravka_raznesena = false;

            // With a known aircraft, the selection view model is tied to it and aircraft choice is
            // locked. Without one, the user may pick an aircraft.
            var viewModel = aircraft == null ? new SelectStandartCertificateViewModel(_entityManager, _selectStandartCertificateController) { SelectAircraftIsEnable = true } :
                new SelectStandartCertificateViewModel(aircraft, _entityManager, _selectStandartCertificateController) { SelectAircraftIsEnable = false };

            // && binds tighter than ||, so the dialog is skipped when both template and aircraft
            // are known, or when exactly one template and one aircraft are on offer. Example: a
            // template from the filter, no aircraft, and two aircraft on offer gives false on both
            // sides, so the dialog is shown.
            if (standardCertificate != null && aircraft != null || viewModel.ItemsSource.Count == 1 && viewModel.AircraftSource.Count == 1)
            {
                if (standardCertificate != null)
                {
                    viewModel.SelectedItem = new StandartCertificateViewModel(standardCertificate);
                    // With a template from the filter, the aircraft may still be null when only the
                    // second condition held; the single aircraft on offer is then taken.
                    viewModel.SelectedAircraft = aircraft != null ? new ItemViewModel<Aircraft>(aircraft) : viewModel.AircraftSource.First();
                }
                else
                {
                    // Reached only when each list holds exactly one entry, so these pick those
                    // single entries.
                    viewModel.SelectedItem = viewModel.ItemsSource.FirstOrDefault();
                    viewModel.SelectedAircraft = viewModel.AircraftSource.First();
                }

            }
            else
            {
                var viewSelectStandartCertificate = new SelectStandartCertificateForm();
                viewModel.Title = string.Format(SelectStandartCertificateForm_Title);
                viewSelectStandartCertificate.DataContext = viewModel;

                // A null result is treated like cancel, and nothing is assigned to the
                // certificate.
                var isDialogResult = uiApplicationService.ShowWpfDialog(viewSelectStandartCertificate);

                if (isDialogResult is null || !isDialogResult.Value)
                    return null;
            }

            // Whichever branch ran, the selection view model now holds the template and aircraft
            // copied onto the certificate.
            var typical = viewModel.SelectedItem.Entity;
            transcriptNew.Tipovaya_spravka = typical;
            // The date is the later of the template's DateTime and now. A template dated tomorrow
            // gives tomorrow; one dated last year gives the current time.
            transcriptNew.Data = typical.DateTime > DateTime.Now ? typical.DateTime : DateTime.Now;
            transcriptNew.VS = viewModel.SelectedAircraft.Item;

            return GetEditorForValue(transcriptNew, CertificateEditorMode.Create);
        }

        public string Name => nameof(CertificateEditor);
    }
}
