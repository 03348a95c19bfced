using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Фабрика сущностей модели: по типу сущности выбирает зарегистрированный создатель (класс
    /// сущности в коде). Тип без своего создателя получает ближайшего создателя предка, а если
    /// такого нет - общий класс (DalritorModelEntity или EmbeddedModelEntity для встроенных типов).
    /// </summary>
    public class DalritorModelEntityFactory : IModelEntityFactory
    {
        private readonly object _forLock = new object();
        private readonly IDataStructService _dataStructService;
        private readonly List<IModelEntityCreator> _creators = new List<IModelEntityCreator>();

        /// <summary>
        /// Имена свойств, используемых в коде, по имени типа сущности
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> _propertiesUsedInCode = new Dictionary<string, HashSet<string>>();

        public DalritorModelEntityFactory(IDataStructService dataStructService)
        {
            _dataStructService = dataStructService;
        }

        /// <summary>
        /// The given property names, and the constants of the nested PropertyName class of the
        /// creator's entity class, count as properties used in code.
        /// </summary>
        public void RegisterCreator(IModelEntityCreator creator, params string[] propertyName)
        {
            lock (_forLock)
            {
                _creators.Add(creator);
                if (creator.EntityTypeName == null)
                    return;

                if (!_propertiesUsedInCode.TryGetValue(creator.EntityTypeName, out var names))
                {
                    names = new HashSet<string>();
                    _propertiesUsedInCode.Add(creator.EntityTypeName, names);
                }
                names.UnionWith(propertyName);
                var propertyNameType = creator.GetCorrespondingNetType().GetNestedType("PropertyName");
                if (propertyNameType != null)
                {
                    names.UnionWith(propertyNameType.GetFields()
                        .Where(f => f.FieldType == typeof(string) && (f.Attributes & FieldAttributes.Literal) != 0)
                        .Select(f => (string)f.GetValue(null)));
                }
            }
        }

        public void RegisterNewCreator<T>(params string[] propertyName) where T : class, IEntity
        {
            RegisterCreator(new EntityCreator<T>(_dataStructService.GetModel()), propertyName);
        }

        public void RegisterNewEmbeddedCreator<T>(params string[] propertyName) where T : class, IEmbeddedEntity
        {
            RegisterCreator(new EmbeddedEntityCreator<T>(_dataStructService.GetModel()), propertyName);
        }

        /// <summary>
        /// The accepting creator closest to the type in the inheritance chain (the lowest rank);
        /// with none, the general creator for the kind of type.
        /// </summary>
        public IModelEntityCreator GetCreator(EntityType entityType)
        {
            IModelEntityCreator creator;
            lock (_forLock)
            {
                creator = _creators.Where(c => c.IsAcceptable(entityType))
                    .OrderBy(c => c.AcceptableRank(entityType))
                    .FirstOrDefault();
            }
            if (creator != null)
                return creator;

            return entityType.IsAdditionalEntityType()
                ? (IModelEntityCreator)new EmbeddedEntityCreator()
                : new DalritorModelEntityCreator();
        }

        public bool TypeIsRegistered(EntityType entityType)
        {
            lock (_forLock)
            {
                return _creators.Any(c => c.EntityTypeName == entityType.Name);
            }
        }

        public IEnumerable<Type> GetAllEntitiesNetTypes()
        {
            lock (_forLock)
            {
                return _creators.Select(c => c.GetCorrespondingNetType()).Distinct().ToList();
            }
        }

        public string GetCorrespondingEntityTypeName(Type netTypeOfEntity)
        {
            lock (_forLock)
            {
                return _creators.FirstOrDefault(c => c.GetCorrespondingNetType() == netTypeOfEntity)?.EntityTypeName;
            }
        }

        public Type GetCorrespondingNetType(EntityType entityType)
        {
            return GetCreator(entityType).GetCorrespondingNetType();
        }

        /// <summary>
        /// A type is used in code when a creator is registered for it; a property, when its
        /// declaring type registered it as used in code.
        /// </summary>
        public bool IsUsedInCode(EntityMemberInfo entityMember)
        {
            if (entityMember is EntityType entityType)
                return TypeIsRegistered(entityType);

            var declaringType = entityMember.DeclaringType;
            if (declaringType == null)
                return false;

            lock (_forLock)
            {
                return _propertiesUsedInCode.TryGetValue(declaringType.Name, out var names) && names.Contains(entityMember.Name);
            }
        }

        public void UnregisterCreators()
        {
            lock (_forLock)
            {
                _creators.Clear();
                _propertiesUsedInCode.Clear();
            }
        }
    }
}
