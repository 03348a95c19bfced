/*
 * Presents the express report templates as a list for administration and exposes commands to add,
 * edit, copy, remove, generate, change rights, search dependencies and show the change log for
 * them. The constructor loads the list once from the report manager and builds each command as a
 * lambda over the injected services, paired with a can-execute check built on the current item,
 * the selection and security rights. After a wizard or the report manager returns a changed
 * report, the command writes it back into Items and selects it. Any change of the current item or
 * group raises can-execute changes on the commands and CurrentDataChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalritor.Common.Resource;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Dependency;
using Dalritor.Core.LongOperation;
using Dalritor.Core.Security;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Commands.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Log;
using Dalritor.Wpf.Controls.TagsSelector;
using IReportManager = Dalritor.ExpressReport.IReportManager;
using ReportView = Dalritor.ExpressReport.ReportView;

namespace Dalritor.ExpressReport.Gui.Administration
{
    public class ReportListViewModel : ViewModelBase, ICurrentDataProvider, ICommandsControlViewModel
    {
        private readonly IReportManager _reportManager;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IConfigurationService _configurationService;
        private readonly IDalritorDependencyService _dalritorDependencyService;
        public IWpfContextMenuService ContextMenuService { get; }
        public RelayCommand AddCommand { get; }
        public RelayCommand EditCommand { get; }
        public RelayCommand EditLayoutCommand { get; }
        public RelayCommand RemoveCommand { get; }
        public RelayCommand GenerateCommand { get; }
        public RelayCommand EditRightsCommand { get; }
        public RelayCommand CopyCommand { get; }
        public RelayCommand ShowDependecies { get; }
        public RelayCommand ShowChanges { get; }
        public ReportListViewModel(IReportManager reportManager, ISecurityService securityService, IUIApplicationService uiApplicationService,
           ISysUserRepository sysUserRepository, ILongOperationExecutor longOperationExecutor, IWpfContextMenuService contextMenuService,
           IConfigurationService configurationService, IDalritorDependencyService dalritorDependencyService, IReportUIGenerator reportUIGenerator, IReportWizardFormFactory reportWizardFormFactory,
           IDataStructService dataStructService, IEntitiesGridFactory entitiesFactory, IEntityRepositoryFactory entityRepositoryFactory, IListViewSettingsService listViewSettingsService,
           ICommandsConfigurationService commandsConfigurationService, IEntityCommandFactory entityCommandFactory)
        {
            _reportManager = reportManager;
            _longOperationExecutor = longOperationExecutor;
            _configurationService = configurationService;            
            _dalritorDependencyService = dalritorDependencyService;
            ContextMenuService = contextMenuService;
            // The list is filled once here; later changes come from the command handlers or from
            // RefreshList.
            Items = new ObservableList<ReportView>(reportManager.GetReports());
            SelectedItems = new ObservableList<ReportView>();

            // Adding needs Modify on the reports security object as a whole, since there is no
            // report yet to check per item. A null result from the wizard means nothing was
            // created.
            AddCommand = new RelayCommand(
                () =>
                {
                    var newReport = reportWizardFormFactory.CreateReport(CurrentGroup);
                    if (newReport == null)
                        return;
                    AddOrUpdateItem(newReport);
                },
                () => securityService.IsSecurityAllowed(SecurityObject.ReportsSO, SecurityRightTypes.Modify)
            );

            // The edited template is reloaded by its UID so the list holds the manager's current
            // view, which then replaces the old entry at its index.
            EditCommand = new RelayCommand(() =>
                {
                    var rptTemplate = _reportManager.GetExpressReport(CurrentItem);
                    if (!reportWizardFormFactory.EditReport(rptTemplate))
                        return;

                    var newRepView = _reportManager.GetReport(rptTemplate.UID);
                    UpdateItem(CurrentItem, newRepView);
                },
                () => CurrentItem != null && _reportManager.IsSecurityAllowed(CurrentItem.UID, SecurityRightTypes.Modify)
            );
            
            // A layout change is saved only after both dialogs succeed: if the layout wizard
            // returns false or tag selection is cancelled, UpdateReport is not called.
            EditLayoutCommand = new RelayCommand(() =>
            {
                var rptTemplate = _reportManager.GetExpressReport(CurrentItem);

                if (!reportWizardFormFactory.EditReportLayout(rptTemplate))
                    return;

                List<string> tags;
                if (!TagsSelectorViewModel.SelectTags(uiApplicationService, dataStructService.GetModel(), out tags))
                    return;

                var newRepView = _reportManager.UpdateReport(CurrentItem, rptTemplate, tags);
                UpdateItem(CurrentItem, newRepView);
            },
            () => CurrentItem != null && _reportManager.IsSecurityAllowed(CurrentItem.UID, SecurityRightTypes.Modify)
            );

            // Removal needs confirmation and then tag selection; cancelling either leaves the
            // reports in place.
            RemoveCommand = new RelayCommand(() =>
                {
                    if (!uiApplicationService.ShowRemovalConfirmation(SelectedItems, Resources.ReportTemplate,
                            Resources.ReportsTemplates))
                        return;

                    List<string> tags;
                    if (!TagsSelectorViewModel.SelectTags(uiApplicationService, dataStructService.GetModel(), out tags))
                        return;

                    // The selection is copied to an array so the same set goes to the manager and
                    // to RemoveItems.
                    var removedItems = SelectedItems.ToArray();
                    _reportManager.RemoveReports(removedItems, tags);
                    RemoveItems(removedItems);
                },
                () => SelectedItems.Count > 0 && SelectedItems.All(rep => _reportManager.IsSecurityAllowed(rep.UID, SecurityRightTypes.Modify))
            );

            // Needs only Select on the current report.
            GenerateCommand = new RelayCommand(
                () => reportUIGenerator.GenerateReportWin(null, CurrentItem, true, true),
                () => CurrentItem != null && _reportManager.IsSecurityAllowed(CurrentItem.UID, SecurityRightTypes.Select));

            // The report UID, as a string, looks up the custom security object whose rights are
            // edited. This needs Modify on the security object, not on the report.
            EditRightsCommand = new RelayCommand(() =>
                {
                    var customObject = CustomSecurityObject.GetSecurityObjectBySoid(CurrentItem.UID.ToString());
                    var editRightParam = new EditRightCommandContext
                    {
                        Context = customObject
                    };
                    entityCommandFactory.EditRights(editRightParam);
                },
                () => CurrentItem != null && securityService.IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Modify));

            // Clearing the UID means the wizard works on a copy, not on the source template. After
            // it returns true, the report is reloaded by whatever UID the template then holds.
            // AddOrUpdateItem adds it, or replaces an entry with the same UID.
            CopyCommand = new RelayCommand(() =>
                {
                    var rptTemplate = _reportManager.GetExpressReport(CurrentItem);
                    rptTemplate.UID = Guid.Empty;

                    if (!reportWizardFormFactory.EditReport(rptTemplate))
                        return;

                    var newItem = _reportManager.GetReport(rptTemplate.UID);
                    AddOrUpdateItem(newItem);
                },
                () => CurrentItem != null && _reportManager.IsSecurityAllowed(CurrentItem.UID, SecurityRightTypes.Select) 
                                          && securityService.IsSecurityAllowed(SecurityObject.ReportsSO, SecurityRightTypes.Modify)
            );


            // Awaits the background dependency search, then shows the results one per line. If
            // nothing is found, it shows the not-found text instead.
            ShowDependecies = new RelayCommand(async () =>
                {
                    var deps = await GetDepencies();
                    var depsList = deps.ToList();
                    uiApplicationService.ShowMessageDialog(depsList.Any() ? string.Join(Environment.NewLine, depsList) : Resources.ReportListControl_NotFound,
                        Resources.ReportListControl_DependenciesForReportTemplate + " " + CurrentItem.Name, ButtonsType.OK, IconType.Information);
                },
                () => CurrentItem != null);

            ShowChanges = new RelayCommand(() =>
                {
                    // The tab id comes from the report UID, so each report gets at most one log
                    // tab. A second request activates the existing tab instead of building
                    // another.
                    var ctrlId = ControlHelper.GetObjectLogControlId(CurrentItem.UID);
                    if (!uiApplicationService.IsControlShowed(ctrlId))
                    {
                        var logViewModel = new LogViewControlViewModel(sysUserRepository, entitiesFactory, dataStructService, entityRepositoryFactory, listViewSettingsService)
                        {
                            Object = new LogObject(CurrentItem.UID.ToString(), CurrentItem.Name)
                        };
                        // The log is for this one object, so the "Entity" property is removed from
                        // the view when present.
                        var sourceProperty = logViewModel.LogListViewSettings.View.Properties.FirstOrDefault(prop => prop.PropertyPathName == "Entity");
                        if (sourceProperty != null)
                            logViewModel.LogListViewSettings.View.Properties.Remove(sourceProperty);
                        var logView = new LogViewControl(logViewModel);
                        // Runs the search once before the tab is shown, so the log opens already
                        // filled.
                        logViewModel.SearchCommand.Execute(null);

                        var commandDecription = commandsConfigurationService.GetCommandDescription(CommandName.ShowChanges.ToString());
                        var caption = string.Format(Dalritor.Common.Resource.Properties.Resources.ShowEntityLogCommand_ControlCaption, CurrentItem.Name);
                        var icon = ImageResourceHelper.GetImage($"Image/new_dalritor/{commandDecription.IconName}_16.png", "Dalritor.Common.Resource");
                        uiApplicationService.ShowControlOnTab(ctrlId, logView, caption, true, icon);
                    }
                    else
                        uiApplicationService.ActivateControl(ctrlId);
                },
                () => CurrentItem != null
            );
        }

        public ObservableList<ReportView> Items { get; set; }

        public void RefreshList()
        {
            // Replaces the Items instance rather than its contents, so bound views must pick up
            // the new list through the PropertyChanged raised next. SelectedItems and CurrentItem
            // are not cleared.
            Items = new ObservableList<ReportView>(_reportManager.GetReports());
            OnPropertyChanged(nameof(Items));
        }

        public void AddItem(ReportView newItem)
        {
            Items.Add(newItem);
            SelectItem(newItem);
        }

        /// <summary>
        /// Removal is done between BeginUpdate and EndUpdate, with EndUpdate in finally so the list
        /// is always ended even if a removal throws. The events bracket the whole batch.
        /// </summary>
        public void RemoveItems(ReportView[] items)
        {
            OnBeforeRemove?.Invoke();
            Items.BeginUpdate();
            try
            {
                foreach (var item in items)
                    Items.Remove(item);
            }
            finally
            {
                Items.EndUpdate();
            }
            OnAfterRemove?.Invoke();
        }

        /// <summary>
        /// Checks the same conditions as EditCommand's can-execute before running it, so a caller
        /// such as a double-click does nothing when editing isn't allowed.
        /// </summary>
        public void EditCurrentItem()
        {
            if (CurrentItem == null)
                return;

            if (!_reportManager.IsSecurityAllowed(CurrentItem.UID, SecurityRightTypes.Modify))
                return;

            EditCommand.Execute(null);
        }

        public event Action OnBeforeRemove;
        public event Action OnAfterRemove;

        /// <summary>
        /// The item is found by IndexOf and replaced in place, keeping its position. If oldItem is
        /// not in the list, nothing is inserted, but newItem still becomes the current item.
        /// </summary>
        public void UpdateItem(ReportView oldItem, ReportView newItem)
        {
            var oldIndex = Items.IndexOf(oldItem);
            if (oldIndex >= 0)
            {
                Items[oldIndex] = newItem;
            }
            SelectItem(newItem);
        }

        /// <summary>
        /// Matches by UID, not by reference. For example, if a copy saved under UID X and an entry
        /// with UID X is at index 3, index 3 is overwritten; otherwise the view is appended.
        /// </summary>
        public void AddOrUpdateItem(ReportView reportView)
        {
            var item = Items.FirstOrDefault(it => it.UID == reportView.UID);
            if (item == null)
            {
                Items.Add(reportView);
            }
            else
            {
                var index = Items.IndexOf(item);
                Items[index] = reportView;
            }
            SelectItem(reportView);
        }

        /// <summary>
        /// Makes the item both current and the only selected one. Passing null clears the
        /// selection. The clear and add are batched, and OnCurrentItemChanged runs in finally.
        /// </summary>
        public void SelectItem(ReportView item)
        {
            CurrentItem = item;
            SelectedItems.BeginUpdate();
            try
            {
                SelectedItems.Clear();
                if (item != null)
                    SelectedItems.Add(item);
            }
            finally
            {
                SelectedItems.EndUpdate();
                OnCurrentItemChanged();
            }
        }

        private ReportView _currentItem;

        public ReportView CurrentItem
        {
            get { return _currentItem; }
            set
            {
                // The command refresh and CurrentDataChanged run on every assignment, even when
                // the value is unchanged.
                SetPropertyValue(ref _currentItem, value, nameof(CurrentItem));
                OnCurrentItemChanged();
            }
        }
        private string _currentGroup;
        /// <summary>
        /// Passed to the report wizard by AddCommand as the group for a new report.
        /// </summary>
        public string CurrentGroup
        {
            get { return _currentGroup; }
            set
            {
                SetPropertyValue(ref _currentGroup, value, nameof(CurrentGroup));
                OnCurrentItemChanged();
            }
        }

        /// <summary>
        /// Every command's can-execute depends on CurrentItem or SelectedItems, so all of them are
        /// re-queried here.
        /// </summary>
        private void OnCurrentItemChanged()
        {
            EditCommand.OnCanExecuteChanged();
            EditLayoutCommand.OnCanExecuteChanged();
            EditRightsCommand.OnCanExecuteChanged();
            RemoveCommand.OnCanExecuteChanged();
            GenerateCommand.OnCanExecuteChanged();
            CopyCommand.OnCanExecuteChanged();
            ShowDependecies.OnCanExecuteChanged();
            ShowChanges.OnCanExecuteChanged();
            CurrentDataChanged?.Invoke();
        }
       
        public object SelectionContext { get; set; }

        public ObservableList<ReportView> SelectedItems { get; }

        /// <summary>
        /// Always returns null, so this list offers no current data object to consumers.
        /// </summary>
        public CurrentDataObject GetCurrentDataObject()
        {
            return null;
        }

        public event Action CurrentDataChanged;

        /// <summary>
        /// Exposes only add, edit, rights and delete under their command names. The other commands
        /// are not in this dictionary.
        /// </summary>
        public Dictionary<string, RelayCommand> GetAllCommands()
        {
            return new Dictionary<string, RelayCommand>
            {
                { CommandName.Add.ToString(), AddCommand },
                { CommandName.Edit.ToString(), EditCommand },
                { CommandName.EditRights.ToString(), EditRightsCommand },
                { CommandName.Delete.ToString(), RemoveCommand },
            };
        }

        private async Task<IEnumerable<string>> GetDepencies()
        {
            // The current item is captured before the background task starts, so the search uses
            // the report selected when the command ran.
            var currentItem = CurrentItem;
            return await _longOperationExecutor.ExecuteTaskAsync(state =>
            {
                // The worker thread gets the configured UI culture so resource lookups, such as
                // the title below, use the application's language.
                Thread.CurrentThread.CurrentUICulture = _configurationService.UICulture;
                state.Indeterminate = true;
                state.Title = Resources.ReportListControl_DependenciesSearching;

                // Every dependency provider is queried and their results flattened. ToList forces
                // the search to run inside the long operation rather than lazily after it returns.
                return _dalritorDependencyService.GetDependencyProviders()
                    .SelectMany(it => it.SearchDependencies(currentItem)).ToList();
            });
        }
    }
}
