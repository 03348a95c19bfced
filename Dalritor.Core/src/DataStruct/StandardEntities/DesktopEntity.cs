/*
 * Defines a desktop record that ties a form string to a user and a security role, with a default
 * flag and a tag string, all held through the base indexer using static descriptors assigned
 * inside the assembly. SetTags builds the tag string from a list.
 */
namespace Dalritor.Core.DataStruct.StandardEntities
{
    using Dalritor.Core.DataStruct.CustomModel;
    using System.Collections.Generic;

    public class DesktopEntity : BaseEntity
    {
        /// <summary>
        /// Names of the five stored values; unlike DateRangeEntity this class does not extend a
        /// base PropertyName.
        /// </summary>
        public class PropertyName
        {
            public const string User = "User";

            public const string Role = "Role";

            public const string Form = "Form";

            public const string IsDefault = "IsDefault";

            public const string Tag = "Tag";
        }

        /// <summary>
        /// Gets or sets the User property info.
        /// </summary>
        public static IModelPropertyInfo UserPropertyInfo { get; internal set; }

        /// <summary>
        /// Gets or sets the Role property info.
        /// </summary>
        public static IModelPropertyInfo RolePropertyInfo { get; internal set; }

        /// <summary>
        /// Gets or sets the Form property info.
        /// </summary>
        public static IModelPropertyInfo FormPropertyInfo { get; internal set; }

        /// <summary>
        /// Gets or sets the IsDefault property info.
        /// </summary>
        public static IModelPropertyInfo IsDefaultPropertyInfo { get; internal set; }

        /// <summary>
        /// Gets or sets the Tag property info.
        /// </summary>
        public static IModelPropertyInfo TagPropertyInfo { get; internal set; }

        public SysUser User
        {
            get => (SysUser)this[UserPropertyInfo];
            set => this[UserPropertyInfo] = value;
        }

        public SecurityRole Role
        {
            get => (SecurityRole)this[RolePropertyInfo];
            set => this[RolePropertyInfo] = value;
        }

        public string Form
        {
            get => (string)this[FormPropertyInfo];
            set => this[FormPropertyInfo] = value;
        }

        public bool? IsDefault
        {
            // The nullable cast lets a null stored value read back as null instead of throwing.
            get => (bool?)this[IsDefaultPropertyInfo];
            set => this[IsDefaultPropertyInfo] = value;
        }

        public string Tag
        {
            get => (string)this[TagPropertyInfo];
            set => this[TagPropertyInfo] = value;
        }

        public const string Type = "Desktop";

        /// <summary>
        /// Markup for a vertical CustomizableLayoutControl with ID Layout, no additional controls
        /// and an empty AvailableItems list, held in a static field shared by every caller.
        /// </summary>
        public static string EmptyForm = @"<CustomizableLayoutControl ID=""Layout"" Orientation=""Vertical"" AdditionalControls=""""><AvailableItems /></CustomizableLayoutControl>";

        public DesktopEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        public void SetTags(IEnumerable<string> tags)
        {
            // Joins with semicolons, so "a" and "b" become "a;b" and an empty sequence gives an
            // empty string; a null sequence makes string.Join throw ArgumentNullException.
            Tag = string.Join(";", tags);
        }
    }
}
