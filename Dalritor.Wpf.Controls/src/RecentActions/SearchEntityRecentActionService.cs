/*
 * Records entity searches as recent actions and restores them. LogAction stores a
 * SearchEntityRecentActionInfo as XML with a display text built from the search.
 * RegisterActionType and GetLastSearchEntityContext both turn a stored entry back into a
 * SearchEntityContext through RestoreSearchEntityContext, which looks the names up again in the
 * current model. A registered handler reports and deletes an entry it cannot restore before the
 * executer is called. RecentEntityEditCommandContext, declared here too, adds an AllowEdit flag to
 * the edit command context.
 */
using System;
using System.Linq;
using System.Windows.Media;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Helpers;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.RecentActions
{
    public class RecentEntityEditCommandContext : DataStruct.Commands.EntityEditCommandContext
    {
        /// <summary>
        /// Defaults to true; EntityEditRecentActionService fills it from the stored info to tell
        /// edit replays from view-only ones.
        /// </summary>
        public bool AllowEdit { get; set; } = true;
    }

    public class SearchEntityRecentActionService : ISearchEntityRecentActionService
    {
        private readonly IRecentActionsService _recentActionsService;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IUIApplicationService _uiService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IExpressionConverter _expressionConverter;
        private const string ACTION_TYPE_ID = "SearchEntitiesRecentAction";

        public SearchEntityRecentActionService(IRecentActionsService recentActionsService, IDataStructService dataStructService,
            IExpressionParsing expressionParsing, IUIApplicationService uiService, IListViewSettingsService listViewSettingsService, IExpressionConverter expressionConverter)
        {
            _recentActionsService = recentActionsService;
            _dataStructService = dataStructService;
            _expressionParsing = expressionParsing;
            _uiService = uiService;
            _listViewSettingsService = listViewSettingsService;
            _expressionConverter = expressionConverter;
        }

        public void RegisterActionType(Action<SearchEntityContext> executer)
        {
            _recentActionsService.RegisterActionType(ACTION_TYPE_ID, recentAction =>
            {
                SearchEntityContext context = RestoreSearchEntityContext(recentAction);
                if (context == null)
                {
                    _uiService.ShowInfo(string.Format(Resources.RecentAction_RestoreDataFailed, recentAction.DisplayName));
                    _recentActionsService.DeleteAction(recentAction.Id);
                    return;
                }
                executer(context);
            });
        }

        public void LogAction(SearchEntityContext context, ImageSource icon)
        {
            // Materialized once, so the count and first-item checks below do not enumerate
            // ChildTypes again.
            var childTypes = context.ChildTypes.ToArray();

            // A null filter is stored as an empty string, and null list view settings as a null
            // name.
            string serializedData = XmlHelper.SerializeToString(new SearchEntityRecentActionInfo
            {
                EntityTypeName = context.EntityType.Name,
                ChildTypesNames = context.ChildTypes.Select(et => et.Name).ToArray(),
                ListViewFormSettingsName = context.ListViewSettings?.Name,
                Filter = context.Filter?.ToString() ?? string.Empty,
                MaxCount = context.MaxCount,
                ContainsFilter = context.ContainsFilter
            });

            string logText;
            // With no child types, or exactly one equal to the searched type, the text shows the
            // type, contains text, readable filter and limit, with a fixed word when MaxCount is
            // null; otherwise it only lists the child type display names, for example "A, B" for
            // two types.
            if (!childTypes.Any() || (childTypes.Length == 1 && childTypes.First() == context.EntityType))
            {
                string maxCount = context.MaxCount?.ToString() ?? "Все";
                string filter = _expressionConverter.ExpressionSystemToDisplay(context.Filter, new EntityTypeContext(context.EntityType));
                logText = $"Поиск: {context.EntityType.DisplayName} содержит \"{context.ContainsFilter ?? ""}\" фильтр \"{filter}\" количество {maxCount}";
            }
            else
            {
                var sb = new System.Text.StringBuilder();
                for (int i = 0; i < childTypes.Length; i++)
                {
                    if (i > 0)
                        sb.Append(", ");

                    sb.Append(childTypes[i].DisplayName);
                }

                logText = $"Поиск: {sb}";
            }
            // The search context's control name is passed as the control id of the entry.
            _recentActionsService.LogAction(ACTION_TYPE_ID, context.ControlName, serializedData, logText, icon);
        }

        public SearchEntityContext GetLastSearchEntityContext()
        {
            // Takes the first entry of this type in the order GetActions returns it; null when
            // there is none.
            var lastSearchEntityAction = _recentActionsService.GetActions().FirstOrDefault(a => a.ActionTypeId == ACTION_TYPE_ID);
            if (lastSearchEntityAction == null)
                return null;

            return RestoreSearchEntityContext(lastSearchEntityAction);
        }

        private SearchEntityContext RestoreSearchEntityContext(IRecentAction action)
        {
            object o = XmlHelper.DeserializeFromString(action.SerializedParams, typeof(SearchEntityRecentActionInfo));

            var info = o as SearchEntityRecentActionInfo;
            if (info == null)
                return null;

            EntityType entityType = null;
            // An empty type name is allowed and leaves the type null, but a name not found in the
            // model fails the restore.
            if (!string.IsNullOrEmpty(info.EntityTypeName))
            {
                entityType = _dataStructService.GetModel().GetEntityType(info.EntityTypeName);
                if (entityType == null)
                    return null;
            }

            var childTypes = new System.Collections.Generic.List<EntityType>();
            if (info.ChildTypesNames != null)
            {
                // Child type names that are no longer in the model are dropped without failing the
                // restore.
                foreach (string childTypeName in info.ChildTypesNames)
                {
                    EntityType childType = _dataStructService.GetModel().GetEntityType(childTypeName);
                    if (childType != null)
                        childTypes.Add(childType);
                }
            }

            // List view settings and the filter are only rebuilt when an entity type is known;
            // otherwise both stay null.
            ListViewSettings listViewSettings = entityType != null ? _listViewSettingsService.GetSettingsByName(entityType, info.ListViewFormSettingsName, false, true) : null;
            Expression filter = entityType != null ? _expressionParsing.Parse(info.Filter) : null;

            // Each restored context has StartSearch set to true, and ControlName comes from the
            // entry's Hash, not from a stored field.
            var res = new SearchEntityContext
            {
                EntityType = entityType,
                ChildTypes = childTypes.ToArray(),
                ListViewSettings = listViewSettings,
                Filter = filter,
                MaxCount = info.MaxCount,
                ContainsFilter = info.ContainsFilter,
                StartSearch = true,
                ControlName = action.Hash
            };
            return res;
        }
    }
}
