/*
 * Keeps an ordered stack of entity types that describes where a filter runs: index 0 is the root
 * (This, Source and LinkChild), and the last entry is the owner or container. A parallel jagged
 * array holds child types for each level, and optional link-parent and parameter types travel
 * alongside. Nesting constructors push a new root in front of an existing context, and
 * GetUpperContext pops it again. The static factories build single-type contexts and fill in link
 * or parameter data afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    /// <summary>
    /// Хранит список типов сущностей, описывающих контекст выполнения фильтра
    /// </summary>
    public class EntityTypeContext
    {
        /// <summary>
        /// Type stack: slot 0 is the root and the last slot is the outermost container; it always
        /// has at least one entry.
        /// </summary>
        private readonly EntityType[] _types;
        /// <summary>
        /// Child types of LinkParent; set only by the four-argument CreateLink and carried over by
        /// the nesting constructors and GetUpperContext.
        /// </summary>
        private EntityType[] _linkParentChildTypes;
        

        /// <summary>
        /// Rejects an empty type list and copies the types into a private array, so later changes
        /// to the caller's array do not affect this context.
        /// </summary>
        public EntityTypeContext(IModel model, params EntityType[] types)
        {
            if (types.Length == 0)
                throw new ArgumentException("Должен быть передан хотя бы один тип в качестве параметра.", nameof(types));
            Model = model;
            _types = new EntityType[types.Length];
            // One slot per level, each left null until a caller or factory assigns it, so
            // GetChildTypes returns null for levels that were never set.
            ChildTypes = new EntityType[types.Length][];
            types.CopyTo(_types, 0);
        }

        public EntityTypeContext(EntityType thisType)
            : this(thisType.Model, thisType)
        {
        }
            

        public EntityTypeContext(EntityType thisType, EntityType containerType)
            : this(thisType.Model, thisType, containerType)
        {
        }

        /// <summary>
        /// Pushes innerType in front of an existing context; for example, an outer [B, C] becomes
        /// [A, B, C], and C stays the Container.
        /// </summary>
        public EntityTypeContext(EntityType innerType, EntityTypeContext entityTypes)
        {
            Model = innerType.Model;
            _types =
                entityTypes._types.Prepend(innerType).ToArray();
            // The new root level gets an empty child-type array, and the outer levels shift by one
            // so they stay aligned with _types.
            ChildTypes =
                new EntityType[][]
                    {
                        new EntityType[0]
                    }.Append(entityTypes.ChildTypes)
                .ToArray();
            // These references are shared with the outer context, not copied.
            LinkParent = entityTypes.LinkParent;
            Parameters = entityTypes.Parameters;
            _linkParentChildTypes = entityTypes._linkParentChildTypes;
        }

        /// <summary>
        /// Same as the nesting constructor above, except that the new root level gets the given
        /// childTypes instead of an empty array.
        /// </summary>
        public EntityTypeContext(EntityType innerType, EntityTypeContext entityTypes, EntityType[] childTypes)
        {
            Model = innerType.Model;
            _types =
                entityTypes._types.Prepend(innerType).ToArray();
            ChildTypes =
                new EntityType[][]
                    {
                        childTypes
                    }.Append(entityTypes.ChildTypes)
                .ToArray();
            LinkParent = entityTypes.LinkParent;
            Parameters = entityTypes.Parameters;
            _linkParentChildTypes = entityTypes._linkParentChildTypes;
        }

        /// <summary>
        /// Two-level context: the property's data type is the root and its reflected type is the
        /// container; only the root level gets child types.
        /// </summary>
        public EntityTypeContext(IRuntimePropertyInfo propertyInfo)
        {
            Model = propertyInfo.GetModel();
            _types = new[]
                    {
                        MetaPropertyHelper.GetDataType(propertyInfo),
                        propertyInfo.ReflectedType
                    };
            ChildTypes = new[]
                             {
                                 DataMetaProperty.GetChildTypes(propertyInfo),
                                 new EntityType[0]
                             };
        }

        /// <summary>
        /// Replaces ChildTypes with a single entry; this matches the one-type stack the constructor
        /// builds.
        /// </summary>
        public static EntityTypeContext CreateLink(EntityType linkChild, EntityType[] childChildTypes)
        {
            var res = new EntityTypeContext(linkChild);
            res.ChildTypes = new[] {childChildTypes};

            return res;
        }

        public static EntityTypeContext CreateLink(EntityType linkChild, EntityType linkParent)
        {
            return new EntityTypeContext(linkChild)
                       {
                           LinkParent = linkParent
                       };
        }

        public static EntityTypeContext CreateLink(EntityType linkChild, EntityType[] childChildTypes,
                                                   EntityType linkParent, EntityType[] parentChildTypes)
        {
            var res = new EntityTypeContext(linkChild);
            res.LinkParent = linkParent;
            res.ChildTypes = new[] {childChildTypes};
            res._linkParentChildTypes = parentChildTypes;
            return res;
        }

        /// <summary>
        /// Copies only the type stack of linkChildren; its child types, parameters and link-parent
        /// child types are not carried over.
        /// </summary>
        public static EntityTypeContext CreateLink(EntityTypeContext linkChildren, EntityType linkParent)
        {
            return new EntityTypeContext(linkChildren.Model, linkChildren._types)
                       {
                           LinkParent = linkParent
                       };
        }

        public static EntityTypeContext CreateWithParameters(EntityType entityType, EntityType parameters)
        {
            return new EntityTypeContext(entityType)
                       {
                           Parameters = parameters
                       };
        }

        /// <summary>
        /// Stores the given child types as the only level of the single-type stack.
        /// </summary>
        public static EntityTypeContext CreateWithParameters(EntityType entityType, EntityType parameters,
                                                             EntityType[] childTypes)
        {
            var res = new EntityTypeContext(entityType);
            res.Parameters = parameters;
            res.ChildTypes = new[] {childTypes};
            return res;
        }

        public static EntityTypeContext CreateWithParameters(EntityType thisType, EntityType containerType,
                                                             EntityType parameters)
        {
            return new EntityTypeContext(thisType, containerType)
                       {
                           Parameters = parameters
                       };
        }


        #region Properties
        public IModel Model { get; }

        /// <summary>
        /// Корневой тип (первый)
        /// </summary>
        public EntityType This
        {
            get { return _types[0]; }
        }

        /// <summary>
        /// Корневой тип (первый)
        /// </summary>
        public EntityType Source
        {
            get { return _types[0]; }
        }

        /// <summary>
        /// Возвращает контейнер или null, если один тип
        /// </summary>
        public EntityType Container
        {
            get
            {
                // A single-type context has no container, so the root is never reported as its own
                // container.
                if (_types.Length == 1)
                    return null;
                return _types[_types.Length - 1];
            }
        }


        /// <summary>
        /// Последний тип в стеке (обязательно есть)
        /// </summary>
        EntityType Owner
        {
            get { return _types[_types.Length - 1]; }
        }

        /// <summary>
        /// Indexed by the same level as _types, so level 0 holds the root's child types.
        /// </summary>
        protected EntityType[][] ChildTypes;

        /// <summary>
        /// Judged by the last type in the stack; in a single-type context, that is the root itself.
        /// </summary>
        public bool FullSematicChecks => !EntityTypeExtension.IsAbstractType(Owner);

        public EntityType[] GetChildTypes(int level)
        {
            return ChildTypes[level];
        }

        /// <summary>
        /// Тип сущности звена связи (изменяемая сторона) в фильтре связи, 
        /// либо в прочих случаях также является корневым объектом фильтрации (This).
        /// </summary>
        public EntityType LinkChild
        {
            get { return This; }
        }

        public EntityType LinkParent { get; private set; }

        public bool HasLinkParent
        {
            get { return LinkParent != null; }
        }

        public EntityType Parameters { get; protected set; }

        #endregion

        /// <summary>
        /// Контейнер массива на уровне level.
        /// </summary>
        public EntityType ArrayContainer(int level)
        {
            // Valid levels are 1 to Size - 1. For Size 3, levels 1 and 2 are accepted; for Size 1,
            // every level throws.
            if (level <= 0 || level > _types.Length - 1)
                throw new ArgumentException("level");
            return _types[level];
        }

        public EntityType ArrayContainerOrNull(int level)
        {
            if (level <= 0 || level > _types.Length - 1)
                return null;
            return _types[level];
        }


        /// <summary>
        /// Возвращает список контейнеров массивов (первый не включается)
        /// </summary>
        public IEnumerable<EntityType> ArrayContainers(bool isFilter)
        {
            var res = new List<EntityType>();
            // With isFilter set, the last type is also excluded. For [A, B, C], true yields [B]
            // and false yields [B, C].
            var count = isFilter ? _types.Length - 1 : _types.Length;
            for (var i = 1; i < count; i++) // первый - это линк или источник
                res.Add(_types[i]);
            return res;
        }

        public int Size => _types.Length;

        public EntityType[] GetLinkParentChildTypes()
        {
            return _linkParentChildTypes;
        }

        /// <summary>
        /// Drops the root level from both types and child types. LinkParent is not copied, so the
        /// result reports HasLinkParent as false. On a single-type context, the empty remainder
        /// makes the constructor throw ArgumentException.
        /// </summary>
        public EntityTypeContext GetUpperContext()
        {
            return new EntityTypeContext(Model, _types.Skip(1).ToArray())
            {
                ChildTypes = ChildTypes.Skip(1).ToArray(),
                _linkParentChildTypes = _linkParentChildTypes,
                Parameters = Parameters
            };
        }
    }
}
