/*
 * Builds the report wizard's windows and view models from one fixed set of injected services, so
 * each editor receives its dependencies from a single place. EditReport opens the main wizard over
 * a ReportWizardViewModel and returns whether the user accepted it. CreateReport creates a report,
 * passes it through EditReport and returns the stored view. Most Create methods pass `this` into
 * the view model they build, so nested editors can request further editors from the same factory.
 * Two layout editors exist, a ribbon designer form and a WPF designer window, and each writes a
 * new layout into the report only when its dialog is accepted.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.ExpressReport.Gui.Administration.ReportDesigner;
using Dalritor.ExpressReport.Gui.Administration.ReportWizard;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.StatusBar;

namespace Dalritor.ExpressReport.Gui.Administration
{
    /// <summary>
    /// Класс для создания различных диалоговых окон (ReportWizardForm).
    /// </summary>
    public class ReportWizardFormFactory : IReportWizardFormFactory
    {
        // Зависимости (поля)
        private readonly IReportManager _reportManager;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IDataStructService _dataStructService;
        /// <summary>
        /// Used only when building the data tab view model.
        /// </summary>
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IExpressionParsing _expressionParsing;
        /// <summary>
        /// Despite its name, this is a designer form service, and it is passed only to the
        /// parameters form editor view model.
        /// </summary>
        private readonly IDesignerFormService _editorFormWpfFactory;
        /// <summary>
        /// Used only by the older ribbon layout designer in OldEditReportLayout.
        /// </summary>
        private readonly IDbConnectionManager _dbConnectionManager;
        /// <summary>
        /// Used only by the data tab view model.
        /// </summary>
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IExpressReportCreator _expressReportCreator;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IEntityIconTable _entityIconTable;
        private readonly IStatusBarFactory _statusBarFactory;
        private readonly IWpfContextMenuService _contextMenuService;
        private readonly IExpressionConverter _expressionConverter;
        /// <summary>
        /// This field, the repository factory, the report file service and the UI generator are
        /// used only when building the main wizard view model in EditReport.
        /// </summary>
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IReportFileService _reportFileService;
        /// <summary>
        /// Used only by the parameters form editor view model.
        /// </summary>
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly IReportUIGenerator _reportUIGenerator;
        /// <summary>
        /// Used only to show the ribbon designer form as a dialog.
        /// </summary>
        private readonly IFormManager _formManager;
        /// <summary>
        /// Used only by the data tab view model.
        /// </summary>
        private readonly IExpressionValidator _expressionValidator;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="ReportWizardFormFactory"/>.
        /// </summary>
        /// <param name="contextMenuService">Сервис контекстных меню.</param>
        /// <param name="entityIconTable">Таблица иконок сущностей.</param>
        /// <param name="reportManager">Менеджер отчетов.</param>
        /// <param name="uiApplicationService">Сервис Wpf-приложения.</param>
        /// <param name="dataStructService">Сервис с методами для описания структуры данных.</param>
        /// <param name="entityManager">Менеджер сущностей.</param>
        /// <param name="expressionEditorFactory">Фабрика редакторов выражений.</param>
        /// <param name="expressionParsing">Сервис получения информации из строки выражения.</param>
        /// <param name="editorFormWpfFactory">Фабрика диалоговых окон wpf редактора.</param>
        /// <param name="dbConnectionManager">Менеджер подключений к БД.</param>
        /// <param name="entityCommandFactory">Фабрика сервисных команд для сущностей.</param>
        /// <param name="expressReportCreator">Создатель отчетов.</param>
        /// <param name="entitiesGridFactory">Фабрика гридов.</param>
        /// <param name="listViewSettingsService">Сервис настроек визуализации списков.</param>
        /// <param name="statusBarFactory">Фабрика создания строки статусов.</param>
        /// <param name="expressionConverter">Сервис для конвертации выражений.</param>
        /// <param name="sysUserRepository">Репозиторий для работы с пользователями.</param>
        /// <param name="entityRepositoryFactory">Фабрика репозиториев для работы с сущностями.</param>
        /// <param name="reportFileService">Сервис для работы с отчетами (чтение из файла и запись в файл).</param>
        /// <param name="designerEntityFormService">Сервис для работы с формами с сущностями и полями (дизайн).</param>
        /// <param name="reportUIGenerator">Генератор Wpf-интерфейсов для печатных форм.</param>
        /// <param name="formManager">Менеджер форм.</param>
        /// <param name="expressionValidator">Сервис проверки описанных выражений.</param>
        public ReportWizardFormFactory(IReportManager reportManager, IUIApplicationService uiApplicationService, IDataStructService dataStructService, IEntityManager entityManager, IExpressionEditorFactory expressionEditorFactory, IExpressionParsing expressionParsing, IDesignerFormService editorFormWpfFactory, IDbConnectionManager dbConnectionManager, IEntityCommandFactory entityCommandFactory, IExpressReportCreator expressReportCreator, IEntitiesGridFactory entitiesGridFactory, IListViewSettingsService listViewSettingsService, IStatusBarFactory statusBarFactory, IEntityIconTable entityIconTable, IWpfContextMenuService contextMenuService, IExpressionConverter expressionConverter, ISysUserRepository sysUserRepository, IEntityRepositoryFactory entityRepositoryFactory, IReportFileService reportFileService, IDesignerEntityFormService designerEntityFormService, IReportUIGenerator reportUIGenerator, IFormManager formManager, IExpressionValidator expressionValidator)
        {
            // Arguments are stored as given, with no null checks, so a missing dependency surfaces
            // only later, when a method uses it or passes it on.
            _reportManager = reportManager;
            _uiApplicationService = uiApplicationService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _expressionEditorFactory = expressionEditorFactory;
            _expressionParsing = expressionParsing;
            _editorFormWpfFactory = editorFormWpfFactory;
            _dbConnectionManager = dbConnectionManager;
            _entityCommandFactory = entityCommandFactory;
            _expressReportCreator = expressReportCreator;
            _entitiesGridFactory = entitiesGridFactory;
            _listViewSettingsService = listViewSettingsService;
            _statusBarFactory = statusBarFactory;
            _entityIconTable = entityIconTable;
            _contextMenuService = contextMenuService;
            _expressionConverter = expressionConverter;
            _sysUserRepository = sysUserRepository;
            _entityRepositoryFactory = entityRepositoryFactory;
            _reportFileService = reportFileService;
            _designerEntityFormService = designerEntityFormService;
            _reportUIGenerator = reportUIGenerator;
            _formManager = formManager;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// Opens the full wizard for an existing or newly created report and returns true only if
        /// the wizard's view model reports an accepted result.
        /// </summary>
        public bool EditReport(ExpressReport report)
        {
            // Создаем ViewModel отчета
            ReportWizardViewModel reportViewModel = new ReportWizardViewModel(_reportManager, this, _uiApplicationService, _expressReportCreator, _expressionParsing, _expressionEditorFactory, _statusBarFactory, _entityIconTable, _contextMenuService, _uiApplicationService, _expressionConverter, _sysUserRepository, _entitiesGridFactory, _dataStructService, _entityRepositoryFactory, _listViewSettingsService, _reportFileService, _reportUIGenerator);

            // The report must be attached before the window receives the view model as its
            // DataContext, so the bindings see the loaded report on first display.
            reportViewModel.SetReport(report);
            ReportWizardWindow window = new ReportWizardWindow(_uiApplicationService)
            {
                DataContext = reportViewModel
            };

            // The result is read from the view model rather than from this call, so acceptance
            // depends on what the wizard sets in DialogResult before the window closes.
            _uiApplicationService.ShowWpfDialog(window);

            return reportViewModel.DialogResult;
        }

        public ReportDataTabViewModel CreateReportDataTabViewModel()
        {
            // Receives `this`, so editors opened from the data tab can obtain further view models
            // from this factory.
            return new ReportDataTabViewModel(this, _expressionParsing, _expressionEditorFactory, _entityManager, _expressReportCreator, _dataStructService, _entitiesGridFactory, _listViewSettingsService, _entityCommandFactory, _uiApplicationService, _expressionConverter, _entityIconTable, _expressionValidator);
        }

        /// <summary>
        /// invalidNames holds names the edited item must not take, and isNew tells the view model
        /// whether it is adding or changing an entry; the other edit factories below use the same
        /// pair.
        /// </summary>
        public ReportCatalogEditViewModel CreateReportCatalogEditViewModel(ReportCatalogViewModel catalogView, ExpressReport report, HashSet<string> invalidNames, bool isNew)
        {
            return new ReportCatalogEditViewModel(catalogView, report, invalidNames, isNew, this, _uiApplicationService, _dataStructService, _expressionParsing, _expressionConverter);
        }

        public ReportCommonPropertyEditViewModel CreateReportCommonPropertyEditViewModel(ReportCommonPropertyViewModel propertyView, ExpressReport expressReport)
        {
            // Needs only the UI service and this factory besides the edited property and report,
            // unlike the other property editors.
            return new ReportCommonPropertyEditViewModel(propertyView, expressReport, this, _uiApplicationService);
        }

        public ReportDataSourceEditViewModel CreateReportDataSourceEditViewModel(ReportDataSourceViewModel dataSourceView, HashSet<string> invalidNames, bool isNew)
        {
            // Unlike the catalog and expression property editors, this one does not receive the
            // report itself.
            return new ReportDataSourceEditViewModel(dataSourceView, invalidNames, isNew, this, _uiApplicationService, _dataStructService);
        }

        public ReportExpressionPropertyEditViewModel CreateReportExpressionPropertyEditViewModel(ReportExpressionPropertyViewModel propertyView, ExpressReport report, HashSet<string> invalidNames, bool isNew)
        {
            // Gets the expression converter in addition to the services the data source editor
            // uses, since it edits an expression-based property.
            return new ReportExpressionPropertyEditViewModel(propertyView, report, invalidNames, isNew, this, _uiApplicationService, _dataStructService, _expressionConverter);
        }

        public ReportParameterEditViewModel CreateReportParameterEditViewModel(ReportParameterViewModel parameterView, HashSet<string> invalidNames, bool isNew)
        {
            // Receives the report creator, which none of the other item edit view models get.
            return new ReportParameterEditViewModel(parameterView, invalidNames, isNew, this, _uiApplicationService, _dataStructService, _expressReportCreator);
        }

        public ReportParametersFormEditorViewModel CreateReportParametersFormEditorViewModel(ExpressReport expressReport)
        {
            // Does not receive `this`, so editors reached from the parameters form designer cannot
            // call back into this factory through it.
            return new ReportParametersFormEditorViewModel(expressReport, _expressionEditorFactory, _editorFormWpfFactory, _uiApplicationService, _listViewSettingsService, _expressionConverter, _designerEntityFormService);
        }

        /// <summary>
        /// Picks the window type from the view model's IsRibbonVisible flag; since the ribbon
        /// variant is returned as ReportEntityEditWindow, both share that base type and the caller
        /// handles them alike.
        /// </summary>
        public ReportEntityEditWindow CreateEditWindow(ReportEntityEditViewModel editViewModel)
        {
            // Example: a view model with IsRibbonVisible false gets the plain window, and true
            // gets the ribbon window, both bound to the same view model.
            if (!editViewModel.IsRibbonVisible)
            {
                return new ReportEntityEditWindow { DataContext = editViewModel };
            }
            else
            {
                return new RibbonReportEntityEditWindow { DataContext = editViewModel };
            }
        }

        public ReportRelationsViewModel CreateReportRelationsViewModel(ExpressReport report)
        {
            // The relations view model receives `this` so it can ask for custom relation editors.
            return new ReportRelationsViewModel(report, _expressReportCreator, _uiApplicationService, this);
        }

        public ReportCustomRelationEditViewModel CreateReportCustomRelationEditViewModel(ReportCustomRelationViewModel relationView, ExpressReport expressReport, ExtendedDataSet dataSet, bool isNew)
        {
            // The data set is passed in by the caller, not built here, so relation editing works
            // against whatever data set the relations view already holds.
            return new ReportCustomRelationEditViewModel(relationView, expressReport, dataSet, isNew, _uiApplicationService);
        }

        /// <summary>
        /// Edits the layout in the ribbon designer form and returns false without touching the
        /// report when the user cancels.
        /// </summary>
        public bool OldEditReportLayout(ExpressReport report)
        {
            // The using block disposes the form when the method leaves, including on the early
            // return, so the layout must be read inside the block.
            using (ExpressReportDesignerRibbonForm form = new ExpressReportDesignerRibbonForm(_dbConnectionManager, _expressReportCreator, _uiApplicationService))
            {
                form.OpenReport(report);
                // Only Cancel is treated as rejection; any other DalritorDialogResult falls through
                // and writes the designer's layout back into the report.
                if (form.ShowDalritorDialog(_formManager) == Dalritor.Core.Components.DalritorDialogResult.Cancel)
                {
                    // On cancel the report keeps its previous layout.
                    return false;
                }
                // Read before the form is disposed at the end of the using block; reading it
                // afterwards would query a disposed form.
                report.ReportLayout = form.GetReport();
            }
            return true;
        }

        /// <summary>
        /// Edits the layout in the WPF designer window; the report is changed only when the dialog
        /// returns true.
        /// </summary>
        public bool EditReportLayout(ExpressReport report)
        {
            var designerWindow = new ReportDesignerWindow(_uiApplicationService);
            // Kept in a local so the edited layout can still be read after the window closes.
            ReportDesignerViewModel viewModel = new ReportDesignerViewModel(report, _expressReportCreator, _uiApplicationService);
            designerWindow.DataContext = viewModel;
            var result = _uiApplicationService.ShowWpfDialog(designerWindow);
            // Any result other than true counts as rejection, so a closed window without an
            // explicit accept leaves the layout unchanged.
            if (result != true)
            {
                return false;
            }
            // Overwrites the report's layout with the designer's result only after acceptance.
            report.ReportLayout = viewModel.ReportLayout;
            return true;
        }

        /// <summary>
        /// Creates a report in the given group (null when omitted), runs the wizard on it and
        /// returns null if the wizard is not accepted.
        /// </summary>
        public Dalritor.ExpressReport.ReportView CreateReport(string group = null)
        {
            // The group is passed straight to the creator, so a null group is handled there.
            ExpressReport report = _expressReportCreator.CreateExpressReport(group);

            // Покажем дизайнер отчета
            if (!EditReport(report))
            {
                // When the wizard is rejected, the created report is not looked up or returned.
                return null;
            }
            // The returned view is looked up from the report manager by the new report's UID
            // instead of wrapping the local object.
            return _reportManager.GetReport(report.UID);
        }
    }
}
