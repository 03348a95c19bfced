/*
 * Opens a tab with the change log for a whole entity type, or activates the tab already open for
 * that type. The log view-model is built from the injected services and scoped with a LogObject
 * made from the type. It then loses its Entity column, runs its search and is shown under a
 * caption and an icon taken from the ShowChanges command configuration.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using NLog;
using Dalritor.Common.Resource;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;
using Dalritor.Core.LongOperation;
using Dalritor.DataStruct.Meta;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Log;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Wpf.Controls.Commands;

namespace Dalritor.Wpf.Controls.CommandFactories
{
    /// <summary>
    /// Реализует фабрику команд пользовательского интерфейса для операций над объектами базы данных.
    /// </summary>
    public class EntityTypeCommandFactory : IEntityTypeCommandFactory
    {
        #region Private Fields

        /// <summary>
        /// Пользовательский интерфейс приложения.
        /// </summary>
        private readonly IUIApplicationService _uiApplicationService;

        /// <summary>
        /// Репозиторий пользователей программы.
        /// </summary>
        private readonly ISysUserRepository _sysUserRepository;
        
        /// <summary>
        /// Фабрика таблицы объектов.
        /// </summary>
        private readonly IEntitiesGridFactory _entitiesGridFactory;

        /// <summary>
        /// Сервис доступа к определению базы данных.
        /// </summary>
        private readonly IDataStructService _dataStructService;

        /// <summary>
        /// Фабрика репозиториев сущностей.
        /// </summary>
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;

        /// <summary>
        /// Сервис управления командами пользовательского интерфейса.
        /// </summary>
        private readonly ICommandsConfigurationService _commandsConfigurationService;

        /// <summary>
        /// Сервис работы с формами представления списка сущности.
        /// </summary>
        private readonly IListViewSettingsService _listViewSettingsService;
        #endregion

        #region Constructors

        /// <summary>
        /// Stores the services as passed, with no checks; only the log command below reads them.
        /// </summary>
        public EntityTypeCommandFactory(
            IUIApplicationService uiApplicationService,
            ISysUserRepository sysUserRepository,
            IEntitiesGridFactory entitiesGridFactory,
            IDataStructService dataStructService,
            IEntityRepositoryFactory entityRepositoryFactory,
            ICommandsConfigurationService commandsConfigurationService,
            IListViewSettingsService listViewSettingsService
            )
        {
            _uiApplicationService = uiApplicationService;
            _sysUserRepository = sysUserRepository;
            _entitiesGridFactory = entitiesGridFactory;
            _dataStructService = dataStructService;
            _entityRepositoryFactory = entityRepositoryFactory;
            _commandsConfigurationService = commandsConfigurationService;
            _listViewSettingsService = listViewSettingsService;
        }

        #endregion

        #region Other Methods/Commands

        /// <summary>
        /// Отображает окно с историей действий над сущностью
        /// </summary>
        /// <param name="entityType"></param>
        public void ShowEntityTypeLog(EntityType entityType)
        {
            // The control id derived from the type keeps one log tab per entity type, so a
            // repeated request does not build a second view.
            string controlId = ControlHelper.GetEntityLogControlId(entityType);
            if (!_uiApplicationService.IsControlShowed(controlId))
            {
                var itemVm = new LogViewControlViewModel(_sysUserRepository, _entitiesGridFactory, _dataStructService, 
                    _entityRepositoryFactory, _listViewSettingsService);

                // The log is scoped to the entity type as a whole rather than to a single entity.
                itemVm.Object = new LogObject(entityType);

                // Удаляем колонку "объект" из таблицы представления
                var objectColumn = itemVm.LogListViewSettings.View.Properties.FirstOrDefault(prop => prop.PropertyPathName == "Entity");
                // The Entity column is removed only if the view settings contain one; otherwise
                // the settings stay as loaded.
                if (objectColumn != null)
                {
                    itemVm.LogListViewSettings.View.Properties.Remove(objectColumn);
                }

                var itemView = new LogViewControl(itemVm);
                // The search runs after the view is created, so the tab is shown with its rows
                // already requested.
                itemVm.SearchCommand.Execute(null);

                // The icon path is built from the ShowChanges command's icon name: an icon name X
                // gives Image/new_dalritor/X_16.png. Unlike the entity log, the caption stays a
                // local variable and is not stored on the view-model.
                var commandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.ShowChanges.ToString());
                string caption = string.Format(Dalritor.Common.Resource.Properties.Resources.ShowEntityLogCommand_ControlCaption, entityType);
                ImageSource newTabImage = ImageResourceHelper.GetImage("Image/new_dalritor/" + commandDescription.IconName + "_16.png");
                _uiApplicationService.ShowControlOnTab(controlId, itemView, caption, true, newTabImage);
            }
            else
            {
                // A repeated request only brings the existing tab forward, without rebuilding the
                // view-model or running the search again.
                _uiApplicationService.ActivateControl(controlId);
            }
        }

        #endregion
    }
}
