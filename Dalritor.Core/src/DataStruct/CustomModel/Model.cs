/*
 * Holds a model's entity types under one lock, split into types saved with the model and types
 * that live only in memory. It also holds the ids of properties calculated in code and a counter
 * for new member ids. Lookups by id or name search both lists. GetEntityTypes, and everything
 * built on it (validation, save hooks, accept, reject and the related-type scans), sees only the
 * saved types. Adding a type sets its Model back-reference. Outside BeginLoading/EndLoading, a
 * type with id 0 gets the next id from the counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct.CustomModel
{
    /// <summary>
    /// Модель данных: типы структуры данных, вычисляемые в коде свойства, версия и признак
    /// необходимости приведения структуры БД (NeedPS).
    /// </summary>
    public class Model : IModel, IDisposable
    {
        /// <summary>
        /// Guards both type lists and the calculated-property set. The member-id counter is
        /// advanced with Interlocked instead.
        /// </summary>
        private readonly object _forLock = new object();
        private readonly IEntityTypeFactory _entityTypeFactory;
        private readonly IModelLogService _modelLogService;
        private readonly List<string> _tags;

        /// <summary>Сохраняемые типы, в порядке добавления</summary>
        private readonly List<EntityType> _entityTypes = new List<EntityType>();

        /// <summary>Типы, которые есть в модели, но не сохраняются вместе с ней</summary>
        private readonly List<EntityType> _nonSerializableEntityTypes = new List<EntityType>();

        /// <summary>
        /// Property ids only; as a set, adding the same property twice has no effect.
        /// </summary>
        private readonly HashSet<int> _calculatedByCodePropertyIds = new HashSet<int>();

        /// <summary>
        /// The last member id handed out; the next one is this value plus one.
        /// </summary>
        private int _maxMemberId;
        /// <summary>
        /// Read only by AddEntityType, to decide whether a type with id 0 gets a new id.
        /// </summary>
        private bool _isLoading;

        public Model(IEntityTypeFactory entityTypeFactory, IModelLogService modelLogService, IEnumerable<string> tags)
        {
            _entityTypeFactory = entityTypeFactory;
            _modelLogService = modelLogService;
            // ToList copies the tags, so later changes to the caller's sequence don't show here;
            // null gives no tags.
            _tags = tags?.ToList() ?? new List<string>();
        }

        public bool NeedPS { get; set; }

        public int MaxMemberId => _maxMemberId;

        public IEnumerable<string> Tags => _tags;

        public int CurrentVersion { get; set; }

        /// <summary>
        /// While loading, added types keep the ids read from storage.
        /// </summary>
        public void BeginLoading()
        {
            _isLoading = true;
        }

        public void EndLoading()
        {
            _isLoading = false;
        }

        public EntityType GetEntityType(int entityTypeId)
        {
            lock (_forLock)
            {
                // Saved types are searched before in-memory ones, so with two types of the same id
                // the saved one wins. Returns null when nothing matches.
                return _entityTypes.Concat(_nonSerializableEntityTypes).FirstOrDefault(it => it.Id == entityTypeId);
            }
        }

        public EntityType GetEntityType(string name)
        {
            lock (_forLock)
            {
                return _entityTypes.Concat(_nonSerializableEntityTypes).FirstOrDefault(it => it.Name == name);
            }
        }

        /// <summary>
        /// Only the types stored with the model; types added by AddNonSerializableEntityType are
        /// left out.
        /// </summary>
        public IEnumerable<EntityType> GetEntityTypes()
        {
            lock (_forLock)
            {
                // A snapshot copy, so callers such as OnBeforeSave and AcceptChanges iterate it
                // outside the lock, unaffected by later additions.
                return _entityTypes.ToList();
            }
        }

        public IEnumerable<T> GetEntityTypes<T>()
        {
            // Filters by .NET class, keeping only type objects that are a T.
            return GetEntityTypes().OfType<T>();
        }

        public IEnumerable<ReferenceModelEntityType> GetBusinessTypes()
        {
            return GetEntityTypes<ReferenceModelEntityType>();
        }

        public bool HasEntityType(string name)
        {
            return GetEntityType(name) != null;
        }

        public bool IsSubclassOf(string name, string baseTypeName)
        {
            var entityType = GetEntityType(name);
            // Starts at the base type, so a type is not its own subclass. With C : B : A, C is a
            // subclass of B and A but not of C. An unknown name gives false.
            for (var baseType = entityType?.BaseEntityType; baseType != null; baseType = baseType.BaseEntityType)
            {
                if (baseType.Name == baseTypeName)
                    return true;
            }
            return false;
        }

        public IEnumerable<EntityType> GetInheritedTypes(string typeName, bool recursive = false)
        {
            var entityType = GetEntityType(typeName);
            if (entityType == null)
                return Enumerable.Empty<EntityType>();

            // Depth-first: each direct child is followed by its descendants when recursive is set.
            // An unknown name gives an empty sequence.
            var result = new List<EntityType>();
            foreach (var childType in entityType.GetDirectChildTypes())
            {
                result.Add(childType);
                if (recursive)
                    result.AddRange(GetInheritedTypes(childType.Name, true));
            }
            return result;
        }

        public bool IsCalculatedByCodeProperty(IRuntimePropertyInfo propertyInfo)
        {
            lock (_forLock)
            {
                // Matched by property id only.
                return _calculatedByCodePropertyIds.Contains(propertyInfo.Id);
            }
        }

        public void AddCalculatedByCodeProperty(IRuntimePropertyInfo propertyInfo)
        {
            lock (_forLock)
            {
                _calculatedByCodePropertyIds.Add(propertyInfo.Id);
            }
        }

        public IEnumerable<ValidationModelResult> Validate(IExpressionParsing expressionParsing, IExpressionValidator expressionValidator)
        {
            // ToList runs every type's validation before the caller sees any result.
            return GetEntityTypes().SelectMany(it => it.Validate(expressionParsing, expressionValidator)).ToList();
        }

        public void IncrementVersion()
        {
            CurrentVersion++;
        }

        public void OnBeforeSave()
        {
            foreach (var entityType in GetEntityTypes())
            {
                entityType.OnBeforeSave();
            }
        }

        public void OnAfterSave()
        {
        }

        public void AddNonSerializableEntityType(EntityType entityType)
        {
            lock (_forLock)
            {
                // Unlike RegisterEntityType, this doesn't skip duplicates, so adding the same
                // instance twice lists it twice. These types are found by GetEntityType and
                // disposed with the model, but GetEntityTypes never returns them.
                entityType.Model = this;
                _nonSerializableEntityTypes.Add(entityType);
            }
        }

        /// <summary>
        /// A type added outside loading without an id gets the next member id.
        /// </summary>
        public void AddEntityType(EntityType entityType, string displayName = null)
        {
            // For example, outside loading with the counter at 41, a type with id 0 gets id 42 and
            // the counter becomes 42. During loading, or when the id is already set, the id is
            // kept.
            if (!_isLoading && entityType.Id == 0)
            {
                ((IEntityMemberExpando)entityType).SetId(GetMaxMemberIdAndIncrement());
            }
            // The display name is set through UIMetaProperty before the type is registered.
            if (displayName != null)
            {
                UIMetaProperty.SetDisplayName(entityType, displayName);
            }
            RegisterEntityType(entityType);
        }

        public int GetMaxMemberIdAndIncrement()
        {
            // Atomic, so parallel callers get distinct ids; returns the value after the increment.
            return Interlocked.Increment(ref _maxMemberId);
        }

        public void AcceptChanges()
        {
            foreach (var entityType in GetEntityTypes())
            {
                entityType.AcceptChanges();
            }
        }

        public void RejectChanges()
        {
            foreach (var entityType in GetEntityTypes())
            {
                entityType.RejectChanges();
            }
        }

        public void RegisterEntityType(EntityType entityType)
        {
            lock (_forLock)
            {
                entityType.Model = this;
                // Registering the same instance again keeps a single entry, but its Model is still
                // set to this model.
                if (!_entityTypes.Contains(entityType))
                {
                    _entityTypes.Add(entityType);
                }
            }
        }

        public void RemoveEntityType(string name)
        {
            lock (_forLock)
            {
                // Only saved types can be removed by name. The type is also removed from its base
                // type's children but is not disposed.
                var entityType = _entityTypes.FirstOrDefault(it => it.Name == name);
                if (entityType == null)
                    return;

                _entityTypes.Remove(entityType);
                entityType.BaseEntityType?.RemoveChildType(entityType);
            }
        }

        public void ReplaceOrAddEntityType(string oldName, EntityType entityType)
        {
            lock (_forLock)
            {
                entityType.Model = this;
                // The new type takes the place of the type named oldName and keeps its position;
                // with no such type it is appended. Unlike RegisterEntityType, no duplicate check
                // is made, and base and child links are not touched.
                var index = _entityTypes.FindIndex(it => it.Name == oldName);
                if (index >= 0)
                {
                    _entityTypes[index] = entityType;
                }
                else
                {
                    _entityTypes.Add(entityType);
                }
            }
        }

        public void SetMemberMaxId(int maxId)
        {
            // Sets the counter directly, so the next GetMaxMemberIdAndIncrement returns maxId + 1.
            _maxMemberId = maxId;
        }

        public void Dispose()
        {
            lock (_forLock)
            {
                // Disposes every type in both lists and then empties them, so later lookups find
                // nothing.
                foreach (var entityType in _entityTypes.Concat(_nonSerializableEntityTypes))
                {
                    entityType.Dispose();
                }
                _entityTypes.Clear();
                _nonSerializableEntityTypes.Clear();
            }
        }

        /// <summary>
        /// Where entityType is used: per type of its model, the members (properties, or the type
        /// itself) that refer to it, with the kinds of reference.
        /// </summary>
        public static Dictionary<EntityType, Dictionary<IEntityMemberInfo, TypeReferenceSite>> GetRelatedTypes(EntityType entityType,
            IExpressionParsing expressionParsing, IEntityManager entityManager, IExpressionValidator expressionValidator)
        {
            // Every saved type of entityType's model gets an entry, even one with an empty member
            // map.
            var result = new Dictionary<EntityType, Dictionary<IEntityMemberInfo, TypeReferenceSite>>();
            foreach (var type in entityType.Model.GetEntityTypes())
            {
                var members = new Dictionary<IEntityMemberInfo, TypeReferenceSite>();
                foreach (var property in type.GetProperties(false))
                {
                    // The structural checks exclude each other and run in order. A direct
                    // reference wins over an array of the type, which wins over a reference whose
                    // child types include it. Expression usage is then OR-ed in, so one property
                    // can carry both a structural and an expression flag.
                    var site = TypeReferenceSite.None;
                    if (property.PropertyType == entityType)
                        site |= TypeReferenceSite.Reference;
                    else if (property.PropertyType != null && property.IsArrayTypeProperty() && property.GetArrayElementType() == entityType)
                        site |= TypeReferenceSite.Array;
                    else if (property.PropertyType != null && property.PropertyType.IsReferenceType && DataMetaProperty.GetChildTypes(property).Contains(entityType))
                        site |= TypeReferenceSite.ReferenceChildTypes;

                    site |= property.IsTypeUsedInExpressions(entityType, expressionParsing, entityManager, expressionValidator);
                    // Properties with no kind of reference are left out of the map.
                    if (site != TypeReferenceSite.None)
                        members.Add(property, site);
                }
                result.Add(type, members);
            }
            return result;
        }

        /// <summary>
        /// Where propertyInfo is used: per type of its model, the members (properties, or the type
        /// itself) whose settings refer to it, with the kinds of reference.
        /// </summary>
        public static Dictionary<EntityType, Dictionary<IEntityMemberInfo, TypeReferenceSite>> GetRelatedTypes(IRuntimePropertyInfo propertyInfo,
            IExpressionParsing expressionParsing, IEntityManager entityManager, IExpressionValidator expressionValidator)
        {
            var result = new Dictionary<EntityType, Dictionary<IEntityMemberInfo, TypeReferenceSite>>();
            foreach (var type in propertyInfo.GetModel().GetEntityTypes())
            {
                var members = new Dictionary<IEntityMemberInfo, TypeReferenceSite>();
                // The type itself is a key here, holding references found in its own type-level
                // expressions.
                var typeSite = type.GetPropertyUsedInExpressions(propertyInfo, expressionParsing, entityManager, expressionValidator);
                if (typeSite != TypeReferenceSite.None)
                    members.Add(type, typeSite);

                foreach (var property in type.GetProperties(false))
                {
                    // Properties are checked only for use of propertyInfo in their expressions,
                    // not for structural references.
                    var site = property.GetPropertyUsedInExpressions(propertyInfo, expressionParsing, entityManager, expressionValidator);
                    if (site != TypeReferenceSite.None)
                        members.Add(property, site);
                }
                result.Add(type, members);
            }
            return result;
        }
    }
}
