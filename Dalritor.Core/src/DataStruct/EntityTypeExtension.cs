/*
 * Extension methods that answer questions about an EntityType's place in the model: walking the
 * BaseEntityType chain upward, walking the direct-child lists downward, classifying types by
 * subclass or by fixed names, and resolving dotted property paths. Most inheritance queries are
 * built from GetBaseTypes, InheritsFrom and GetChildTypes. The upward walk follows BaseEntityType
 * until it is null, and the downward walk recurses through GetDirectChildTypes. The table rules
 * combine IsTableType and IsAbstractType, read through SystemInfoMetaProperty, with the names in
 * DataStructConstants.RootTypeNames. The path resolvers split a path on '.' and look up each
 * segment on the type of the property found before it.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct
{
    public static class EntityTypeExtension
    {
        /// <summary>
        /// Returns false for null or for a type without a base. If the direct base is "Object" or
        /// "RootDictionary", the result depends on the flag. For example, a type placed directly
        /// under Object gives true by default and false when excludeRootModelEntityType is true.
        /// Any other base gives true.
        /// </summary>
        public static Boolean HasBaseTypes(this EntityType entityType, Boolean excludeRootModelEntityType = false)
        {
            if (entityType == null)
                return false;

            if (entityType.BaseEntityType == null)
                return false;

            if (entityType.BaseEntityType.IsModelRootType() || entityType.BaseEntityType.IsModelRootDictionaryType())
                return !excludeRootModelEntityType;

            return true;
        }

        public static IEnumerable<EntityType> GetBaseTypesAndSelf(this EntityType entityType, Boolean includeSystemRootType = true)
        {
            // Self comes first, then the ancestors nearest first. For a chain C : B : Object this
            // gives C, B, Object.
            var result = new List<EntityType> { entityType };
            result.AddRange(entityType.GetBaseTypes(includeSystemRootType));
            return result;
        }

        public static Boolean TypesAreInInheritance(EntityType firstType, EntityType secondType)
        {
            // Either argument may be null: SelfOrInheritsFrom and InheritsFrom return false for
            // null, so the result is then false.
            return (firstType.SelfOrInheritsFrom(secondType) || secondType.InheritsFrom(firstType));
        }

        public static IEnumerable<EntityType> GetChildTypesAndSelf(this EntityType entityType)
        {
            return entityType.GetChildTypes().Prepend(entityType);
        }

        public static IEnumerable<EntityType> GetChildAndParentTypesAndSelf(this EntityType entityType,
                                                                            Boolean includeSystemRootType = true)
        {
            // The order is ancestors nearest first, then self, then all descendants. For B in
            // Object <- B <- C this gives Object, B, C.
            return entityType.GetBaseTypes(includeSystemRootType).Append(entityType).Concat(entityType.GetChildTypes());
        }

        public static IEnumerable<EntityType> GetBaseTypes(this EntityType entityType,
                                                           Boolean includeSystemRootType = true)
        {
            var baseType = entityType.BaseEntityType;
            // When includeSystemRootType is false, the walk stops at the first ancestor named
            // "Object" and yields nothing above it. For C : B : Object this yields only B. Because
            // this is an iterator, the chain is read lazily each time the sequence is enumerated.
            while (baseType != null && (includeSystemRootType || !baseType.Name.Equals("Object")))
            {
                yield return baseType;
                baseType = baseType.BaseEntityType;
            }
        }

        /// <summary>
        /// Deep mode gives a depth-first preorder: each direct child is followed by its whole
        /// subtree. The Union removes duplicates only within one child's subtree.
        /// </summary>
        public static IEnumerable<EntityType> GetChildTypes(this EntityType entityType, Boolean deepInheritance = true)
        {
            if (!deepInheritance)
                return entityType.GetDirectChildTypes();

            return entityType.GetDirectChildTypes().SelectMany(it => new List<EntityType> { it }.Union(it.GetChildTypes()));
        }

        /// <summary>
        /// Only strict ancestors count. A type compared with itself gives false, and the ancestors
        /// are compared with ==.
        /// </summary>
        public static Boolean InheritsFrom(this EntityType entityType, EntityType baseEntityType)
        {
            if (entityType == null || baseEntityType == null)
                return false;

            var currentBase = entityType.BaseEntityType;

            while (currentBase != null)
            {
                if (currentBase == baseEntityType)
                    return true;

                currentBase = currentBase.BaseEntityType;
            }

            return false;
        }

        public static Boolean SelfOrInheritsFrom(this EntityType entityType, EntityType baseEntityType)
        {
            if (entityType == null || baseEntityType == null)
                return false;

            return entityType == baseEntityType || entityType.InheritsFrom(baseEntityType);
        }

        public static IEnumerable<EntityType> GetReferencedTypes(this EntityType entityType, Boolean exactTypeMatch)
        {
            var inheritanceRelationType = exactTypeMatch ? InheritanceRelationType.ExactTypeMatch : InheritanceRelationType.IncludeChildrenOfTargetType;
            // The flag chooses between matching the exact type and also matching its children.
            // Each reference property is mapped to the type that declares it. Distinct keeps one
            // entry per type, and ToArray evaluates the query at once.
            return entityType.GetReferences(inheritanceRelationType, true).Select(property => property.ReflectedType).Distinct().ToArray();
        }

        public static bool IsValueEntityType(this EntityType entityType)
        {
            return entityType is ValueEntityType;
        }

        public static Boolean IsAdditionalEntityType(this EntityType entityType)
        {
            return entityType is EmbeddedEntityType;
        }

        /// <summary>
        /// The model's root types are recognised by name, not by class. IsDateTimeType is the
        /// exception: it checks SystemType.
        /// </summary>
        public static bool IsModelRootType(this EntityType entityType)
        {
            return entityType.Name == "Object";
        }

        public static bool IsModelRootAdditionalType(this EntityType entityType)
        {
            return entityType.Name == "RootAdditional";
        }

        public static bool IsModelRootDictionaryType(this EntityType entityType)
        {
            return entityType.Name == "RootDictionary";
        }

        public static bool IsAbstractType(this EntityType type)
        {
            return SystemInfoMetaProperty.GetIsAbstractBool(type);
        }

        public static bool IsTableType(this EntityType type)
        {
            return SystemInfoMetaProperty.GetIsTableTypeBool(type);
        }

        /// <summary>
        /// A type counts as the base table type when it is a table type or is concrete, and every
        /// ancestor is either a root-type name or an abstract non-table type. In other words, no
        /// ancestor can hold the table itself. Example: with C : B : Object, an abstract non-table
        /// B and a concrete C, the result is true for C. If B is a table type, the result is false.
        /// </summary>
        public static bool IsEntityTypeBaseTableType(this EntityType type)
        {
            if (DataStructConstants.RootTypeNames.Contains(type.Name))
                return false;

            return (type.IsTableType() || !type.IsAbstractType()) && type.GetBaseTypes().All(t => DataStructConstants.RootTypeNames.Contains(t.Name) || (!t.IsTableType() && t.IsAbstractType()));
        }

        public static bool HasPhysicalTable(this EntityType type)
        {
            // A physical table needs a reference type that is not embedded and that is either
            // marked as a table or qualifies as the base table type. Root-type names are always
            // excluded.
            if (type.IsReferenceType && !type.IsAdditionalEntityType() && (type.IsTableType() || type.IsEntityTypeBaseTableType()))
                return !DataStructConstants.RootTypeNames.Contains(type.Name);

            return false;
        }

        public static bool IsColorType(this EntityType type)
        {
            return type.Name == "Color";
        }

        public static bool IsFileType(this EntityType type)
        {
            return type.Name == "File";
        }

        public static bool IsIconType(this EntityType type)
        {
            return type.Name == "Icon";
        }

        public static bool IsTextType(this EntityType type)
        {
            return type.Name == "Text";
        }

        public static bool IsStringType(this EntityType type)
        {
            return type.Name == "String";
        }

        public static bool IsStringBasedType(this EntityType type)
        {
            // True when the type or any of its ancestors, Object included, is named "String".
            return type.GetBaseTypesAndSelf().Any(t => t.IsStringType());
        }

        public static bool IsBooleanType(this EntityType type)
        {
            return type.Name == "Boolean";
        }

        public static bool IsDateTimeType(this EntityType type)
        {
            return type.SystemType == typeof(DateTime);
        }

        public static bool HasProperty(this IEntityPropertyInfoProvider propertyInfoProvider, String name,
                                       Boolean inherit)
        {
            return propertyInfoProvider.GetProperty(name, inherit) != null;
        }

        public static bool HasProperties(this IEntityPropertyInfoProvider propertyInfoProvider)
        {
            // Any() stops at the first element, so the full property list is never enumerated.
            return propertyInfoProvider.GetProperties().Any();
        }
        /// <summary>
        /// Надежный способ достать пропертю по составному пути "Человек.Документ.Количество". При передаче фильтра, будут доступны свойства до найденного свойства.
        /// </summary>
        public static IRuntimePropertyInfo GetProperty(this EntityType entityType,
                                                       String propertyPath,
                                                       Func<IRuntimePropertyInfo, Boolean> filter = null)
        {
            // Each property found, except the last one, is passed to the filter before the walk
            // goes into its type. The final property is never filtered.
            var splittedName = new Queue<String>(propertyPath.Split('.'));
            var searchingName = splittedName.Dequeue();
            var result = entityType.GetProperty(searchingName, true);

            // The loop stops early when a segment is not found or when a property has no
            // PropertyType. In that case segments remain in the queue, and the method returns null
            // below. For "A.B.C" where B is missing on A's type, the loop ends with "C" still
            // queued, so the result is null.
            while (splittedName.Any() && result != null && result.PropertyType != null)
            {
                if (filter != null && !filter(result))
                    return null;

                searchingName = splittedName.Dequeue();
                result = result.GetPropertyType().GetProperty(searchingName, true);
            }

            // When every segment is consumed, result can still be null if the last segment was not
            // found.
            if (!splittedName.Any())
                return result;

            return null;
        }
        /// <summary>
        /// Returns the chain of properties resolved before the first segment that fails, in order.
        /// A caller can compare Count with the number of segments to see whether the whole path
        /// resolved. For "A.X.C" where X is missing, the queue holds only A.
        /// </summary>
        public static Queue<IRuntimePropertyInfo> GetPropertyQueue(this EntityType entityType,
                                                                   String propertyPath)
        {
            var splittedName = new Queue<String>(propertyPath.Split('.'));
            var searchingName = splittedName.Dequeue();
            var result = entityType.GetProperty(searchingName, true);

            var resultQueue = new Queue<IRuntimePropertyInfo>();

            while (splittedName.Any() && result != null && result.PropertyType != null)
            {
                resultQueue.Enqueue(result);

                searchingName = splittedName.Dequeue();
                result = result.GetPropertyType().GetProperty(searchingName, true);
            }

            // Adds the last property found. This covers a complete path, and also the case where
            // the walk stopped because that property had no PropertyType.
            if (result != null)
                resultQueue.Enqueue(result);

            return resultQueue;
        }
    }
}
