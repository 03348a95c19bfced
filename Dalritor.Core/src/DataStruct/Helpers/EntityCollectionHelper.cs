/*
 * Helpers over entity sequences. They find the most specific type that all given entities share,
 * pick the presentation and icon properties needed to show an entity, and save a sequence only
 * when it exists.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    /// Хелпер для <see cref="IEntitiesRepository{T}"/>
    /// </summary>
    public static class EntityCollectionHelper
    {
        /// <summary>
        /// Возвращает общий тип для указанных сущностей (ближайший из иерархии объектов)
        /// или null, если у сущностей нет общего типа
        /// </summary>
        public static EntityType GetCommonEntityTypeOfEntities<T>(this IEnumerable<T> entities) where T : IEntity
        {
            EntityType commonType = null;
            // Null entities are skipped, so an empty or all-null sequence returns null.
            foreach (var entity in entities.Where(e => e != null))
            {
                if (commonType == null)
                {
                    commonType = entity.EntityType;
                }
                else
                {
                    // If the current result is the entity's type or derives from it, the result
                    // widens to the entity's type.
                    if (commonType.SelfOrInheritsFrom(entity.EntityType))
                    {
                        commonType = entity.EntityType;
                    }
                    else
                    {
                        if (!entity.EntityType.SelfOrInheritsFrom(commonType))
                        {
                            // Neither type derives from the other, so the result becomes the first
                            // type found in both base-type lists, in the order of the current
                            // type's list. Example: B and C both derive from A; after B, meeting C
                            // gives A.
                            commonType = commonType.GetBaseTypes(true).Intersect(entity.EntityType.GetBaseTypes(true)).FirstOrDefault();

                            if (commonType == null)
                            {
                                // With no shared base type, the whole sequence has no common type,
                                // so the loop stops and null is returned.
                                break;
                            }
                        }
                    }
                }
            }

            return commonType;
        }

        /// <summary>
        /// Возвращает минимальное множество свойств, необходимое для работы
        /// </summary>
        public static IEnumerable<IRuntimePropertyInfo> GetMinimalProperties(EntityType entityType)
        {
            // Holds at most two properties, with the presentation property first; it is empty when
            // the type has neither.
            var properties = new List<IRuntimePropertyInfo>();

            IRuntimePropertyInfo presentationProperty = entityType.GetPresentationProperty();
            if (presentationProperty != null)
            {
                properties.Add(presentationProperty);
            }

            IRuntimePropertyInfo entityIconProperty = entityType.GetProperty("EntityIcon");
            if (entityIconProperty != null)
            {
                properties.Add(entityIconProperty);
            }

            return properties;
        }
        
        /// <summary>
        /// Сохраняет сущности, если коллекция не null
        /// </summary>
        public static void Save(this IEnumerable<IEntity> entities, IEntityManager entityManager)
        {
            if (entities != null)
            {
                entityManager.SaveEntities(entities);
            }
        }
    }
}
