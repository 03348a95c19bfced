/*
 * Builds readable journal messages for server activities: entity changes, report templates, user
 * connection and disconnection, user and role management, model views, documents and imports. Each
 * GetMessage overload picks a localized template from Resources by the value of its activity enum
 * and fills it with the names it is given. Unmatched activity values usually produce an empty
 * prefix or an empty string, but the model-view overload returns null. The single-entity overload
 * builds a description and hands it to the three-string overload, and both of those and the
 * entity-set overload share GetActionString for the verb. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;

using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;

using Dalritor.ModelServices;

namespace Dalritor.Core.DataStruct.Service
{
    public static class LogMessage
    {
        #region Log For Entity

        /// <summary>
        /// Получение сообщения журнала для сущности
        /// </summary>
        public static string GetMessage(IEntity entity, EntityManagerActivityType activityType)
        {
            // A null entity yields an empty message instead of an exception, so callers may log
            // without checking first.
            if (entity == null)
                return string.Empty;
            string entityTypeCaption = entity.EntityType.GetCaption();
            var entityDescription = "";
            var presentationProperty = EntityTypeHelper.GetPresentationProperty(entity.EntityType); // Для сущностей, наследованных сразу от метаобъекта, это свойство может быть null
            // ToString is used only when the presentation property is loaded and holds a non-empty
            // string; otherwise the entity is described by its UID alone.
            if (entity.IsPropertyLoaded(presentationProperty) && !String.IsNullOrEmpty(entity[presentationProperty] as string))
            {
                entityDescription = entity.ToString(); // ToString возвращает представление, если оно выбрано
            }
            // The separator is added only when a description exists, so a record shown as "Main
            // office" with UID 42 gives "Main office, UID = 42", and one without a presentation
            // gives just "UID = 42".
            if (entityDescription.Length > 0)
                entityDescription = entityDescription + ", ";
            entityDescription = entityDescription + @"UID = " + entity.UID;

            return GetMessage(entityTypeCaption, entityDescription, activityType);
        }

        /// <summary>
        /// Получение сообщения журнала для набора сущностей
        /// </summary>
        public static string GetMessage(IEnumerable<IEntity> entities, EntityManagerActivityType activityType)
        {
            // A null set gives an empty string; an empty set still gives a message with the count
            // 0.
            if (entities == null)
            {
                return "";
            }
            // Only the count is logged, for example three deleted entities give "<delete text>:
            // 3"; Count() enumerates the sequence, so a lazy query runs at this point.
            return $"{GetActionString(activityType)}: {entities.Count()}";
        }

        /// <summary>
        /// Получение сообщения журнала для сущности
        /// </summary>
        public static string GetMessage(string entityTypeCaption, string entityDescription, EntityManagerActivityType activityType)
        {
            // The layout is "<action> <type caption>: <description>"; for an activity type
            // GetActionString does not know, the action is empty and the message starts with a
            // space.
            return string.Format(@"{0} {1}: {2}", GetActionString(activityType), entityTypeCaption, entityDescription);
        }


        /// <summary>
        /// Maps Add, Edit and Delete to localized verbs and every other value to an empty string
        /// instead of throwing; both entity overloads depend on this fallback.
        /// </summary>
        private static string GetActionString(EntityManagerActivityType activityType)
        {
            switch (activityType)
            {
                case EntityManagerActivityType.Add:
                    return Resources.LogMessage_AddEntity;
                case EntityManagerActivityType.Edit:
                    return Resources.LogMessage_EditEntity;
                case EntityManagerActivityType.Delete:
                    return Resources.LogMessage_DeleteEntity;
                default:
                    return "";
            }
        }

        #endregion
        #region Log for Report Template
        /// <summary>
        /// Every case passes the template name as the first format argument; only SaveReport can
        /// add a second one.
        /// </summary>
        public static string GetMessage(string reportTemplate, ReportManagerActivityType activityType, IEntity entity = null)
        {
            switch (activityType)
            {
                case ReportManagerActivityType.AddTemplate:
                    return String.Format(Resources.LogMessage_AddReportTemplate, reportTemplate);
                case ReportManagerActivityType.EditTemplate:
                    return String.Format(Resources.LogMessage_EditReportTemplate, reportTemplate);
                case ReportManagerActivityType.RemoveTemplate:
                    return String.Format(Resources.LogMessage_RemoveReportTemplate, reportTemplate);
                case ReportManagerActivityType.GenerateReport:
                    return String.Format(Resources.LogMessage_GenerateReport, reportTemplate);
                case ReportManagerActivityType.SaveReport:
                    // When an entity is given it becomes the second format argument and is
                    // rendered through its ToString; without one the plain save text is used.
                    if (entity != null)
                        return String.Format(Resources.LogMessage_SaveReportForEntity, reportTemplate, entity);
                    return String.Format(Resources.LogMessage_SaveReport, reportTemplate);
                default:
                    return string.Empty;

            }
        }
        #endregion

        #region Log for Security
        /// <summary>
        /// Сообщение для подключения/отключения точки доступа
        /// </summary>
        public static string GetMessage(string userName, UserAuthenticationActivityType activityType, IDalritorVersionService versionService)
        {
            // The version service is checked before any network lookup, because the version is
            // part of every connection message.
            if (versionService == null)
                throw new ArgumentNullException("versionService");

            var message = string.Empty;
            //Хак, так как в .Net нет функции, для получения домена
            var domainName = string.Empty;
            var ipAddress = string.Empty;
            // Version.ToString(4) needs the build and revision parts to be defined and throws
            // otherwise, so the application version must have all four parts.
            var version = versionService.ApplicationVersion.ToString(4);
            // The host name and IPv4 address are best effort. Any failure is swallowed, including
            // First throwing when there is no IPv4 address. The values then stay empty, or only
            // the address stays empty if the host name was already read.
            try
            {
                domainName = System.Net.Dns.GetHostName();
                ipAddress = System.Net.Dns.GetHostEntry(domainName).AddressList.First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToString();
            }
            catch
            {
            }
            // Only Connect and Disconnect choose a template; for any other value the format string
            // stays empty and the result is an empty string.
            switch (activityType)
            {
                case UserAuthenticationActivityType.Connect:
                    message = Resources.LogMessage_Connect;
                    break;
                case UserAuthenticationActivityType.Disconnect:
                    message = Resources.LogMessage_Disconnect;
                    break;
            }
            // The arguments are user name, host name, IPv4 address and four-part version,
            // available to the template at positions 0 to 3.
            return string.Format(message, userName, domainName, ipAddress, version);

        }

        /// <summary>
        /// Сообщение для журнала сервера
        /// </summary>
        /// <param name="userName">Имя/логин пользователя</param>
        /// <param name="activityType">Действие на сервере</param>
        /// <returns></returns>
        public static string GetMessage(string userName, UserManagerActivityType activityType)
        {
            // The result is "<action>: <user>"; an unmatched activity leaves just ": <user>".
            var message = string.Empty;
            switch (activityType)
            {
                case UserManagerActivityType.Add:
                    message = Resources.LogMessage_AddUser;
                    break;
                case UserManagerActivityType.Edit:
                    message = Resources.LogMessage_EditUser;
                    break;
                case UserManagerActivityType.Delete:
                    message = Resources.LogMessage_DeleteUser;
                    break;
                case UserManagerActivityType.ChangePassword:
                    message = Resources.LogMessage_ChangePassword;
                    break;
                default:
                    message = string.Empty;
                    break;
            }
            return string.Format(@"{0}: {1}", message, userName);
        }

        /// <summary>
        /// Сообщение для журнала сервера 
        /// </summary>
        /// <param name="groupName">Имя группы</param>
        /// <param name="activityType">Действие на сервере</param>
        /// <returns></returns>
        public static string GetMessage(string groupName, RoleManagerActivityType activityType)
        {
            // Same layout as the user overload: "<action>: <group>", with an empty action for
            // values other than Add, Edit and Delete.
            string message;
            switch (activityType)
            {
                case RoleManagerActivityType.Add:
                    message = Resources.LogMessage_AddGroup;
                    break;
                case RoleManagerActivityType.Edit:
                    message = Resources.LogMessage_EditGroup;
                    break;
                case RoleManagerActivityType.Delete:
                    message = Resources.LogMessage_DeleteGroup;
                    break;
                default:
                    message = string.Empty;
                    break;
            }
            return string.Format(@"{0}: {1}", message, groupName);
        }

        /// <summary>
        /// Сообщение для журнала сервера 
        /// </summary>
        /// <returns></returns>
        public static string GetMessage(string userName, string groupName, RoleManagerActivityType activityType)
        {
            // Here the resource is the whole format string, with the user at {0} and the group at
            // {1}. Any other role activity, including those handled by the two-argument overload,
            // gives an empty format and so an empty result.
            string message;
            switch (activityType)
            {
                case RoleManagerActivityType.SetToUser:
                    message = Resources.LogMessage_SetToUser;
                    break;
                case RoleManagerActivityType.UpsetOfUser:
                    message = Resources.LogMessage_UpSetOfUser;
                    break;
                default:
                    message = string.Empty;
                    break;
            }
            return string.Format(message, userName, groupName);
        }
        #endregion

        #region Log for Model Views
        /// <summary>
        /// Возвращает сообщение журнала о добавлении/удалении ссылки, сохранении или удалении представления
        /// </summary>
        /// <param name="modelViewName">Имя представления в текстовом представлении</param>
        /// <param name="referenceName">Имя ссылки, которая была добавлена/удалена в представлениии modelViewName (в записи лога)</param>
        /// <param name="activityType">Действие на сервере</param>
        public static string GetMessage(string modelViewName, string referenceName, ModelViewManagerActivityType activityType)
        {
            // The reference cases pass the reference name before the view name; the view cases
            // pass only the view name.
            switch (activityType)
            {
                case ModelViewManagerActivityType.AddReference:
                    return String.Format(Resources.LogMessage_AddReference, referenceName, modelViewName);
                case ModelViewManagerActivityType.RemoveReference:
                    return String.Format(Resources.LogMessage_RemoveReference, referenceName, modelViewName);
                case ModelViewManagerActivityType.SaveView:
                    return String.Format(Resources.LogMessage_SaveView, modelViewName);
                case ModelViewManagerActivityType.DeleteView:
                    return String.Format(Resources.LogMessage_DeleteView, modelViewName);
                default:
                    // Unlike most overloads, an unmatched activity returns null rather than an
                    // empty string, so callers must be ready for null.
                    return null;
            }
        }

        #endregion

        #region Log for Document
        /// <summary>
        /// Возвращает сообщение журнала о действии с документом
        /// </summary>
        /// <param name="document">Документ, для которого формируется запись журнала сервера</param>
        /// <param name="activityType">Действие на сервере</param>
        /// <returns></returns>
        public static string GetMessage(string document, DocumentManagerActivityType activityType)
        {
            // Each document activity picks its own verb; an unmatched value leaves the verb empty.
            string message;
            switch (activityType)
            {
                case DocumentManagerActivityType.Add:
                    message = Resources.LogMessage_AddDocument;
                    break;
                case DocumentManagerActivityType.Edit:
                    message = Resources.LogMessage_EditDocument;
                    break;
                case DocumentManagerActivityType.Delete:
                    message = Resources.LogMessage_DeleteDocument;
                    break;
                case DocumentManagerActivityType.Upload:
                    message = Resources.LogMessage_UpLoadDocument;
                    break;
                case DocumentManagerActivityType.Open:
                    message = Resources.LogMessage_OpenDocument;
                    break;
                case DocumentManagerActivityType.AddFromGeneration:
                    message = Resources.LogMessage_AddDocumentFromGeneration;
                    break;
                case DocumentManagerActivityType.Print:
                    message = Resources.LogMessage_PrintDocument;
                    break;
                default:
                    message = string.Empty;
                    break;
            }
            message = string.Format("{0}: {1}", message, document);
            return message;
        }
        #endregion

        #region Log for Import

        public static string GetMessage(string entityType, ImportActivity activityType)
        {
            var message = "";
            // Only ImportStart has its own text; every other import activity passes an empty prefix to
            // the template.
            if (activityType == ImportActivity.ImportStart)
                message = Resources.LogMessage_ImportStart;
            // LogMessage_InType gets the prefix at {0} and the entity type at {1}.
            return string.Format(Resources.LogMessage_InType, message, entityType);
        }

        public static string GetMessage(int numberOfObjects, string action)
        {
            // The action goes to {0} and the count to {1}, the reverse of this method's parameter
            // order.
            return String.Format(Resources.LogMessage_Imported, action, numberOfObjects);
        }

        #endregion
    }
}
