/*
 * Opens the entity search tab, or reuses an existing one, and fills it from a search context. The
 * parameterless overload builds that context from the current data's entity type, or else from the
 * last logged search. The other overload looks the tab up by control name, creates the view model
 * and tab if it is missing, applies the context with UpdateSearchViewModel, and runs the search
 * when the context asks. SearchIsAllowed lets callers check authentication and the search right
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Wpf.Controls.Search;
using Dalritor.Wpf.Controls.RecentActions;

namespace Dalritor.Wpf.Controls.Search
{
    public class SearchEntityService : ISearchEntityService
    {
        private readonly IDataStructService _dataStructService;
        private readonly IUIApplicationService _uiService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly ISecurityService _securityService;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly ISearchEntityRecentActionService _searchEntityRecentActionService;
        private readonly ICurrentDataService _currentDataService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;

        public SearchEntityService(IDataStructService dataStructService, IUIApplicationService uiService, IExpressionEditorFactory expressionEditorFactory, IEntitiesGridFactory entitiesGridFactory, IEntityRepositoryFactory entityRepositoryFactory, ISecurityService securityService, ICommandsConfigurationService commandsConfigurationService, ISearchEntityRecentActionService searchEntityRecentActionService, ICurrentDataService currentDataService, IListViewSettingsService listViewSettingsService, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
        {
            this._dataStructService = dataStructService;
            this._uiService = uiService;
            this._expressionEditorFactory = expressionEditorFactory;
            this._entitiesGridFactory = entitiesGridFactory;
            this._entityRepositoryFactory = entityRepositoryFactory;
            this._securityService = securityService;
            this._commandsConfigurationService = commandsConfigurationService;
            this._searchEntityRecentActionService = searchEntityRecentActionService;
            this._currentDataService = currentDataService;
            this._listViewSettingsService = listViewSettingsService;
            this._expressionParsing = expressionParsing;
            this._expressionConverter = expressionConverter;
            this._expressionValidator = expressionValidator;
        }

        public void ShowSearchEntityControl()
        {
            var context = new SearchEntityContext { ControlName = ControlHelper.GetDefaultSearchControlId() };
            // When the user is on data of some type, the search opens on that type under a control
            // id tied to the type and runs at once.
            EntityType? currentEntityType = this._currentDataService.GetCurrentData()?.EntityType;
            if (currentEntityType != null)
            {
                context.EntityType = currentEntityType;
                context.StartSearch = true;
                context.ControlName = ControlHelper.GetSearchEntityTypeControlId(currentEntityType);
            }
            else
            {
                // Otherwise only the type and child types of the last logged search are carried
                // over; the tab uses the default id and does not search by itself.
                SearchEntityContext? lastSearchEntityContext = this._searchEntityRecentActionService.GetLastSearchEntityContext();
                if (lastSearchEntityContext != null)
                {
                    context.EntityType = lastSearchEntityContext.EntityType;
                    context.ChildTypes = lastSearchEntityContext.ChildTypes;
                }
            }
            this.ShowSearchEntityControl(context);
        }

        public void ShowSearchEntityControl(SearchEntityContext context)
        {
            string controlName = context.ControlName;
            // A control under that name that is not an EntitySearchControl is treated as absent,
            // and a new tab is created.
            var searchEntityControl = this._uiService.GetWpfControl(controlName) as EntitySearchControl;
            if (searchEntityControl == null)
            {
                var commandDescription = this._commandsConfigurationService.GetCommandDescription("SearchEntity");
                var viewModel = new EntitySearchControlViewModel(
                    this._dataStructService,
                    this._uiService,
                    this._expressionEditorFactory,
                    this._entitiesGridFactory,
                    this._entityRepositoryFactory,
                    this._securityService,
                    this._searchEntityRecentActionService,
                    this._listViewSettingsService,
                    this._expressionParsing,
                    this._expressionConverter,
                    this._expressionValidator
                )
                {
                    Icon = ImageResourceHelper.GetImage($"Image/new_dalritor/{commandDescription.IconName}_16.png", "Dalritor.Common.Resource"),
                    ControlName = controlName
                };
                // The context is applied before the control exists, so a search it starts is
                // already running when the tab appears.
                this.UpdateSearchViewModel(viewModel, context);
                searchEntityControl = new EntitySearchControl() { DataContext = viewModel };
                // Taken before the new tab is shown and activated, so it refers to the control
                // that was active until now.
                var refreshable = this._uiService.GetCurrentActiveControl() as IRefreshableControl;
                // The previously active control is refreshed only when ShowControlOnTab returns a
                // value and that control is refreshable.
                if (this._uiService.ShowControlOnTab(viewModel.ControlName, searchEntityControl, Resources.EntitySearchControl_DefaultCaption, activate: true, icon: viewModel.Icon).HasValue && refreshable != null)
                {
                    refreshable.Refresh(refreshFromDb: RefreshFormDb.WhenNotChanged);
                }
            }
            else
            {
                // An existing tab keeps its state and receives the new context, which overrides
                // only the parts the context sets.
                UpdateSearchViewModel(searchEntityControl.ViewModel, context);
                this._uiService.ShowControl(controlName);
                this._uiService.ActivateControl(controlName);
            }
        }

        /// <summary>
        /// The order matters. The entity type comes first because its setter clears the child types
        /// and list view forms and can reset the filter, so each later setting is applied on top of
        /// that rebuild. The search runs last so it sees all of them.
        /// </summary>
        private void UpdateSearchViewModel(EntitySearchControlViewModel viewModel, SearchEntityContext context)
        {
            if (context.EntityType != null)
            {
                // A type missing from the tab's list, for example one hidden from a non-admin
                // user, is silently ignored, and the current selection stays.
                EntitySearchControlViewModel.DisplayEntityType? entityType = viewModel.EntityTypes.FirstOrDefault(det => det.Type == context.EntityType);
                if (entityType != null)
                    viewModel.SelectedEntityType = entityType;
            }
            if (context.ChildTypes != null)
            {
                viewModel.ChildTypes.Clear();
                viewModel.ChildTypes.AddRange(context.ChildTypes);
            }
            // A form is only selected when it is in the list rebuilt for the current type;
            // otherwise the default chosen by the setter stays.
            if (context.ListViewSettings != null && viewModel.ListViewForms.Contains(context.ListViewSettings))
                viewModel.SelectedListViewForm = context.ListViewSettings;
            if (context.Filter != null)
                viewModel.Filter = context.Filter;
            // Written back as text because the view model parses its row limit from MaxCountStr,
            // so 50 becomes "50".
            if (context.MaxCount != null)
                viewModel.MaxCountStr = context.MaxCount.ToString();
            if (!String.IsNullOrEmpty(context.ContainsFilter))
                viewModel.TextFilter = context.ContainsFilter;
            if (context.StartSearch)
                viewModel.SearchCommand.Execute(null);
        }

        public bool SearchIsAllowed()
        {
            // Both checks must pass: the user must be authenticated and hold the execute right on
            // the search security object.
            return this._securityService.IsAuthenticated() && this._securityService.IsSecurityAllowed(SecurityObject.SearchEntitiesSO, SecurityRightTypes.Execute);
        }
    }
}
