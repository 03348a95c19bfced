namespace Dalritor.Wpf.Controls.Controls.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Dalritor.Core.Common;
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.EntityCollections;
    using Dalritor.Core.DataStruct.Helpers;
    using Dalritor.Core.DataStruct.ListViews;
    using Dalritor.Core.DataStruct.StandardEntities;
    using Dalritor.Core.Extensions;
    using Dalritor.Wpf.Controls.DataStruct.Interfaces;
    using Dalritor.Wpf.Controls.Properties;

    /// <summary>
    ///   Содержит методы расширения для работы с контроллами.
    /// </summary>
    public static class ControlHelper
    {
        /// <summary>
        /// Получает ближайший родительского контрола заданного типа.
        /// </summary>
        /// <typeparam name="TType">Тип родительского контрола.</typeparam>
        /// <param name="control">Контрол.</param>
        /// <returns>
        ///   Экземпляр найденного контрола или null.
        /// </returns>
        public static TType GetParentControl<TType>(this Control control)
            where TType : Control
        {
            // The walk starts with the control itself, so a control of type TType returns itself.
            while (control != null)
            {
                if (control is TType)
                {
                    return (TType)control;
                }

                control = control.Parent;
            }

            // Null when neither the control nor any ancestor has the type, or when the control is
            // null.
            return default(TType);
        }

        /// <summary>
        /// Gets the entity's control id.
        /// </summary>
        /// <param name="prefix">Desired prefix.</param>
        /// <param name="entity">The entity.</param>
        /// <returns>The control id.</returns>
        public static string GetEntityControlId(string prefix, IEntity entity)
        {
            var builder = new StringBuilder();
            // The format is "prefix_uid", for example "editor_" plus the UID or predefined UID,
            // then escaped.
            builder.AppendFormat("{0}_{1}", prefix, EntityHelper.GetUIDOrPredefinedUIDString(entity));

            return EscapeControlId(builder.ToString());
        }

        /// <summary>
        /// Gets the entity's edit control id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The control id.</returns>
        public static string GetEntityEditControlId(IEntity entity)
        {
            return GetEntityControlId("editor", entity);
        }

        /// <summary>
        /// Gets the entity's view control id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The control id.</returns>
        public static string GetEntityViewControlId(IEntity entity)
        {
            return GetEntityControlId("viewer", entity);
        }

        /// <summary>
        /// Gets the entity's log control id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The control id.</returns>
        public static string GetEntityLogControlId(IEntity entity)
        {
            return GetEntityControlId("log", entity);
        }
        
        /// <summary>
        /// Gets the entity type's log control id.
        /// </summary>
        /// <param name="entityType">The entity type.</param>
        /// <returns>The control id.</returns>
        public static string GetEntityLogControlId(EntityType entityType)
        {
            // Unlike the other ids this one is not escaped, so it can contain characters the
            // others encode.
            return $"log_{entityType.Name}";
        }

        /// <summary>
        /// Получить имя вкладки, соответствующее объекту.
        /// </summary>
        /// <param name="uid">Идентификатор объекта редактирования.</param>
        /// <returns>Имя вкладки.</returns>
        public static string GetObjectLogControlId(Guid uid)
        {
            return EscapeControlId(string.Format("log_{0}", uid));
        }

        /// <summary>
        /// Gets the entities viewer control id.
        /// </summary>
        /// <param name="entitiesRepository">The entities.</param>
        /// <param name="listViewSettings">The list view settings.</param>
        /// <returns>The control id.</returns>
        public static string GetEntitiesControlId(IEntitiesRepository<IEntity> entitiesRepository, ListViewSettings listViewSettings)
        {
            var builder = new StringBuilder();
            // The hash combines entity type, filter and child types with the factor 397; a null
            // filter leaves v unchanged.
            var v = entitiesRepository.Settings.CollectionItemEntityType.GetHashCode();
            // Filter is nullable here, so a null hash makes the whole expression null and the
            // fallback keeps v.
            v = ((v * 397) ^ entitiesRepository.Settings.Filter?.GetHashCode()) ?? v;
            v = (v * 397) ^ EntityTypeHelper.GetHashCode(entitiesRepository.Settings.PossibleChildTypes);
            // Ids are built from hash codes, so two different settings can collide, and a hash
            // that is not stable across sessions gives a different id.
            builder.AppendFormat("viewer_{0}", v);
            if (listViewSettings != null)
            {
                // A list-view hash is appended only when settings are given, so the same
                // repository can have several viewer ids.
                builder.AppendFormat("_{0}", listViewSettings.GetHashCode());
            }

            return EscapeControlId(builder.ToString());
        }

        /// <summary>
        /// Gets the desktop control id.
        /// </summary>
        /// <param name="desktopEntity">The desktop entity.</param>
        /// <returns>The control id.</returns>
        public static string GetDesktopControlId(DesktopEntity desktopEntity)
        {
            return GetEntityControlId("desktop", desktopEntity);
        }

        /// <summary>
        /// Gets the blank desktop control id.
        /// </summary>
        /// <returns>The control id.</returns>
        public static string GetBlankDesktopControlId()
        {
            return "desktop_blank";
        }

        /// <summary>
        /// Gets the search control id.
        /// </summary>
        /// <returns>The control id.</returns>
        public static string GetDefaultSearchControlId()
        {
            return "SearchEntity";
        }

        /// <summary>
        /// Gets the search control id.
        /// </summary>
        /// <returns>The control id.</returns>
        public static string GetSearchControlId()
        {
            // Appending a new GUID gives every call a distinct id, so search tabs never reuse each
            // other.
            return EscapeControlId(GetDefaultSearchControlId() + Guid.NewGuid());
        }

        /// <summary>
        /// Gets the search entity type control id.
        /// </summary>
        /// <param name="entityType">The entity.</param>
        /// <returns>The control id.</returns>
        public static string GetSearchEntityTypeControlId(EntityType entityType)
        {
            return EscapeControlId(GetDefaultSearchControlId() + "_" + entityType.Name);
        }

        /// <summary>
        /// Gets the entity history control id.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The control id.</returns>
        public static string GetRevisionsControlId(IEntity entity)
        {
            return EscapeControlId("SysEntityHistory_" + entity.UID);
        }

        /// <summary>
        /// Gets the escaped control id.
        /// </summary>
        /// <param name="controlId">The control id.</param>
        /// <returns>The escaped id.</returns>
        public static string EscapeControlId(string controlId)
        {
            // Null or empty becomes "_", so the result is never empty.
            if (controlId.IsNullOrEmpty())
            {
                return "_";
            }

            // The result always starts with "_". Every character that is not an ASCII letter or
            // digit becomes its UTF-8 bytes as "_xx"; for example "a-b" becomes "_a_2db". Because
            // an existing "_" is itself encoded, ids that start with "_" also get the prefix
            // added.
            return (controlId.StartsWith("_") ? string.Empty : "_") + Regex.Replace(
                       controlId,
                       "[^a-zA-Z0-9]",
                       m => string.Concat(Encoding.UTF8.GetBytes(m.Value).Select(b => string.Format("_{0:x2}", b))));
        }

        /// <summary>
        /// Close tabs for deleted entities.
        /// </summary>
        /// <param name="entities">Entities.</param>
        /// <param name="uiApplicationService">The instance of <see cref="IUIApplicationService"/>.</param>
        public static void CloseDeletedEntitiesTabs(IEnumerable<IEntity> entities, IUIApplicationService uiApplicationService)
        {
            if (uiApplicationService == null)
            {
                throw new ArgumentNullException(nameof(uiApplicationService));
            }

            // Collects the tab titles to list them all in a single notice before anything is
            // closed.
            var str = string.Empty;
            var tabsIdsToClose = new List<string>();
            foreach (var entity in entities)
            {
                // Only entities already marked deleted are considered; the editor, viewer and
                // desktop tabs are checked.
                if (entity.IsDeleted)
                {
                    var controlsIds = new List<string>
                    {
                        ControlHelper.GetEntityEditControlId(entity), ControlHelper.GetEntityViewControlId(entity)
                    };
                    var desktop = entity as DesktopEntity;
                    if (desktop != null)
                    {
                        controlsIds.Add(ControlHelper.GetDesktopControlId(desktop));
                    }

                    foreach (var tabId in controlsIds)
                    {
                        // Tabs that are not open are skipped, so the notice lists only tabs that
                        // will really close.
                        if (uiApplicationService.IsControlShowed(tabId))
                        {
                            tabsIdsToClose.Add(tabId);

                            var tabTitle = uiApplicationService.GetControlTitle(tabId);
                            str += String.Format("\"{0}\"", tabTitle) + Environment.NewLine;
                        }
                    }
                }
            }

            if (tabsIdsToClose.Any())
            {
                // The user is told first and the tabs are closed after, so each title is read
                // while its tab still exists.
                uiApplicationService.ShowInfo(String.Format(
                                            Resources.TheseControlsWillBeClosedBecauseOfEntityRemoved,
                                            Environment.NewLine + str));

                foreach (var tabId in tabsIdsToClose)
                {
                    uiApplicationService.CloseControl(tabId);
                }
            }
        }

        /// <summary>
        /// Refreshes non-dirty entities tabs data.
        /// </summary>
        /// <param name="entities"> Entities, attached to tabs.</param>
        /// <param name="refreshFormDb"> Флаг, показывающий, нужно ли перезагружать данные из БД.</param>
        /// <param name="uiApplicationService">The instance of <see cref="IUIApplicationService"/>.</param>
        /// <returns>Refreshed controls.</returns>
        public static IEnumerable<IRefreshableControl> RefreshEntitiesTabs(IEnumerable<IEntity> entities, RefreshFormDb refreshFormDb, IUIApplicationService uiApplicationService)
        {
            if (uiApplicationService == null)
            {
                throw new ArgumentNullException(nameof(uiApplicationService));
            }

            var tabsIdsToRefresh = new List<string>();
            foreach (var entity in entities)
            {
                // Unlike closing, refresh checks every entity, deleted or not.
                var controlsIds = new List<string>
                {
                    ControlHelper.GetEntityEditControlId(entity), ControlHelper.GetEntityViewControlId(entity)
                };
                var desktop = entity as DesktopEntity;
                if (desktop != null)
                {
                    controlsIds.Add(ControlHelper.GetDesktopControlId(desktop));
                }

               foreach (var tabId in controlsIds)
                {
                    if (uiApplicationService.IsControlShowed(tabId))
                    {
                        tabsIdsToRefresh.Add(tabId);
                    }
                }
            }

            var refreshedControls = new List<IRefreshableControl>();
            if (tabsIdsToRefresh.Any())
            {
                foreach (var tabId in tabsIdsToRefresh)
                {
                    // A tab id can be open without a refreshable control; such tabs are skipped
                    // and not returned.
                    var control = uiApplicationService.GetControlByName<IRefreshableControl>(tabId);
                    if (control != null)
                    {
                        // The parent is refreshed too; refreshFormDb decides whether data is reloaded from
                        // the database.
                        control.Refresh(true, refreshFormDb);
                        refreshedControls.Add(control);
                    }
                }
            }

            return refreshedControls;
        }
    }
}
