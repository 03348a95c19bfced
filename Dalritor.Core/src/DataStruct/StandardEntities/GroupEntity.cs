/*
 * Represents a user group as a security entity with a single stored description. It also offers a
 * static lookup of a group by identifier through an entity manager.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    /// <summary>
    /// Объект безопасности Группа-пользователей
    /// </summary>
    public class GroupEntity : BaseEntity
    {
        /// <summary>
        /// Entity type name for user groups.
        /// </summary>
        public const string Type = "UserGroup";

        public static GroupEntity GetGroup(IUniqueIdentifier uid, IEntityManager entityManager)
        {
            // Delegates the whole lookup to the entity manager, typed as GroupEntity.
            return entityManager.GetEntity<GroupEntity>(uid);
        }

        #region Constructors

        public GroupEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion

        #region Property Model Info

        /// <summary>
        /// Descriptor keying the description value. It must be assigned before Description is used.
        /// </summary>
        public static IModelPropertyInfo DescriptionPropertyInfo { get; internal set; }

        #endregion

        #region Properties 

        /// <summary>
        /// Описание
        /// </summary>
        public string Description
        {
             
            get { return (string)this[DescriptionPropertyInfo]; }
            set { this[DescriptionPropertyInfo] = value; }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Hides the inherited PropertyName and adds no base class, so only Description is
        /// reachable through it.
        /// </summary>
        public new class PropertyName
        {
            public const string Description = "Description";
        }

        #endregion
    }
}
