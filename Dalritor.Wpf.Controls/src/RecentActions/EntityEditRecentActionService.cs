/*
 * Records entity edits and views as recent actions and replays them. LogAction serializes an
 * EntityEditRecentActionInfo to XML and hands it to the shared recent actions service under one
 * action type id, together with a control id, display text and icon. RegisterActionType installs a
 * handler that deserializes that text, reloads the entity type and entity, and passes a
 * RecentEntityEditCommandContext to the caller's action. DeleteActionsForEntity removes the logged
 * entries whose stored UID matches a given entity.
 */
using System;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Helpers;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;

namespace Dalritor.Wpf.Controls.RecentActions
{
    public class EntityEditRecentActionService : IEntityEditRecentActionService
    {
        private readonly IRecentActionsService _recentActionsService;
        private readonly IEntityManager _entityManager;
        private readonly IDataStructService _dataStructService;
        private readonly IUIApplicationService _uiApplicationService;
        /// <summary>
        /// Tags each entry this service writes, so its entries can be told apart from other action
        /// types in the shared list.
        /// </summary>
        private const string ACTION_TYPE_ID = "EntityEditRecentAction";

        public EntityEditRecentActionService(IRecentActionsService recentActionsService, IEntityManager entityManager, IDataStructService dataStructService, IUIApplicationService uiApplicationService)
        {
            _recentActionsService = recentActionsService;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _uiApplicationService = uiApplicationService;
        }

        public void RegisterActionType(Action<RecentEntityEditCommandContext> action)
        {
            _recentActionsService.RegisterActionType(ACTION_TYPE_ID, a =>
            {
                RecentEntityEditCommandContext context = RestoreEntityEditCommandContext(a.SerializedParams);
                // A null context covers bad XML, an unknown entity type or an entity that can no
                // longer be loaded; the user is told and the stale entry is removed so it is not
                // offered again.
                if (context == null)
                {
                    _uiApplicationService.ShowInfo(string.Format(Resources.RecentAction_RestoreDataFailed, a.DisplayName));
                    _recentActionsService.DeleteAction(a.Id);
                    return;
                }
                action(context);
            });
        }

        public void LogAction(DataStruct.Commands.EntityEditCommandContext entityEditCommandContext, bool allowEdit)
        {
            string serializedInfo = XmlHelper.SerializeToString(new EntityEditRecentActionInfo(entityEditCommandContext)
            {
                AllowEdit = allowEdit
            });

            var entity = entityEditCommandContext.Entity;

            // View-only entries use the view control id and get a fixed text prefix before the
            // entity's presentation string, while editable ones use the edit control id with no
            // prefix.
            string controlId = allowEdit
                                   ? ControlHelper.GetEntityEditControlId(entity)
                                   : ControlHelper.GetEntityViewControlId(entity);

            string action = allowEdit ? String.Empty : "Просмотр: ";
            string text = action + entity.GetPresentationString();
            var icon = UIObjectInfo.GetInfo(entity).Icon;
            _recentActionsService.LogAction(ACTION_TYPE_ID, controlId, serializedInfo, text, icon);
        }

        public void DeleteActionsForEntity(IEntity entity)
        {
            // A null entity or a null UID yields no key, and nothing is deleted.
            string entityUid = entity?.UID?.ToString();

            if (entityUid != null)
            {
                foreach (IRecentAction recentAction in _recentActionsService.GetActions().Where(a => a.ActionTypeId == ACTION_TYPE_ID))
                {
                    // Entries whose text does not deserialize to the info type give null and are
                    // skipped.
                    var info = XmlHelper.DeserializeFromString(recentAction.SerializedParams, typeof(EntityEditRecentActionInfo)) as EntityEditRecentActionInfo;
                    if (info != null && info.EntityUid == entityUid)
                    {
                        _recentActionsService.DeleteAction(recentAction.Id);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds a command context in three steps and returns null at the first that fails:
        /// parse the XML, find the entity type by name in the current model, then load the entity
        /// by its parsed UID.
        /// </summary>
        private RecentEntityEditCommandContext RestoreEntityEditCommandContext(string serializedInfo)
        {
            var info = XmlHelper.DeserializeFromString(serializedInfo, typeof(EntityEditRecentActionInfo)) as EntityEditRecentActionInfo;
            if (info == null)
            {
                return null;
            }

            EntityType editorEntityType = _dataStructService.GetModel().GetEntityType(info.EntityTypeName);
            if (editorEntityType == null)
            {
                return null;
            }

            var g = UniqueIdentifierGuid.FromString(info.EntityUid);
            var editorEntity = _entityManager.GetEntity(g, editorEntityType, true);
            if (editorEntity == null)
            {
                return null;
            }

            var commandContext = new RecentEntityEditCommandContext()
            {
                Entity = editorEntity,
                NeedSave = info.NeedSave,
                NeedRefresh = info.NeedRefresh,
                NeedValidate = info.NeedValidate,
                CustomEditorForm = info.CustomEditorForm,
                IsEntityMenuVisible = info.IsEntityMenuVisible,
                AllowEdit = info.AllowEdit
            };
            return commandContext;
        }
    }
}
