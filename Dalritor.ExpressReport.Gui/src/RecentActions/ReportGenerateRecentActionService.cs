/*
 * Records report generations in the recent-actions list and replays them. LogAction flattens the
 * args into a ReportGenerateRecentActionInfo, serializes it to a string, and logs it under a fixed
 * action type id with a key built from entity, report and title. RegisterActionType installs a
 * handler under the same id. When a record is chosen, the handler deserializes it, reloads the
 * entity and report view, and invokes the caller's action. If restoring fails, the user is told
 * and the record is deleted.
 */
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Helpers;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.ExpressReport.Gui.RecentActions
{
    public class ReportGenerateRecentActionService : IReportGenerateRecentActionService
    {
        private readonly IRecentActionsService _recentActionsService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityManager _entityManager;
        private readonly IReportManager _reportManager;
        private readonly IUIApplicationService _uiApplicationService;
        /// <summary>
        /// Links logged records to the registered handler, so both methods must use this id.
        /// </summary>
        private const string ACTION_TYPE_ID = "ReportGenerateRecentAction";

        public ReportGenerateRecentActionService(
            IRecentActionsService recentActionsService,
            IDataStructService dataStructService, 
            IEntityManager entityManager, 
            IReportManager reportManager, 
            IUIApplicationService uiApplicationService)
        {
            _recentActionsService = recentActionsService;
            _dataStructService = dataStructService;
            _entityManager = entityManager;
            _reportManager = reportManager;
            _uiApplicationService = uiApplicationService;
        }

        /// <inheritdoc />
        public void RegisterActionType(System.Action<ReportGenerateRecentActionArgs> action)
        {
            // The lambda runs each time a recorded action is chosen, not at registration.
            _recentActionsService.RegisterActionType(ACTION_TYPE_ID, r =>
            {
                var args = RestoreRecentActionArgs(r.SerializedParams);
                if (args == null)
                {
                    // Shows the record's display name, which LogAction set from the title.
                    _uiApplicationService.ShowInfo(string.Format(Common.Resource.Properties.Resources.RecentAction_RestoreDataFailed, r.DisplayName));
                    _recentActionsService.DeleteAction(r.Id);
                    return;
                }
   
                // args.Entity may be null when no object was logged or its type is unknown.
                action(args);
            });
        }

        /// <inheritdoc />
        public void LogAction(ReportGenerateRecentActionArgs args, ImageSource icon)
        {
            // Entity may be null here. The null-conditionals then leave EntityId and
            // EntityTypeName null, which RestoreRecentActionArgs reads as "no object".
            var info = new ReportGenerateRecentActionInfo
            {
                ReportId = args.ReportView.UID.ToString(),
                EntityId = args.Entity?.UID.ToString(),
                EntityTypeName = args.Entity?.EntityType.Name,
                Title = args.Title
            };
            var serializedInfo = info.SerializeToString();

            var recentActionHash = GetRecentActionArgsHash(args);
            _recentActionsService.LogAction(ACTION_TYPE_ID, recentActionHash, serializedInfo, $"Отчет: {args.Title}", icon);
        }

        private ReportGenerateRecentActionArgs RestoreRecentActionArgs(string serializedInfo)
        {
            var info = serializedInfo.DeserializeFromString(typeof(ReportGenerateRecentActionInfo)) as ReportGenerateRecentActionInfo;
            if (info == null)
                return null;

            // A missing name, or one not found in the model, leaves entityType and therefore
            // entity null. Restoring continues without an object.
            var entityType = info.EntityTypeName == null 
                ? null
                : _dataStructService.GetModel().GetEntityType(info.EntityTypeName);

            var entity = entityType != null
                ? _entityManager.GetEntity(UniqueIdentifierGuid.FromString(info.EntityId), entityType, true)
                : null;

            // Only a missing report view makes restoring fail, which leads the handler to delete
            // the record.
            var reportView = _reportManager.GetReport(UniqueIdentifierGuid.FromString(info.ReportId).GetGuid());
            if (reportView == null)
                return null;

            return new ReportGenerateRecentActionArgs{ Entity = entity, ReportView = reportView, Title = info.Title };
        }

        private string GetRecentActionArgsHash(ReportGenerateRecentActionArgs args)
        {
            // Seed 13 survives only when Entity is null, since the next line replaces it. Example:
            // with no entity, hash becomes (13*397)^reportHash = 5161^reportHash, then times 397
            // XOR titleHash. The int products wrap on overflow in the default unchecked context.
            var hash = 13;
            hash = (args.Entity?.UID.ToString().GetHashCode() ?? hash);
            hash = (hash*397)^(args.ReportView?.UID.ToString().GetHashCode() ?? hash);
            // Title is dereferenced directly and is not null-conditional.
            hash = (hash*397)^(args.Title.GetHashCode());

            // The hash can be negative, giving a key such as "ReportGenerateRecentAction_-42".
            return string.Format("{0}_{1}", ACTION_TYPE_ID, hash);
        }
    }
}
