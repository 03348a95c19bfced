namespace Dalritor.Wpf.Controls.RecentActions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Dalritor.Common.Resource.Properties;
    using Dalritor.Core.Common;
    using Dalritor.Core.Common.Interfaces;
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Core.DataStruct.EntityFilter;
    using Dalritor.Core.DataStruct.Services;
    using Dalritor.Core.Extensions;
    using Dalritor.Core.Helpers;
    using Controls;


    /// <summary>
    /// Сервис: показать список сущностей с указанными параметрами.
    /// Для работы с последними действиями пользователя.
    /// </summary>
    public class ShowEntitiesInTabRecentActionService : IShowEntitiesInTabRecentActionService
    {
        /// <summary>
        /// Сервис для работы с последними действиями пользователя.
        /// </summary>
        private readonly IRecentActionsService _recentActionsService;

        /// <summary>
        /// Сервис для работы со структурой справочников и документов.
        /// </summary>
        private readonly IDataStructService _dataStructService;

        /// <summary>
        /// Сервис для парсинга выражений.
        /// </summary>
        private readonly IExpressionParsing _expressionParsing;

        /// <summary>
        /// Сервис для работы с уведомлениями UI.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;

        /// <summary>
        /// Реализация сервиса по работе с представлениями списков.
        /// </summary>
        private readonly IListViewSettingsService _listViewSettingsService;

        /// <summary>
        /// Сервис для работы с сущностями.
        /// </summary>
        private readonly IEntityManager _entityManager;

        /// <summary>
        /// Идентификатор типа действия.
        /// </summary>
        private const string ACTION_TYPE_ID = "ShowEntitiesInTabRecentAction";

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="recentActionsService">Сервис для работы с "Последними действиями пользователя"</param>
        /// <param name="dataStructService">Сервис для работы со структурой справочников и документов.</param>
        /// <param name="expressionParsing">Сервис для парсинга выражений.</param>
        /// <param name="uiApplicationService">Сервис для работы с уведомлениями UI.</param>
        /// <param name="listViewSettingsService">Реализация сервиса по работе с представлениями списков.</param>
        /// <param name="entityManager">Сервис для работы с сущностями.</param>
        public ShowEntitiesInTabRecentActionService(IRecentActionsService recentActionsService,
                                                    IDataStructService dataStructService,
                                                    IExpressionParsing expressionParsing,
                                                    IUIApplicationService uiApplicationService,
                                                    IListViewSettingsService listViewSettingsService,
                                                    IEntityManager entityManager)
        {
            _recentActionsService = recentActionsService;
            _dataStructService = dataStructService;
            _expressionParsing = expressionParsing;
            _uiApplicationService = uiApplicationService;
            _listViewSettingsService = listViewSettingsService;
            _entityManager = entityManager;
        }

        /// <summary>
        /// Регистрация типа действия на сервисе.
        /// </summary>
        /// <param name="action">Действие, которое необходимо вызвать, когда пользователь выберет последнее действие в списке.
        /// Разработчик должен гарантировать корректное восстановление переданных аргументов.</param>
        public void RegisterActionType(Action<ShowEntitiesInTabRecentActionArgs> action)
        {
            // The wrapper restores the arguments from the stored XML before calling the supplied
            // action, so the action only ever receives a fully restored argument set.
            _recentActionsService.RegisterActionType(ACTION_TYPE_ID, action: a =>
            {
                //Восстановить аргументы открытия.
                var args = RestoreShowEntitiesInTabRecentActionArgs(a.SerializedParams);
                // Restoring fails when the XML no longer matches, or when the entity type or
                // container no longer exists in the model; such an entry can never be replayed, so
                // it is reported and removed from the list.
                if (args == null)
                {
                    _uiApplicationService.ShowInfo(
                        string.Format(Resources.RecentAction_RestoreDataFailed, a.DisplayName));
                    //Удаление некорректного действия.
                    _recentActionsService.DeleteAction(a.Id);
                    return;
                }

                //Выполнить инициализированное ранее действие.
                action(args);
            });
        }

        /// <summary>
        /// Добавление действия.
        /// </summary>
        /// <param name="args">Необходимые параметры.</param>
        /// <param name="controlId">Идентификатор создавшего действие элемента Ui. 
        /// Для возможности устранения дубликатов, при большом числе запросов на сервис от элемента Ui.</param>
        public void LogAction(ShowEntitiesInTabRecentActionArgs args, string controlId)
        {
            // Only bitmap icons are converted to Base64; any other image source is saved as an
            // empty string, and the restored entry then gets whatever Base64ToImageSource returns
            // for an empty string.
            var iconSource = args.Icon as System.Windows.Media.Imaging.BitmapSource;

            // Types and the container are stored by name and UID rather than as objects, so that
            // the entry survives a restart and is resolved against the current model when it is
            // reopened.
            var actionInfo = new ShowEntitiesInTabRecentActionInfo
            {
                EntityTypeName                  = args.EntityType.Name,
                Filter                          = args.Filter?.ToString() ?? string.Empty,
                ImageBase64                     = iconSource != null ? ImageHelper.ImageSourceToBase64(iconSource) : string.Empty,
                ListViewFormSettingsName        = args.ListViewSettings?.Name,
                Title                           = args.Title,
                PossibleChildTypesNames         = args.PossibleChildTypes?.Select(et => et.Name).ToArray(),
                ContainerTypeName               = args.Container?.EntityType.Name,
                ContainerUid                    = args.Container?.UID.ToString(),
            };

            var xmlActionData = XmlHelper.SerializeToString(actionInfo);
            // The controlId is passed on so the recent actions service can collapse repeated
            // entries that come from the same control.
            _recentActionsService.LogAction(ACTION_TYPE_ID, controlId, xmlActionData, "Список: " + args.Title, args.Icon);
        }

        /// <summary>
        /// Восстановить экземпляр <see cref="ShowEntitiesInTabRecentActionArgs"/>.
        /// </summary>
        /// <param name="serializedInfo">Xml, содержащий сериализованную информацию об аргументах.</param>
        private ShowEntitiesInTabRecentActionArgs RestoreShowEntitiesInTabRecentActionArgs(string serializedInfo)
        {
            // A result that does not deserialize to ShowEntitiesInTabRecentActionInfo is treated
            // the same as a missing one and yields null.
            var actionInfo =
                (XmlHelper.DeserializeFromString(serializedInfo, typeof(ShowEntitiesInTabRecentActionInfo)) as ShowEntitiesInTabRecentActionInfo);

            if (actionInfo == null)
            {
                return null;
            }

            var model = _dataStructService.GetModel();
            // The main entity type is required, so a type that has been removed or renamed makes
            // the whole entry unusable.
            var entityType = model.GetEntityType(actionInfo.EntityTypeName);
            if (entityType == null)
            {
                return null;
            }

            //Восстановление возможных дочерних типов сущности.
            var possibleChildTypes = new List<EntityType>();
            if (actionInfo.PossibleChildTypesNames != null)
            {
                foreach (var childTypeName in actionInfo.PossibleChildTypesNames)
                {
                    // Child types that no longer exist are skipped quietly, so the list can be
                    // shorter than when the entry was logged.
                    var childType = model.GetEntityType(childTypeName);
                    if (childType != null)
                    {
                        possibleChildTypes.Add(childType);
                    }
                }
            }
            
            //Родительская сущность.
            IEntity container = null;
            // A container is restored only when both its type name and UID were saved; if either
            // is missing, the list opens without a parent.
            if (!actionInfo.ContainerTypeName.IsNullOrEmpty() && !actionInfo.ContainerUid.IsNullOrEmpty())
            {
                var containerType = model.GetEntityType(actionInfo.ContainerTypeName);
                // If a container was saved but cannot be resolved, the result is null rather than
                // an unfiltered list, which could show records from every parent.
                if (containerType == null)
                {
                    return null;
                }

                // The container is loaded by UID and type, for building the restored arguments.
                container = _entityManager.GetEntity(
                    UniqueIdentifierGuid.FromString(actionInfo.ContainerUid), containerType);

                if (container == null)
                {
                    return null;
                }
            }

            //Аргументы вызова действия.
            var args = new ShowEntitiesInTabRecentActionArgs
            {
                EntityType              = entityType,
                Filter                  = _expressionParsing.Parse(actionInfo.Filter),
                Icon                    = ImageHelper.Base64ToImageSource(actionInfo.ImageBase64),
                ListViewSettings        = _listViewSettingsService.GetSettingsByName(
                                                            entityType, actionInfo.ListViewFormSettingsName),
                Title                   = actionInfo.Title,
                PossibleChildTypes      = possibleChildTypes,
                Container               = container
            };

            return args;
        }
    }
}
