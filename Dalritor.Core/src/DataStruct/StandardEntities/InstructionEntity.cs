/*
 * Represents user instructions: an attached file with a file name, a role text and an array of
 * security roles that may see it. The static constructor registers an Instructions security object
 * with a Read right once per application domain. GetInstuctions queries instructions through the
 * entity manager by filtering on the Groups array against the caller's role identifiers, with the
 * all-users role always added. GetGroupList simply exposes that array.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Data;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    /// <summary>
    /// Инструкции пользователя
    /// </summary>
    public class InstructionEntity : BaseEntity
    {
        /// <summary>
        /// Assigned only in the static constructor, so it is set before any member of this type is
        /// used.
        /// </summary>
        public static readonly SecurityObject InstructionSO;

        public const string Type = "Instruction";

        static InstructionEntity()
        {
            // Registers the object under SecurityDataSO, with a localized caption and Read as its
            // right type.
            InstructionSO = CustomSecurityObject.AddSecurityObject("Instructions", SecurityObject.SecurityDataSO.SOID,
                                                   Resources.Instructions_InstructionsCaption, SecurityRightTypes.Read);
        }

        public IEnumerable<SecurityRole> GetGroupList()
        {
            // Returns the live Groups array as an enumerable, not a copy.
            return Groups;
        }

        public static IEnumerable<InstructionEntity> GetInstuctions(IModel model, IAuthenticationManager manager, IEntityManager entityManager, IEnumerable<IUniqueIdentifier> groupSiDs)
        {
            // Adds the all-users role to the caller's role IDs, so instructions meant for everyone
            // are matched even when groupSiDs is empty. Union drops a duplicate if that role is
            // already present. A null groupSiDs throws ArgumentNullException here.
            var sarray = groupSiDs.Union(new[] { SecurityConstants.AllUserRoleSid }).ToArray();

            // The filter pairs a list built from the Groups array with an In test of each UID
            // against sarray. The last two arguments are NullFunction instances.
            return entityManager.GetEntities<InstructionEntity>(
                
                new ListContainsFunction(
                    new CreateArrayListFunction(
                        new ArrayEntityPropertyExpression(PropertyName.Groups)),
                    Expression.In(Expression.EntityProperty("UID"), sarray),
                    new NullFunction(),
                    new NullFunction()));
        }

        #region Constructors

        public InstructionEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion

        #region Property Model Info

        /// <summary>
        /// Descriptors keying the stored values. Each must be assigned before its property is used.
        /// </summary>
        public static IModelPropertyInfo GroupsPropertyInfo { get; internal set; }

        public static IModelPropertyInfo ContentPropertyInfo { get; internal set; }

        public static IModelPropertyInfo FileNamePropertyInfo { get; internal set; }

        public static IModelPropertyInfo grid_RoliPropertyInfo { get; internal set; }

        #endregion

        #region Properties

        /// <summary>
        /// Группы
        /// </summary>
        public IArrayType<SecurityRole> Groups
        {
            // Has no setter: the roles are changed through the returned array rather than by
            // replacing it.
            get { return (IArrayType<SecurityRole>)this[GroupsPropertyInfo]; }
        }

        /// <summary>
        /// Содержимое
        /// </summary>
        public IAttachedFile Content
        {
             
            get { return (IAttachedFile)this[ContentPropertyInfo]; }
            set { this[ContentPropertyInfo] = value; }
        }

        /// <summary>
        /// Имя файла
        /// </summary>
        public string FileName
        {
             
            get { return (string)this[FileNamePropertyInfo]; }
            set { this[FileNamePropertyInfo] = value; }
        }

        /// <summary>
        /// Роли
        /// </summary>
        public string grid_Roli
        {
             
            // Stored as plain text, separately from the Groups array.
            get { return (string)this[grid_RoliPropertyInfo]; }
            set { this[grid_RoliPropertyInfo] = value; }
        }
        #endregion

        #region Nested Types

        public new class PropertyName
        {
            public const string Groups = "Groups";
            /// <summary>
            /// The stored name of Content is Content_1, not the property's own name.
            /// </summary>
            public const string Content = "Content_1";
            public const string FileName = "FileName";
            public const string grid_Roli = "grid_Roli";
        }

        #endregion
    }
}
