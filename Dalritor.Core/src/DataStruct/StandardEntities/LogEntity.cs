/*
 * Wraps a log record stored as a generic model entity and gives it typed accessors over the base
 * indexer. The constructor checks that the entity type declares all five log properties. Each
 * accessor then reads or writes through a static property-info handle shared by every instance.
 * Description is the only value altered on write: it is shortened to the property's maximum
 * length, with the cut marked by a trailing ellipsis.
 */
using System;
using System.ComponentModel;
using Dalritor.Core.Common.Converters;
using Dalritor.Core.DataStruct.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Security;
using Dalritor.Core.Security;
using Dalritor.ModelServices;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    #region Sec

    [SecurityObjectProvider(typeof(FullRightEntitySecurityObjectProvider))]

    #endregion Sec

    [NonRefreshableInLists]
    public class LogEntity : DalritorModelEntity
    {
        /// <summary>
        /// Marker appended to shortened text; its three characters count towards the maximum
        /// length.
        /// </summary>
        const string LONG_STRING_END = "...";
        public class PropertyName
        {
            public const string DateTime = "DateTime";
            public const string Description = "Description";
            public const string Action = "Action";
            public const string Entity = "Entity";
            /// <summary>
            /// The User accessor is stored under the property named LoggedBy, not User.
            /// </summary>
            public const string User = "LoggedBy";
        }

        public const string Type = "Log";

        /// <summary>
        /// Returns the value unchanged when the limit is zero or less, or when the value already
        /// fits. Otherwise it keeps maxLength minus three characters and adds the marker, so the
        /// result is exactly maxLength long: with a limit of 10 and a 15-character value, 7
        /// characters plus the marker give 10.
        /// </summary>
        static string TruncString(IRuntimePropertyInfo property, string value)
        {
            int maxLength = MaxLengthMetaProperty.GetMaxLength(property);
            if (maxLength > 0 && value.Length > maxLength)
            {
                return value.Remove(maxLength - LONG_STRING_END.Length) + LONG_STRING_END;
            }
            return value;
        }

        public static IModelPropertyInfo DateTimePropertyInfo { get; internal set; }
        public static IModelPropertyInfo DescriptionPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ActionPropertyInfo { get; internal set; }
        public static IModelPropertyInfo EntityPropertyInfo { get; internal set; }
        public static IModelPropertyInfo UserPropertyInfo { get; internal set; }

        // Instance constructors

        public LogEntity(EntityType entityType, IEntityManager entityManager) :
            base(entityType, entityManager)
        {
            // Fails construction early if the entity type lacks any property the accessors below
            // rely on.
            EntityTypeHelper.AssertPropertyExists(entityType, PropertyName.DateTime);
            EntityTypeHelper.AssertPropertyExists(entityType, PropertyName.User);
            EntityTypeHelper.AssertPropertyExists(entityType, PropertyName.Description);
            EntityTypeHelper.AssertPropertyExists(entityType, PropertyName.Action);
            EntityTypeHelper.AssertPropertyExists(entityType, PropertyName.Entity);
        }

        // Properties

        public DateTime? DateTime
        {
            get { return (DateTime?)this[DateTimePropertyInfo]; }
            set { this[DateTimePropertyInfo] = value; }
        }

        public SysUser User
        {
            get { return (SysUser)this[UserPropertyInfo]; }
            set { this[UserPropertyInfo] = value; }
        }

        public string Description
        {
            get { return (string)this[DescriptionPropertyInfo]; }
            set
            {
                // The limit comes from the runtime property's metadata, which is looked up by name
                // on each write.
                IRuntimePropertyInfo prop = EntityType.GetProperty(PropertyName.Description, true);
                this[DescriptionPropertyInfo] = TruncString(prop, value);
            }
        }

        [TypeConverter(typeof(LocalEnumConverter<LogAction>))]
        public LogAction? Action
        {
            get { return (LogAction?)this[ActionPropertyInfo]; }
            set { this[ActionPropertyInfo] = value; }
        }

        public string Entity
        {
            get { return (string)this[EntityPropertyInfo]; }
            set { this[EntityPropertyInfo] = value; }
        }
    }
}
