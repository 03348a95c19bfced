/*
 * Defines a notification entity that keeps each field in the base entity's indexer, keyed by a
 * static property descriptor that only this assembly can assign, so the typed properties read
 * those descriptors on every call. Read tracking is per recipient: each entry in Addressees
 * carries a user and an IsRead flag. Entries can be found by user object or by user name.
 * SetIsRead changes the matching entry in place and never adds one for a user who is not an
 * addressee.
 */
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Security;
using System;
using System.Linq;

namespace Dalritor.Notifications
{
    public class NotificationMessage : BaseEntity
    {

        public const string Type = "NotificationMessageEntity";

        /// <summary>
        /// String constants that match the property names; nothing shown here ties them to the
        /// descriptors.
        /// </summary>
        public class PropertyName
        {
            public const string Subject = "Subject";
            public const string BodyString = "BodyString";
            public const string BodyStream = "BodyStream";
            public const string Addressees = "Addressees";
            public const string Entity = "Entity";
            public const string Date = "Date";
            public const string IsUserNotification = "IsUserNotification";
            public const string RuleUID = "RuleUID";
        }
        /// <summary>
        /// Returns false both when the user is not an addressee and when their entry is unread.
        /// </summary>
        public bool GetIsRead(SysUser user)
        {
            return GetReaderInfoForUser(user)?.IsRead ?? false;
        }
        public bool GetIsRead(string user)
        {
            // Matches on user name and skips entries whose SysUserId is null. If a name appears
            // twice, only the first entry's flag counts.
            return Addressees.FirstOrDefault(it => it.SysUserId?.UserName == user)?.IsRead ?? false;
        }
        /// <summary>
        /// Returns true only when an entry for the user exists and was updated. A user with no
        /// entry is not added, and the method returns false.
        /// </summary>
        public bool SetIsRead(SysUser user, bool isRead)
        {
            var currentInfo = GetReaderInfoForUser(user);
            if (currentInfo != null)
            {
                currentInfo.IsRead = isRead;
                return true;
            }
            return false;
        }
        public NotificationReadedInfo GetReaderInfoForUser(SysUser user)
        {
            // The static object.Equals returns true when both sides are null, so a null user
            // matches the first entry whose SysUserId is null.
            return Addressees.Cast<NotificationReadedInfo>().FirstOrDefault(it => Equals(it.SysUserId, user));
        }

        public NotificationMessage(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        { }

        /// <summary>
        /// Тема сообщения
        /// </summary>
        public static IModelPropertyInfo SubjectPropertyInfo { get; internal set; }
        /// <summary>
        /// The cast to string accepts a stored null.
        /// </summary>
        public string Subject
        {
            get { return (string)this[SubjectPropertyInfo]; }
            set { this[SubjectPropertyInfo] = value; }
        }
        /// <summary>
        /// Тело сообщения строкой
        /// </summary>
        public static IModelPropertyInfo BodyStringPropertyInfo { get; internal set; }
        public string BodyString
        {
            get { return (string)this[BodyStringPropertyInfo]; }
            set { this[BodyStringPropertyInfo] = value; }
        }
        /// <summary>
        /// Тело сообщения потоком
        /// </summary>
        public static IModelPropertyInfo BodyStreamPropertyInfo { get; internal set; }
        public IAttachedFile BodyStream
        {
            get { return (IAttachedFile)this[BodyStreamPropertyInfo]; }
            set { this[BodyStreamPropertyInfo] = value; }
        }
        /// <summary>
        /// Получатели уведомления
        /// </summary>
        public static IModelPropertyInfo AddresseesPropertyInfo { get; internal set; }
        /// <summary>
        /// There is no setter, so recipients are changed through the returned array rather than by
        /// replacing it.
        /// </summary>
        public IArrayType<NotificationReadedInfo> Addressees
        {
            get { return (IArrayType<NotificationReadedInfo>)this[AddresseesPropertyInfo]; }
        }
        /// <summary>
        /// Связанный объект с уведомлением
        /// </summary>
        public static IModelPropertyInfo EntityPropertyInfo { get; internal set; }
        public IEntity Entity
        {
            get { return (IEntity)this[EntityPropertyInfo]; }
            set { this[EntityPropertyInfo] = value; }
        }
        /// <summary>
        /// Дата отправки сообщения
        /// </summary>
        public static IModelPropertyInfo DatePropertyInfo { get; internal set; }
        /// <summary>
        /// Nullable, so a date that was never set reads as null instead of throwing on the cast.
        /// </summary>
        public DateTime? Date
        {
            get { return (DateTime?)this[DatePropertyInfo]; }
            set { this[DatePropertyInfo] = value; }
        }
        /// <summary>
        /// Пользовательское уведомление, отсутствует RuleUID
        /// </summary>
        public static IModelPropertyInfo IsUserNotificationPropertyInfo { get; internal set; }
        /// <summary>
        /// Null means the flag was never set, which is different from false.
        /// </summary>
        public bool? IsUserNotification
        {
            get { return (bool?)this[IsUserNotificationPropertyInfo]; }
            set { this[IsUserNotificationPropertyInfo] = value; }
        }
        /// <summary>
        /// Уникальный идентификатор правила для данного уведомления
        /// </summary>
        public static IModelPropertyInfo RuleUIDPropertyInfo { get; internal set; }
        public string RuleUID
        {
            get { return (string)this[RuleUIDPropertyInfo]; }
            set { this[RuleUIDPropertyInfo] = value; }
        }
    }
}
