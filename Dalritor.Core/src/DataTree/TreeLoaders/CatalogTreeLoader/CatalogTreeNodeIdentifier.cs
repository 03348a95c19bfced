/*
 * CatalogTreeNodeIdentifier is the immutable identity of a catalog tree node, while Identifier is
 * a mutable, serializable copy of it that uses nullable Guids. CreateIdentifier and
 * CreateCatalogTreeNodeIdentifier convert between the two, passing ids through
 * UniqueIdentifierHelper and UniqueIdentifierGuid. The fictive catalog path is converted the same
 * way, as FictiveCatalogLevelData levels on one side and FictiveCatalog entries on the other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader
{
    /// <summary>
    /// Структура, идентифицирующая узел дерева
    /// </summary>
    public class CatalogTreeNodeIdentifier
    {
        /// <param name="entityId">Id элемента каталога</param>
        /// <param name="entityTypeName">Группа элементов каталога</param>
        /// <param name="ruleId">Id настройки каталога</param>
        /// <param name="entitySubTypeName">Подгруппа элементов каталога</param>
        /// <param name="parentRuleId">Id мастер журнала</param>
        /// <exception cref="ArgumentNullException">Если не указан ruleId при типе узла, отличном от Root</exception>
        public CatalogTreeNodeIdentifier(CatalogTreeNodeType nodeType, IUniqueIdentifier entityId = null, string entityTypeName = null,
            IUniqueIdentifier ruleId = null, string entitySubTypeName = null, IEnumerable<FictiveCatalogLevelData> fictiveCatalogPath = null, IUniqueIdentifier parentRuleId = null)
        {
            ParentRuleId = parentRuleId;
            // Only a Root node may be created without a rule id; any other node type throws here.
            if (nodeType != CatalogTreeNodeType.Root && ruleId == null)
                throw new ArgumentNullException("ruleId");

            NodeType = nodeType;
            EntityId = entityId;
            EntityTypeName = entityTypeName;
            RuleId = ruleId;
            EntitySubTypeName = entitySubTypeName;
            // A null path is replaced by an empty array before wrapping, so a missing path is
            // treated the same as one with no levels.
            FictiveCatalogPath = (fictiveCatalogPath ?? new FictiveCatalogLevelData[0]).ToReadOnlyCollection();
        }

        /// <summary>
        /// Тип узла дерева
        /// </summary>
        public CatalogTreeNodeType NodeType { get; private set; }
        /// <summary>
        /// Id элемента каталога
        /// </summary>
        public IUniqueIdentifier EntityId { get; private set; }
        /// <summary>
        /// Группа элементов каталога
        /// </summary>
        public string EntityTypeName { get; private set; }
        /// <summary>
        /// Id настройки каталога
        /// </summary>
        public IUniqueIdentifier RuleId { get; private set; }
        /// <summary>
        /// Подгруппа элементов каталога
        /// </summary>
        public string EntitySubTypeName { get; private set; }
        public ReadOnlyCollection<FictiveCatalogLevelData> FictiveCatalogPath { get; private set; }
        /// <summary>
        /// Id мастер журнала
        /// </summary>
        public IUniqueIdentifier ParentRuleId { get; private set; }

        /// <summary>
        /// Each path level becomes a FictiveCatalog whose value is passed through
        /// UniqueIdentifierHelper.GetGuid, with the raw value given as both arguments.
        /// </summary>
        public Identifier CreateIdentifier()
        {
            return new Identifier
            {
                NodeType = NodeType,
                EntityId = UniqueIdentifierHelper.MaybeGetGuid(EntityId),
                EntityTypeName = EntityTypeName,
                RuleId = UniqueIdentifierHelper.MaybeGetGuid(RuleId),
                EntitySubTypeName = EntitySubTypeName,
                ParentRuleId = UniqueIdentifierHelper.MaybeGetGuid(ParentRuleId),
                FictiveCatalogs = FictiveCatalogPath.Select(level => new FictiveCatalog()
                {
                    PropertyName = level.PropertyName,
                    Value = UniqueIdentifierHelper.GetGuid(level.Value, level.Value)
                }).ToArray()
            };
        }
    }

    /// <summary>
    /// Marked serializable, but Value is an object, so serializing succeeds only when the stored
    /// value is itself serializable.
    /// </summary>
    [Serializable]
    public class FictiveCatalog
    {
        public String PropertyName { get; set; }
        public Object Value { get; set; }
    }
    
    /// <summary>
    /// Immutable. PropertyName is required and checked in the constructor, while Value may be null.
    /// </summary>
    public class FictiveCatalogLevelData
    {
        public FictiveCatalogLevelData(String propertyName, Object value)
        {
            if (propertyName == null)
                throw new ArgumentNullException("propertyName");

            PropertyName = propertyName;
            Value = value;
        }

        public String PropertyName { get; private set; }
        
        public Object Value { get; private set; }
    }

    [Serializable]
    public class Identifier
    {
        public CatalogTreeNodeType NodeType { get; set; }
        public Guid? EntityId { get; set; }
        public String EntityTypeName { get; set; }
        public Guid? RuleId { get; set; }
        public String EntitySubTypeName { get; set; }
        public FictiveCatalog[] FictiveCatalogs { get; set; }
        public Guid? ParentRuleId { get; set; }

        public CatalogTreeNodeIdentifier CreateCatalogTreeNodeIdentifier()
        {
            // A missing array is replaced with an empty one and written back to this object, so
            // the call itself changes FictiveCatalogs from null to empty.
            FictiveCatalogs = FictiveCatalogs ?? new FictiveCatalog[0];

            // Levels whose value is a Guid are wrapped in UniqueIdentifierGuid, and other values
            // pass through unchanged. A level with a null PropertyName makes
            // FictiveCatalogLevelData throw once the levels are enumerated. The constructor's
            // rule-id check applies to whatever FromNullableGuid returns for RuleId.
            return new CatalogTreeNodeIdentifier(
                NodeType,
                UniqueIdentifierGuid.FromNullableGuid(EntityId),
                EntityTypeName,
                UniqueIdentifierGuid.FromNullableGuid(RuleId),
                EntitySubTypeName,
                FictiveCatalogs.Select(level => new FictiveCatalogLevelData(level.PropertyName, level.Value is Guid ? new UniqueIdentifierGuid((Guid)level.Value) : level.Value)),
                UniqueIdentifierGuid.FromNullableGuid(ParentRuleId));
        }
    }
}
