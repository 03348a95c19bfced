/*
 * Base for named entities that exposes Name and EntityIcon through shared static property
 * descriptors, and adds helpers that load the child entities referring to this one. Child lookups
 * take one of two routes. One builds a filter expression, used for dotted reference paths or a
 * filter the caller passes in. The other runs the entity manager's reference-property query. In
 * both, exactTypeMatch decides whether subtypes of the child type are loaded as well.
 * ValidateEntityClasses checks every BaseEntity subclass known to the factory against the model
 * and returns the problems as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct
{
    public abstract class BaseEntity : DalritorModelEntity
    {
        public const string NAME_PROPERTY = "Name";
        public const string ENTITY_ICON_PROPERTY = "EntityIcon";

        /// <summary>
        /// Shared by all instances, assignable only inside the assembly, and used as the indexer
        /// key for Name.
        /// </summary>
        public static IModelPropertyInfo NamePropertyInfo { get; internal set; }

        public static IModelPropertyInfo EntityIconPropertyInfo { get; internal set; }

        public string Name
        {
            // The as-cast yields null for a stored value that is not a string, whereas EntityIcon
            // below uses a direct cast.
            get => this[NamePropertyInfo] as string;
            set => this[NamePropertyInfo] = value;
        }

        public IEntityIcon EntityIcon
        {
            get => (IEntityIcon)this[EntityIconPropertyInfo];
            set => this[EntityIconPropertyInfo] = value;
        }

        protected BaseEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        protected List<T> GetChildEntities<T>(string referencePropertyName, bool exactTypeMatch = false)
            where T : BaseDalritorModelEntity
        {
            // Resolves T's entity type in this entity's own model through the entity manager, then
            // casts each loaded entity to T.
            return GetChildEntities(ModelEntityManager.EntityManager.GetEntityType<T>(this.EntityType.GetModel()), referencePropertyName, exactTypeMatch).Cast<T>().ToList();
        }

        protected List<IEntity> GetChildEntities(EntityType entiesType, string referencePropertyName, bool exactTypeMatch = false)
        {
            // A dotted name is a property path, so it is handled as an equality filter comparing
            // that path's value with this entity.
            if (referencePropertyName.Contains("."))
            {
                if (this.IsNew)
                    return new List<IEntity>(); //для нового объекта дочерних объектов быть не может
                var filter = Expression.Equal(Expression.EntityProperty(referencePropertyName), this);

                return this.GetChildEntities(entiesType, filter, exactTypeMatch);
            }

            if (this.EntityType == null) //странная ситуация, но иногда случается
                return new List<IEntity>();

            // Loads entities whose reference property points at this entity; when exactTypeMatch
            // is false the child type and all its subtypes are passed as the types to load, when
            // true null is passed.
            return this.EntityManager.GetEntities(entiesType, this, entiesType.GetProperty(referencePropertyName, true), null, exactTypeMatch ? null : entiesType.GetChildTypesAndSelf(), false).ToList();
        }

        protected List<T> GetChildEntities<T>(Expression filter, bool exactTypeMatch = false)
            where T : BaseDalritorModelEntity
        {
            return GetChildEntities(ModelEntityManager.EntityManager.GetEntityType<T>(this.EntityType.GetModel()), filter, exactTypeMatch).Cast<T>().ToList();
        }

        protected List<IEntity> GetChildEntities(EntityType entiesType, Expression filter, bool exactTypeMatch = false)
        {
            if (this.EntityType == null) //странная ситуация, но иногда случается
                return new List<IEntity>();

            if (this.EntityType.GetModel() == null) //странная ситуация, но иногда случается
                return new List<IEntity>();

            // LoadAllChildTypes is the inverse of exactTypeMatch, so by default subtypes of
            // entiesType are loaded too.
            var options = new RetrieveOptions(entiesType) {Filter = filter, LoadAllChildTypes = !exactTypeMatch};
            return this.EntityManager.GetEntities(options).ToList();
        }

        public static string ValidateEntityClasses(IModelEntityFactory entityFactory, IModel model)
        {
            var sb =new StringBuilder();
            var baseType = typeof(BaseEntity);
            // IsSubclassOf excludes BaseEntity itself, so only derived classes are checked.
            var entityTypes = entityFactory.GetAllEntitiesNetTypes().Where((type) => type.IsSubclassOf(baseType)).ToList();

            foreach(var type in entityTypes)
            {
                // Classes without this field, or whose field value is not a string, are skipped
                // without being reported.
                var field = type.GetField(TYPE_FIELD_NAME);
                if (field == null)
                    continue;

                var typeName = field.GetValue(null) as string;
                if (typeName == null)
                    continue;

                // An unknown type name is reported once, and that class's properties are then not
                // checked.
                var entityType = model.GetEntityType(typeName);
                if(entityType == null)
                {
                    sb.AppendLine($"Тип класса '{type.Name}' некорректный.");
                    continue;
                }

                // Each registered property is looked up in the model by its model name but
                // reported by its code name.
                foreach(var fieldName in type.GetRegisteredPropertyNames(false))
                {
                    if (EntityTypeExtension.GetProperty(entityType, fieldName.PropertyNameInModel, null) == null)
                        sb.AppendLine($"Свойство '{fieldName.PropertyNameInCode}' в классе '{type.Name}' некорректно.");
                }

            }

            // An empty string means no problems were found.
            return sb.ToString();
        }
    }

}
