/*
 * Extension and static helpers over EntityType metadata. They cover inheritance-chain queries
 * (ranks, the chain between two types, a common ancestor), discovery of cascade deletes, and
 * permission checks that combine type or entity flags with the security service. They also build
 * SQL UPDATE queries that copy saved calculated values into persistent columns.
 * GetUpdateCalculatedPropertiesQueries walks the type's persistent order and, for each type with a
 * table, gathers that table's properties, expanding embedded ones with dotted prefixes. The
 * resulting set pairs are grouped into one update per table and view, each joined with a
 * "_FullCalc" view. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.DataStruct.Meta;

using SafeObjectProperties = System.Tuple<
    string,
    Dalritor.Core.DataStruct.CustomModel.IRuntimePropertyInfo
>;
using UpdateQueryWithMetadata = System.Tuple<
    string,
    string,
    System.Collections.Generic.List<Dalritor.Core.DataStruct.EntityType>,
    Dalritor.Core.QueryBuilder.Data.SqlSetQueryPair
>;

namespace Dalritor.Core.DataStruct.Helpers {
    using Security = Dalritor.Core.Security;

    public static class EntityTypeHelper {
        /// <summary>
        /// Returns sourceType followed by each BaseEntityType up to and including targetType. For C
        /// : B : A with source C and target A, the result is [C, B, A]. It is empty if either
        /// argument is null or the walk never reaches targetType. A target equal to the source is
        /// not matched, because the loop starts at the base type.
        /// </summary>
        public static IEnumerable<EntityType> GetGenerationsBetweenTypesAndSelf(
            EntityType sourceType,
            EntityType targetType
        ) {
            if (sourceType == null || targetType == null) {
                return Enumerable.Empty<EntityType>();
            }

            IList<EntityType> result = new List<EntityType>
            {
                sourceType
            };

            // Each ancestor is added before the comparison, so the target itself ends the list.
            for (EntityType type = sourceType.BaseEntityType; type != null; type = type.BaseEntityType) {
                result.Add(type);

                if (type == targetType) {
                    return result;
                }
            }

            return Enumerable.Empty<EntityType>();
        }

        /// <summary>
        /// Counts the BaseEntityType steps from entityType down to baseEntityType: 0 for the same
        /// type, and -1 when either is null or baseEntityType is not on the chain. For C : B : A,
        /// rank(C, A) recurses to rank(B, A) = 1 and returns 2. The recursion depth equals the
        /// chain length.
        /// </summary>
        public static int InheritanceRank(this EntityType entityType, EntityType baseEntityType) {
            if (entityType == null || baseEntityType == null) {
                return -1;
            }

            if (entityType == baseEntityType) {
                return 0;
            }

            // Stops the recursion at a type without base types.
            if (!entityType.HasBaseTypes()) {
                return -1;
            }

            // A negative parent rank is passed through as -1 instead of being incremented.
            int parentRank = InheritanceRank(entityType.BaseEntityType, baseEntityType);
            if (parentRank >= 0) {
                return parentRank + 1;
            }

            return -1;
        }

        /// <summary>
        /// True only for a non-null type that is, or inherits from, its own model's root entity
        /// type.
        /// </summary>
        public static bool IsModelTypeSystemCompliant(EntityType entityType) {
            return entityType != null && entityType.SelfOrInheritsFrom(entityType.Model.GetModelRootEntityType());
        }

        /// <summary>
        /// Joins the distinct captions of every type reached by cascade deletion with ", ", and
        /// returns null when there are none. Aggregate is safe here because the list is non-empty
        /// and Distinct keeps at least one caption.
        /// </summary>
        public static string GetCascadeDeleteEntityTypeCaptions(EntityType entityTypeForDelete) {
            List<EntityType> entityTypes = GetCascadeDeleteEntityTypes(entityTypeForDelete).ToList();
            if (!entityTypes.Any()) {
                return null;
            }

            return entityTypes
                .Select(entityType => entityType.GetCaption())
                .Distinct()
                .Aggregate((first, second) => first + ", " + second);
        }

        /// <summary>
        /// Breadth-first search seeded with the Cascade-policy references of the type being
        /// deleted. Each dequeued property contributes its DeclaringType, whose own Cascade
        /// references are then queued in turn.
        /// </summary>
        private static IEnumerable<EntityType> GetCascadeDeleteEntityTypes(EntityType entityTypeForDelete) {
            Queue<IRuntimePropertyInfo> referencesQueue = new Queue<IRuntimePropertyInfo>(
                entityTypeForDelete.GetReferences()
                    .Where(prop => prop.GetDeletePolicy() == DeletePolicy.Cascade)
            );

            HashSet<EntityType> results = new HashSet<EntityType>();

            while (referencesQueue.Count > 0) {
                IRuntimePropertyInfo property = referencesQueue.Dequeue();
                // A declaring type that was already collected is skipped, so cyclic cascade chains
                // end instead of looping forever.
                if (!results.Add(property.DeclaringType)) {
                    continue;
                }

                foreach (IRuntimePropertyInfo referenceProperty in property.DeclaringType
                    .GetReferences()
                    .Where(prop => prop.GetDeletePolicy() == DeletePolicy.Cascade)
                ) {
                    referencesQueue.Enqueue(referenceProperty);
                }
            }

            return results;
        }

        /// <summary>
        /// Throws ArgumentException when GetProperty returns null. The message names the type's
        /// caption and the missing property name.
        /// </summary>
        public static void AssertPropertyExists(EntityType entityType, string propertyName) {
            if (entityType.GetProperty(propertyName) == null) {
                throw new ArgumentException(
                    String.Format(
                        "В типе {0} отсутствует свойство {1}",
                        entityType.GetCaption(),
                        propertyName
                    )
                );
            }
        }

        /// <summary>
        /// Type-level check: the type must allow data modification and the security service must
        /// grant Write on the type. The entity overload below evaluates the allowance for a
        /// concrete entity.
        /// </summary>
        [Obsolete("Не надо пользоваться этим методом, т к редактируемость для типа вычисляется по формуле и без сущности её значение не может быть определено")]
        public static bool CanModifyData(
            this EntityType entityType,
            Security.ISecurityService securityService
        ) {
            if (!entityType.IsDataModifyAllowed()) {
                return false;
            }

            return securityService.IsSecurityAllowed(
                entityType,
                Security.SecurityRightTypes.Write,
                false
            );
        }

        /// <summary>
        /// Evaluates the modify allowance for this entity with the given evaluator and parser. Only
        /// if that passes does it ask for the Write right on the entity's type.
        /// </summary>
        public static bool CanModifyData(
            this IEntity entity,
            Security.ISecurityService securityService,
            EntityFilter.IExpressionEvaluator expressionEvaluator,
            EntityFilter.IExpressionParsing expressionParsing
        ) {
            if (!entity.IsDataModifyAllowed(expressionEvaluator, expressionParsing)) {
                return false;
            }

            return securityService.IsSecurityAllowed(
                entity.EntityType,
                Security.SecurityRightTypes.Write,
                false
            );
        }

        /// <summary>
        /// Adding is gated by IsDataAddAllowed and then by the same Write right that modification
        /// uses.
        /// </summary>
        public static bool CanAddData(
            this EntityType entityType,
            Security.ISecurityService securityService
        ) {
            if (!entityType.IsDataAddAllowed()) {
                return false;
            }

            return securityService.IsSecurityAllowed(
                entityType,
                Security.SecurityRightTypes.Write,
                false
            );
        }

        /// <summary>
        /// Consults only the Read right; no type flag is checked.
        /// </summary>
        public static bool CanReadData(
            this EntityType entityType,
            Security.ISecurityService securityService
        ) {
            return securityService.IsSecurityAllowed(
                entityType,
                Security.SecurityRightTypes.Read,
                false
            );
        }

        /// <summary>
        /// A type whose base is null, the model root type or the model root dictionary type counts
        /// as the top of its own hierarchy.
        /// </summary>
        public static bool IsVirtualRootTypeOfHierarhy(this EntityType entityType) {
            return entityType.BaseEntityType == null
                || entityType.BaseEntityType.IsModelRootType()
                || entityType.BaseEntityType.IsModelRootDictionaryType();
        }

        /// <summary>
        /// First throws InvalidOperationException if no type in GetBaseTypesAndSelf satisfies
        /// IsVirtualRootTypeOfHierarhy.
        /// </summary>
        public static EntityType GetVirtualRootTypeOfHierarhy(this EntityType entityType) {
            return entityType
                .GetBaseTypesAndSelf()
                .First(type => type.IsVirtualRootTypeOfHierarhy());
        }

        /// <summary>
        /// The property that the type has (its own or inherited) under the name prefix + propertyName,
        /// the prefix being the path of an embedded property ("Address."); null if there is none.
        /// </summary>
        public static IRuntimePropertyInfo GetCommonProperty(EntityType entityType, string propertyName, string prefix) {
            // A null prefix is treated as empty, so the lookup uses propertyName alone.
            return entityType.GetProperty((prefix ?? string.Empty) + propertyName);
        }

        /// <summary>
        /// Finds a shared ancestor: null for an empty input, the type itself for a single type, and
        /// the model root if the root is among the types. Otherwise each type is lifted to its
        /// parent-or-self at the smallest Rank present. While more than one distinct type remains,
        /// the rank is lowered by one. For ranks 3 and 2, both types are mapped at rank 2, then at
        /// 1, then at 0, until they coincide.
        /// </summary>
        public static EntityType GetCommonType(this IEnumerable<EntityType> entityTypes) {
            // Materialized once so the several enumerations below do not re-run the source
            // sequence.
            IEnumerable<EntityType> types = entityTypes.ToArray();
            if (types.Empty()) {
                return null;
            }

            EntityType firstType = types.First();
            if (types.OnlyOne()) {
                return firstType;
            }

            EntityType modelRootType = firstType.Model.GetModelRootEntityType();
            if (types.Contains(modelRootType)) {
                return modelRootType;
            }

            int minRank = types.Min(it => it.Rank);

            List<EntityType> unitTypesByLevel = types.Select(it => it.GetParentOrSelfWithRank(minRank)).Distinct().ToList();

            // The loop stops at rank 0 even if several types remain; that case falls through to
            // the model root.
            while (unitTypesByLevel.Count != 1 && minRank > 0) {
                minRank--;
                unitTypesByLevel = unitTypesByLevel.Select(it => it.GetParentOrSelfWithRank(minRank)).Distinct().ToList();
            }

            // типы приравнялись по уровню, нет смысла поднимать дальше
            if (unitTypesByLevel.Count == 1) {
                return unitTypesByLevel[0];
            }

            return modelRootType;
        }

        /// <summary>
        /// Regular types present themselves through "Name" and additional types through
        /// "DisplayName". The result is null if the type lacks that property.
        /// </summary>
        public static IRuntimePropertyInfo GetPresentationProperty(this EntityType entityType) {
            return !entityType.IsAdditionalEntityType()
                ? entityType.GetProperty("Name")
                : entityType.GetProperty("DisplayName");
        }

        /// <summary>
        /// XORs the hash codes of the type names, skipping nulls, so the order of the types does
        /// not matter. A type that appears twice cancels out: [A, A] gives 0, the same as an empty
        /// or null input. Written as types.GetHashCode(), the call binds to object.GetHashCode,
        /// because instance methods take precedence, so this method is reached only through a
        /// static call.
        /// </summary>
        public static Int32 GetHashCode(this IEnumerable<EntityType> types) {
            Int32 result = 0;

            if (types == null) {
                return result;
            }

            foreach (EntityType type in types) {
                if (type != null) {
                    result ^= type.Name.GetHashCode();
                }
            }

            return result;
        }

        /// <summary>
        /// Keys follow the reverse of GetBaseTypesAndSelf. A base table type maps to BaseTable, any
        /// other type with a physical table to CommonTable, and the rest to WithoutTable.
        /// </summary>
        public static OrderedDictionary<EntityType, StoringMode> GetPersistentOrder(
            this EntityType entityType
        ) {
            return entityType
                .GetBaseTypesAndSelf()
                .Reverse()
                .ToOrderedDictionary(
                    t => t,
                    t =>
                        t.IsEntityTypeBaseTableType()
                            ? StoringMode.BaseTable
                            : t.HasPhysicalTable()
                                ? StoringMode.CommonTable
                                : StoringMode.WithoutTable
                );
        }

        /// <summary>
        /// Each ancestor that has a table gets its own queries. The whole type is passed as
        /// originalType, so every query is limited to rows of that type's Id.
        /// </summary>
        public static IEnumerable<SqlUpdateQuery> GetUpdateCalculatedPropertiesQueries(
            this EntityType type
        ) {
            List<SqlUpdateQuery> queries = new List<SqlUpdateQuery>();

            foreach (EntityType entityType in type
                .GetPersistentOrder()
                .Where(p => p.Value != StoringMode.WithoutTable)
                .Select(p => p.Key)
            ) {
                queries.AddRange(ProvideOnlyCalculatedPropertiesForUpdate(entityType, type));
            }

            return queries;
        }

        /// <summary>
        /// Builds the updates for the table of `type`, covering the objects of originalType, a type
        /// at or below it.
        /// </summary>
        private static IEnumerable<SqlUpdateQuery> ProvideOnlyCalculatedPropertiesForUpdate(
            EntityType type,
            EntityType originalType
        ) {
            List<SqlUpdateQuery> queries = new List<SqlUpdateQuery>();

            // Repeats the caller's filter so that a type without a table yields no queries.
            if (!type.HasPhysicalTable()) {
                return queries;
            }

            List<IRuntimePropertyInfo> properties = new List<IRuntimePropertyInfo>(
                type.GetProperties()
            );

            // A base table type also holds its base types' properties. Each one is resolved again
            // on `type` by name, so its flags are read in the context of `type`.
            if (type.IsEntityTypeBaseTableType()) {
                foreach (EntityType entityType in type.GetBaseTypes()) {
                    properties.AddRange(entityType
                        .GetProperties()
                        .Select(p => type.GetProperty(p.Name))
                    );
                }
            }

            // Takes the types in originalType's chain that have `type` among their bases, reverses
            // them, and stops at the first table type. The properties of the non-table types
            // before it are added to this table's list.
            using (IEnumerator<EntityType> childTypesEnumerator = originalType
                .GetBaseTypesAndSelf()
                .Where(bt => bt.GetBaseTypes().Contains(type))
                .Reverse()
                .TakeWhile(it => !it.IsTableType())
                .GetEnumerator()
            ) {
                while (childTypesEnumerator.MoveNext()) {
                    EntityType childType = childTypesEnumerator.Current;

                    properties.AddRange(
                        childType
                            .GetProperties()
                            .Select(p => childType.GetProperty(p.Name))
                    );
                }
            }

            List<UpdateQueryWithMetadata> updates = new List<UpdateQueryWithMetadata>();

            // The queue holds (column prefix, property) pairs, seeded with the non-system
            // properties under an empty prefix.
            Queue<SafeObjectProperties> propertyQueue = new Queue<SafeObjectProperties>(
                properties
                    .Where(prop => !prop.IsSystem() && !BaseStructureProvider.SystemPropertiesNames.Contains(prop.Name))
                    .Select(p => new SafeObjectProperties(String.Empty, p))
            );

            while (propertyQueue.Any()) {
                SafeObjectProperties item = propertyQueue.Dequeue();
                String dbPrefix = item.Item1;
                IRuntimePropertyInfo entityPropertyInfo = item.Item2;

                // Calculation flags are read from originalType under the full dotted path, so the
                // concrete type decides whether the value is saved.
                IRuntimePropertyInfo originalTypeTypeProperty = originalType.GetProperty(dbPrefix + entityPropertyInfo.Name);

                // When type.Name is set, this name is the same for every item in the loop.
                String implementorName = type.Name ?? entityPropertyInfo.DeclaringType.Name;

                String viewName = originalType.Name;

                if (originalTypeTypeProperty.IsStaticallyCalculatedProperty()
                    && originalTypeTypeProperty.IsSaveCalculatedProperty()
                ) {
                    updates.Add(
                        GetUpdateScript(
                            entityPropertyInfo,
                            implementorName,
                            dbPrefix,
                            viewName
                        )
                    );
                }

                // Children of an embedded property are queued under an extended prefix, so Address
                // inside Contact becomes "Contact.Address.". Deeper levels are then handled by the
                // same loop.
                if (entityPropertyInfo.IsEmbeddedProperty()) {
                    dbPrefix = dbPrefix + entityPropertyInfo.Name + ".";

                    foreach (IRuntimePropertyInfo embededProp in entityPropertyInfo
                        .PropertyType
                        .GetProperties(true)
                        .Where(prop => !prop.IsSystem() && !BaseStructureProvider.SystemPropertiesNames.Contains(prop.Name))
                    ) {
                        propertyQueue.Enqueue(new SafeObjectProperties(dbPrefix, embededProp));
                    }
                }
            }

            // Groups by table and view. With type.Name set, every tuple shares both values, so a
            // call produces at most one query.
            foreach (var mp in updates.GroupBy(tuple => tuple.Item1 + "@" + tuple.Item2)) {
                UpdateQueryWithMetadata firstProp = mp.First();
                String tableName = firstProp.Item1;
                String viewName = firstProp.Item2;
                // UPDATE model.<table> t JOIN model.v<view>_FullCalc v ON t.UID = v.UID WHERE
                // v.EntityTypeId = originalType.Id. For view "Order" and table "Document",
                // model.Document is joined to model.vOrder_FullCalc.
                SqlUpdateQuery query = new SqlUpdateQuery {
                    Table = new SqlAliasableObject(new[] { "model", tableName }, "t"),
                    Join = new SqlJoin {
                        Table = new SqlAliasableObject(new[] { "model", "v" + viewName + "_FullCalc" }, "v"),
                        Predicate = SqlCondition.Equals(
                            new SqlAliasableObject(new[] { "t", "UID" }),
                            new SqlAliasableObject(new[] { "v", "UID" })
                        )
                    },
                    Condition = new SqlCondition(
                        new SqlAliasableObject(new[] { "v", "EntityTypeId" }),
                        SqlRelationOperators.Equal,
                        new SqlConstant(originalType.Id)
                    )
                };
                // All SET pairs of the group go into one statement.
                query.SetPairs.AddRange(mp.Select(t => t.Item4));

                queries.Add(query);
            }

            return queries;
        }

        /// <summary>
        /// Builds the pair t.&lt;prefix&gt;&lt;name&gt;_Persistent = v.&lt;prefix&gt;&lt;name&gt;.
        /// It also lists, ordered by Id, the types at or below the table's type whose same-path
        /// property is statically calculated and saved.
        /// </summary>
        private static UpdateQueryWithMetadata GetUpdateScript(
            // ReSharper disable once SuggestBaseTypeForParameter
            IRuntimePropertyInfo entityPropertyInfo,
            String tableName,
            String columnPrefix,
            String viewName
        ) {
            // tableName is the name of an entity type, and the type is looked up by that name in
            // the property's model.
            List<EntityType> entityTypesForUpdate = entityPropertyInfo
                .GetModel()
                .GetEntityType(tableName)
                .GetChildTypesAndSelf()
                .Where(t => t.GetProperty(columnPrefix + entityPropertyInfo.Name) != null
                            && t.GetProperty(columnPrefix + entityPropertyInfo.Name).IsStaticallyCalculatedProperty()
                            && t.GetProperty(columnPrefix + entityPropertyInfo.Name).IsSaveCalculatedProperty())
                .OrderBy(t => t.Id)
                .ToList();

            // A max length of 0 means no truncation. A string of max length 100 becomes
            // LEFT(v.<prefix><name>, 100), and any other column is copied unchanged.
            var maxLength = entityPropertyInfo.GetMaxLength();

            return new UpdateQueryWithMetadata(
                tableName,
                viewName,
                entityTypesForUpdate,
                new SqlSetQueryPair {
                    Left = new SqlAliasableObject(
                        new[] { "t", columnPrefix + entityPropertyInfo.Name + "_Persistent" }
                    ),
                    Right = (
                            entityPropertyInfo.PropertyType.SystemType == typeof(string)
                            && maxLength != 0
                        )
                            ? new SqlLeftFunction {
                                SqlObject = new SqlAliasableObject(
                                    new[] { "v", columnPrefix + entityPropertyInfo.Name }
                                ),
                                Length = new SqlConstant(
                                    entityPropertyInfo.GetMaxLength()
                                )
                            }
                            : (SqlStatement)new SqlAliasableObject(
                                new[] { "v", columnPrefix + entityPropertyInfo.Name }
                            )
                }
            );
        }
    }
}
