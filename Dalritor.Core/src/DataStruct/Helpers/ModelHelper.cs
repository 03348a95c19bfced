/*
 * Navigates and searches the entity model: resolves dotted property paths, finds properties and
 * types that refer to a given type, builds reference paths between types and makes unique system
 * names. Reference search scans every type of the model and filters its properties with
 * IsTargetReference, whose inheritance options come from InheritanceRelationType flags. Path and
 * reference-type searches recurse through the model and carry a shared collection of visited
 * types, so each type is expanded at most once per call. Name helpers append numbered suffixes
 * until no clash remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Helpers
{
    public static class ModelHelper
    {
        /// <summary>
        /// Возвращает свойство с указанным путем из информации о типе сущности
        /// </summary>
        /// <param name='entityType'>Информация о типе сущности</param>
        /// <param name='propertyPath'>Путь к свойству</param>
        /// <returns>Информация о свойстве или null, если путь к свойству не действительный</returns>
        public static IRuntimePropertyInfo GetProperty(EntityType entityType, string propertyPath)
        {
            // Each dot-separated segment names a property on the type reached by the previous
            // segment; e.g. "Owner.Name" looks up Owner on entityType, then Name on Owner's type.
            string[] propertyNames = propertyPath.Split(new char[] { '.' });
            if (propertyNames.Length == 0)
                return null;

            EntityType currentType = entityType;
            IRuntimePropertyInfo currentProperty = null;
            foreach (var propertyName in propertyNames)
            {
                currentProperty = GetPropertyCore(currentType, propertyName);
                // An unknown segment, an empty segment such as in "a..b", or a type that could not
                // be resolved for the previous segment all end the walk with null.
                if (currentProperty == null)
                    return null;
                // For array properties the next type is the property type itself; for other
                // properties it is the common type of the property's declared child types.
                currentType = currentProperty.GetPropertyType();
            }
            return currentProperty;
        }

        private static IRuntimePropertyInfo GetPropertyCore(EntityType entityType, string propertyName)
        {
            if ((entityType == null) || (propertyName.IsNullOrEmpty()))
                return null;

            return entityType.GetProperty(propertyName, true);
        }

        public static IEnumerable<IRuntimePropertyInfo> GetReferences(this EntityType referencedType, bool exactTypeMatch = false)
        {
            // Convenience overload: invisible types are included and embedded references are
            // excluded.
            var relation = exactTypeMatch ? 
                InheritanceRelationType.ExactTypeMatch : InheritanceRelationType.IncludeChildrenOfTargetType;
            return GetReferences(referencedType, relation, true);
        }

        /// <summary>
        /// Находит ссылки по заданному типу
        /// </summary>
        /// <param name="targetType">Заданный тип</param>
        /// <param name="inheritanceRelationType">Отношение наследования</param>
        /// <param name="includeInvisible">Включать ли невидимые типы</param>
        /// <param name="includeAdditionalTypes">Включать ли встроенные ссылки</param>
        public static IEnumerable<IRuntimePropertyInfo> GetReferences(
            this EntityType targetType, 
            InheritanceRelationType inheritanceRelationType,
            bool includeInvisible,
            bool includeAdditionalTypes = false)
        {
            if (targetType == null)
                return Enumerable.Empty<IRuntimePropertyInfo>();

            var valueEntityType = targetType as ValueEntityType;
            // Value types cannot be targets of references, so no scan of the model is done for
            // them.
            if (valueEntityType != null)
                return Enumerable.Empty<IRuntimePropertyInfo>();

            // Each option is tested as a bit of the flags value, so several options can be
            // combined in one argument.
            bool includeChildrenOfTargetType = (inheritanceRelationType & InheritanceRelationType.IncludeChildrenOfTargetType)
                                               == InheritanceRelationType.IncludeChildrenOfTargetType;
            bool includeAncestorsOfSourceType = (inheritanceRelationType & InheritanceRelationType.IncludeAncestorsOfSourceType)
                                                == InheritanceRelationType.IncludeAncestorsOfSourceType;
            bool includeAncestorsOfTargetType = (inheritanceRelationType & InheritanceRelationType.IncludeAncestorsOfTargetType)
                                                == InheritanceRelationType.IncludeAncestorsOfTargetType;

            // Every type of the model is a possible source; invisible ones are kept only when
            // includeInvisible is set, properties on value types are dropped, and Distinct removes
            // properties reached more than once.
            return targetType.Model.GetEntityTypes().Where(modelType => (includeInvisible || UIMetaProperty.GetBrowsable(modelType)))
                .SelectMany(modelType => modelType.GetPropertiesWithOverriden(includeAncestorsOfSourceType))
                .Where(property => property.IsTargetReference(targetType, includeChildrenOfTargetType, includeAncestorsOfTargetType, includeAdditionalTypes) && !(property.ReflectedType is ValueEntityType))
                .Distinct();
        }

        public static IEnumerable<IRuntimePropertyInfo> GetPropertiesWithOverriden(this EntityType entityType, Boolean inherit)
        {
            var growingList = entityType.GetProperties();
            // With inherit set, inherited properties are returned as well; otherwise only
            // properties declared on the type itself, plus inherited ones that carry their own
            // child types on this type.
            if (inherit)
                return growingList;

            return growingList.Where(prop => prop.DeclaringType == prop.ReflectedType || prop.HasAnyChildType());
        }

        private static bool HasAnyChildType(this IRuntimePropertyInfo propertyInfo)
        {
            if (!propertyInfo.PropertyType.IsReferenceType && !propertyInfo.IsArrayTypeProperty())
                return false;

            // An empty child-types string is treated as no child types without parsing it.
            if (string.IsNullOrEmpty(DataMetaProperty.GetChildTypesString(propertyInfo)))
                return false;

            return DataMetaProperty.GetChildTypes(propertyInfo).Length != 0;
        }

        private static bool IsTargetReference(
            this IRuntimePropertyInfo property, 
            EntityType targetType, 
            bool includeChildrenOfTargetType, 
            bool includeAncestorsOfTargetType = false,
            bool includeAdditionalTypes = false)
        {
            // A property typed as the model root can hold any entity, so it counts as a reference
            // to every target.
            if (property.PropertyType.IsModelRootType())
                return true;

            if (!includeAdditionalTypes && property.IsEmbeddedProperty())
                return false;

            // For array properties the element type is compared, so a multiple reference to a type
            // counts like a single reference to it.
            var propertyType = property.GetExactDataType();
            if (propertyType != null && propertyType.Equals(targetType) ||
                (includeChildrenOfTargetType && propertyType.InheritsFrom(targetType)) || 
                (includeAncestorsOfTargetType && targetType.InheritsFrom(propertyType)))
                return true;

            return false;
        }

        public static IEnumerable<IRuntimePropertyInfo> GetReferences(this EntityType propertyType, bool exactTypeMatch, bool includeInvisible, bool includeAdditionalTypes = false)
        {
            var relation = exactTypeMatch ? 
                InheritanceRelationType.ExactTypeMatch : InheritanceRelationType.IncludeChildrenOfTargetType;

            return GetReferences(propertyType, relation, includeInvisible, includeAdditionalTypes);
        }

        public static IRuntimePropertyInfo[] GetReferences(this EntityType propertyType, EntityType reflectedType, bool inherit)
        {
            // Only properties of reflectedType are checked; children of the target are not
            // matched, and inherit switches on matching ancestors of the target.
            return reflectedType.GetProperties().Where(property => 
                property.IsTargetReference(propertyType, false, inherit))
                .ToArray();
        }

        public static IEnumerable<ReferencePath> GetReferencesPath(EntityType sourceType, EntityType targetType)
        {
            return InternalGetReferencesPath(sourceType, targetType, new List<EntityType>());
        }

        private static IEnumerable<ReferencePath> InternalGetReferencesPath(EntityType sourceType, EntityType targetType, ICollection<EntityType> cache)
        {
            var result = new List<ReferencePath>();

            // The cache is shared by the whole search, so a type already expanded on one branch is
            // not expanded again on another, which also stops cycles between types.
            if (cache.Contains(sourceType))
                return result;

            cache.Add(sourceType);
            var properties = sourceType.GetProperties().Where(property => property.PropertyType.IsReferenceType);
            foreach (var property in properties)
            {
                // The property can hold the target when the target is its type or inherits from
                // it; such a property forms a one-step path.
                if (targetType.SelfOrInheritsFrom(property.PropertyType))
                {
                    result.Add(new ReferencePath { property });
                    cache.Add(property.PropertyType);
                }
                else
                {
                    // Otherwise the search continues from the property type and each of its child
                    // types, and each path found there gets this property through AddRoot before
                    // being collected.
                    foreach (EntityType subtype in property.PropertyType.GetChildTypesAndSelf())
                    foreach (ReferencePath referencePath in InternalGetReferencesPath(subtype, targetType, cache))
                    {
                        referencePath.AddRoot(property);
                        result.Add(referencePath);
                    }
                }
            }

            return result;
        }

        public static bool IsModelActual(IDataStructService modelService)
        {
            // In debug builds the model is always reported as actual; a null service is also
            // treated as actual.
            if (CompilationMode.IsDebug)
                return true;
            
            return modelService == null || modelService.CheckIfModelActualAndTryToSafeRefresh();
        }

        public static bool CheckModelActuality(IDataStructService modelService)
        {
            if (IsModelActual(modelService))
                return true;
            
            return false;
        }

        /// <summary>
        /// Возвращает тип корневой сущности модели, наличие которой является обязательным.
        /// </summary>
        /// <param name="model">Модель, из которой необходимо извлечь тип корневой сущности.</param>
        /// <returns>Тип корневой сущности модели.</returns>
        public static EntityType GetModelRootEntityType(this IModel model)
        {
            if (model == null) return null;
            // The root entity type is looked up by its fixed name; a null model gives null instead
            // of throwing.
            return model.GetEntityType("Object");
        }

        /// <summary>
        /// Возвращает тип корневого справочника модели, наличие которой является обязательным.
        /// </summary>
        /// <param name="model">Модель, из которой необходимо извлечь тип корневого справочника.</param>
        /// <returns>Тип корневого справочника модели.</returns>
        public static EntityType GetModelRootDictionaryType(this IModel model)
        {
            if (model == null) return null;
            return model.GetEntityType("RootDictionary");
        }

        /// <summary>
        /// Генерация кода сущности
        /// </summary>
        /// <returns>Код сущности</returns>
        public static string GenerateNewId()
        {
            // The Guid's default text form has 36 characters; replacing dashes with underscores
            // and prefixing "f" gives a 37-character id that starts with a letter and holds only
            // hex digits and underscores.
            string id = Guid.NewGuid().ToString().Replace('-', '_');

            id = "f" + id;

            return id;
        }

        /// <summary>
        /// Генерация кода сущности по её краткому имени
        /// </summary>
        /// <param name="entityType"></param>
        /// <param name="name"></param>
        /// <returns> Код сущности </returns>
        public static string GenerateNewIdByCaption(EntityType entityType, string name)
        {
            // The caption is first turned into a system name, then made unique among property
            // names of the type and its child types.
            string newId = Dalritor.Core.Common.NameGeneratorUtility.CorrectSystemName(name);

            newId = CorrectPropertySystemName(entityType, newId);

            return newId;
        }

        /// <summary>
        /// Перезапись имени таблицы
        /// </summary>
        public static string CorrectEntityTypeSystemName(IEnumerable<string> tablesInDbList, string rawEntityTypeSytemName)
        {
            string result = rawEntityTypeSytemName;
            int index = 0;
            // The comparison ignores case; e.g. "Orders" with "orders" already present becomes
            // "Orders_1", and if that exists too, "Orders_2", each suffix being added to the raw
            // name.
            while (tablesInDbList.Contains(result, StringComparer.OrdinalIgnoreCase))
            {
                index++;
                result = rawEntityTypeSytemName + "_" + index.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }

            return result;
        }

        /// <summary>
        /// Перезапись системных имен свойств
        /// </summary>
        public static string CorrectPropertySystemName(EntityType entityType, string rawPropertySytemName)
        {
            string result = rawPropertySytemName;
            int index = 0;

            bool wasChange;
            // The type itself and all its child types are checked, so the new name clashes with
            // none of them.
            var childTypes = entityType.GetChildTypesAndSelf().ToList();
            do
            {
                wasChange = false;

                for (int i = 0; i < childTypes.Count() && !wasChange; i++)
                {
                    var currentType = childTypes[i];

                    // On a match the scan restarts from the first type with the suffixed name;
                    // e.g. "Name" becomes "Name_1" when some type in the list already has a
                    // property named Name.
                    foreach (var prop in currentType.GetProperties(false))
                    {
                        if (prop.Name == result)
                        {
                            wasChange = true;
                            index++;
                            result = result + "_" + index.ToString(System.Globalization.CultureInfo.InvariantCulture); ;
                            break;
                        }
                    }
                }
            }
            while (wasChange);

            return result;
        }

        public static IEnumerable<EntityType> GetLeafTypes(this IModel model)
        {
            // Candidates are non-simple types that have a base type, so types with no base are
            // never returned.
            var possibleResult = model.GetEntityTypes().Where(t => !DalritorEntityTypeHelper.IsSimpleEntityType(t) && t.BaseEntityType != null).ToList();
            var parents = new HashSet<EntityType>();
            foreach (var type in possibleResult)
                parents.AddDistinct(type.BaseEntityType);
            // A candidate is dropped when it is the base of another candidate; a type whose only
            // derived types are simple types stays a leaf.
            return possibleResult.Where(t => !parents.Contains(t));
        }

        /// <summary>
        /// Выполняет поиск типа, который содержит ссылку на заданный тип.
        /// </summary>
        /// <param name="baseType">Тип, для которого выполняется поиск типа, содержащий ссылку.</param>
        /// <param name="exactTypeMatch">Имеет ли значение ссылка типа.</param>
        /// <returns>Список типов, содержащих ссылку на заданный тип.</returns>
        public static IEnumerable<EntityType> GetReferenceTypes(EntityType baseType, bool exactTypeMatch = true)
        {
            var types = new HashSet<EntityType>();
            InternalGetReferenceTypes(baseType, exactTypeMatch, types);
            // The result holds the types referring to baseType directly or through a chain of
            // references, each type once.
            return types;
        }

        /// <summary>
        /// Рекурсивный метод расчитывает всех родителей для указанного типа
        /// </summary>
        /// <param name='baseType'>Базовый тип</param>
        /// <returns>Список родительских типов для указанного свойстава</returns>
        private static void InternalGetReferenceTypes(EntityType baseType, bool exactTypeMatch, HashSet<EntityType> result)
        {
            foreach (var prop in GetReferences(baseType, exactTypeMatch).
                Select(it => it.ReflectedType))
            {
                // The set doubles as the visited marker, so each type is expanded once and
                // reference cycles do not recurse without end.
                if (!result.Contains(prop))
                {
                    result.Add(prop);
                    InternalGetReferenceTypes(prop, exactTypeMatch, result);
                }
            }
        }
    }
}
