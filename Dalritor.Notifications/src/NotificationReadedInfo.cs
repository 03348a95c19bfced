/*
 * Entity recording a user's read state for a notification; each property reads and writes its
 * value through the base indexer, keyed by a static descriptor. The descriptors start null and
 * have internal setters, so code in this assembly must assign them before any accessor runs.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Notifications
{
    /// <summary>
    /// 消息已读 状态
    /// </summary>
    public class NotificationReadedInfo : RootAdditional
    {
        /// <summary>
        /// Name strings for the three properties, added to the names inherited from the base.
        /// </summary>
        public class PropertyName : RootAdditional.PropertyName
        {
             public const string User = "User";
             public const string IsRead = "IsRead";   
             public const string SysUserId = "SysUserId";
         }

        public NotificationReadedInfo(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        public const string Type = "NotificationReadedInfo";
        /// <summary>
        ///工号
        /// </summary>
        public static IModelPropertyInfo UserPropertyInfo { get; internal set; }
        public string User
        {
            get
            {
                // The stored value must be a string or null, or this cast throws.
                return (string)this[NotificationReadedInfo.UserPropertyInfo];
            }
            set
            {
                this[NotificationReadedInfo.UserPropertyInfo] = value;
            }
        }

        /// <summary>
        /// 是否已读
        /// </summary>
        public static IModelPropertyInfo IsReadPropertyInfo { get; internal set; }
        public bool? IsRead
        {
            get
            {
                // A stored null comes back as null, which is distinct from false.
                return (bool?)this[NotificationReadedInfo.IsReadPropertyInfo];
            }
            set
            {
                this[NotificationReadedInfo.IsReadPropertyInfo] = value;

            }
        }

        public static IModelPropertyInfo SysUserIdPropertyInfo { get; internal set; }
        /// <summary>
        /// Despite its name, this property carries a whole SysUser object, not an id value.
        /// </summary>
        public Dalritor.Core.DataStruct.StandardEntities.SysUser SysUserId
        {
            get
            {
                return (Dalritor.Core.DataStruct.StandardEntities.SysUser)this[NotificationReadedInfo.SysUserIdPropertyInfo];
            }
            set
            {
                this[NotificationReadedInfo.SysUserIdPropertyInfo] = value;
            }
        }
    }
}
