/*
 * Rebuilds the SQL structure of entity types and builds the UPDATE statements that copy calculated
 * property values from views into persisted columns. On the update path,
 * ProvideOnlyCalculatedPropertiesForChildTypesForUpdate gathers the properties stored in a type's
 * table. ProvideCalculatedPropertyAndSubPropertiesForUpdate walks down through embedded
 * properties, and GetUpdateScript turns each match into a set pair. The pairs are then grouped
 * into one UPDATE ... JOIN query per table, view and type set. On the provisioning path,
 * ProvideEntityType drops constraints and indexes, provisions the table, then restores them in a
 * fixed order. Both paths read the model from StructService and change the schema through
 * GetSqlAdapter().
 */
using StructureMap;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    public abstract partial class BaseStructureProvider : IStructureProvider
    {
        /// <summary>
        /// Returns one update query per table/view/type-set group for this type, followed by the
        /// queries of each direct child type, found by recursion.
        /// </summary>
        private IEnumerable<Tuple<string, string, List<EntityType>, SqlUpdateQuery>> ProvideOnlyCalculatedPropertiesForChildTypesForUpdate(EntityType type)
        {
            var queries = new List<Tuple<string, string, List<EntityType>, SqlUpdateQuery>>();
            var queryPairs = new List<Tuple<string, string, List<EntityType>, SqlSetQueryPair>>();
            if (type.HasPhysicalTable())
            {
                var properties = new List<IRuntimePropertyInfo>(type.GetProperties());
                // For a base-table type, base type properties are resolved again through this
                // type, so the property objects used are the ones this type sees.
                if (type.IsEntityTypeBaseTableType())
                {
                    foreach (var baseType in type.GetBaseTypes())
                    {
                        properties.AddRange(baseType.GetProperties().Select(p => type.GetProperty(p.Name, true)));
                    }
                }

                // Keeps only descendants with no table type in their chain below this type,
                // including the descendant itself, since those store their columns in this type's
                // table.
                foreach (var childType in type.GetChildTypes(true).Where(child => !child.GetBaseTypesAndSelf().Where(bt => bt.GetBaseTypes().Contains(type)).Any(bt => bt.IsTableType())))
                {
                    properties.AddRange(childType.GetProperties().Select(p => childType.GetProperty(p.Name, true)));
                }

                foreach (IRuntimePropertyInfo prop in properties.Where(prop => SystemPropertiesNames.Contains(prop.Name) == false))
                {
                    queryPairs.AddRange(ProvideCalculatedPropertyAndSubPropertiesForUpdate(prop, type.Name, "", prop.DeclaringType));
                }
            }

            // The grouping key joins table, view and types, e.g. "Person@Person@" followed by each
            // type's string form joined by "@". GetUpdateScript sorts types by Id, so the same set
            // always gives the same key.
            foreach (var part in queryPairs.GroupBy(tuple => tuple.Item1 + "@" + tuple.Item2 + "@" + string.Join("@", tuple.Item3)))
            {
                var first = part.First();

                var tableName = first.Item1;
                var viewName = first.Item2;

                SqlUpdateQuery query;
                SqlConditionBase condition = null;
                var types = first.Item3;

                // Builds an UPDATE of table alias t, joined on UID to the full-calculation view
                // alias v, named "v" + viewName + FULL_CALC_POSTFIX.
                query = new SqlUpdateQuery
                {
                    Table = new SqlAliasableObject(new[] { REGULAR_SCHEMA, tableName }, "t"),
                    Join = new SqlJoin() { Table = new SqlAliasableObject(new[] { REGULAR_SCHEMA, "v" + viewName + FULL_CALC_POSTFIX }, "v"),
                    Predicate = SqlCondition.Equals(new SqlAliasableObject(new[] { "t", "UID" }), new SqlAliasableObject(new[] { "v", "UID" }))}
                };

                foreach (var item in part)
                {
                    // Each pair adds a group made of an equality test and two nullness tests on
                    // its left and right sides. The groups of all pairs are ORed together, so a
                    // row matches when any one group holds.
                    query.SetPairs.Add(item.Item4);
                    var leftFunction = item.Item4.Right as SqlLeftFunction;
                    // When the right side is a LEFT(...) truncation, both sides are cast to
                    // VARBINARY of that length, so SQL Server compares the bytes rather than using
                    // collation rules.
                    SqlConditionBase newCondition = leftFunction != null ? new SqlConditionGroup(new SqlCondition(new SqlCastFunction() { SqlObject = item.Item4.Left, Type = $"VARBINARY({((SqlConstant)leftFunction.Length).Value})" }, SqlRelationOperators.Equal, new SqlCastFunction() { SqlObject = item.Item4.Right, Type = $"VARBINARY({((SqlConstant)leftFunction.Length).Value})" }, true)) : new SqlConditionGroup(new SqlCondition(item.Item4.Left, SqlRelationOperators.Equal, item.Item4.Right, true));
                    newCondition = newCondition.Or(new SqlConditionGroup(new SqlCondition(item.Item4.Left, SqlRelationOperators.Is, new SqlConstant(null)).And(new SqlCondition(item.Item4.Right, SqlRelationOperators.Is, new SqlConstant(null), true)))).Or(new SqlConditionGroup(new SqlCondition(item.Item4.Left, SqlRelationOperators.Is, new SqlConstant(null), true).And(new SqlCondition(item.Item4.Right, SqlRelationOperators.Is, new SqlConstant(null)))));
                    condition = condition == null ? newCondition : condition.Or(newCondition);
                }

                // More than one type gives v.EntityTypeId IN (ids); a single type gives an
                // equality test on its Id.
                if (types.MoreThanOne())
                {
                    var sqlConstantArray = new SqlConstantArray
                    {
                        Constants = types.Select(t => new SqlConstant(t.Id)).ToList()
                    };
                    query.Condition = new SqlCondition(new SqlAliasableObject(new[] { "v", "EntityTypeId" }), SqlRelationOperators.In,
                        SqlWriterHelper.SurroundWithBracket(sqlConstantArray));
                }
                else
                {
                    query.Condition = new SqlCondition(new SqlAliasableObject(new[] { "v", "EntityTypeId" }), SqlRelationOperators.Equal,
                        new SqlConstant(types.First().Id));
                }
                // The ORed change condition is wrapped in a group so that its ORs do not bind
                // against the AND with the type filter.
                query.Condition = query.Condition.And(new SqlConditionGroup(condition));
                queries.Add(new Tuple<string, string, List<EntityType>, SqlUpdateQuery>(tableName, viewName, types, query));
            }

            // Direct children are handled by recursion, and each level returns queries only when
            // it has a physical table.
            foreach (EntityType childType in type.GetChildTypes())
            {
                queries.AddRange(ProvideOnlyCalculatedPropertiesForChildTypesForUpdate(childType));
            }

            return queries;
        }

        /// <summary>
        /// Returns a single set pair when this property is stored as a save-time static
        /// calculation. If it is not, an embedded property is searched through its sub-properties,
        /// and any other property yields an empty list.
        /// </summary>
        private IEnumerable<Tuple<string, string, List<EntityType>, SqlSetQueryPair>> ProvideCalculatedPropertyAndSubPropertiesForUpdate(IRuntimePropertyInfo entityPropertyInfo, string tableName, string columnPrefix, EntityType type)
        {
            tableName = tableName ?? entityPropertyInfo.DeclaringType.Name;
            // Finds the last type in the base-and-self chain that has the column, skipping the
            // object, dictionary and additional types. If none is found, the passed type's name is
            // used for the calculation checks.
            var typeWithProperty = StructService.GetModel().GetEntityType(tableName).GetBaseTypesAndSelf().LastOrDefault(bt => bt.GetProperty(columnPrefix + entityPropertyInfo.Name) != null && bt.Name != OBJECT_TYPE && bt.Name != DICTIONARY_TYPE && bt.Name != ADDITIONAL_TYPE);
            var word = typeWithProperty?.Name ?? type.Name;

            if (PropertyHelper.IsPropertyCalculatedInAnyClass(entityPropertyInfo, word, columnPrefix) && IsPropertyProbablyNotCalculatedInAnyClass(entityPropertyInfo, word, columnPrefix))
            {
                // The view is named after the table when the column was found in its chain, and
                // after the property's declaring type otherwise.
                var viewName = typeWithProperty != null ? tableName : entityPropertyInfo.DeclaringType.Name;

                if (StructService.GetModel().GetEntityType(tableName).GetChildTypesAndSelf().Any(t => t.GetProperty(columnPrefix + entityPropertyInfo.Name) != null && t.GetProperty(columnPrefix + entityPropertyInfo.Name).IsStaticallyCalculatedProperty() && t.GetProperty(columnPrefix + entityPropertyInfo.Name).IsSaveCalculatedProperty()))
                {
                    return new List<Tuple<string, string, List<EntityType>, SqlSetQueryPair>>
                    {
                        GetUpdateScript(entityPropertyInfo, tableName, columnPrefix, viewName)
                    };
                }
            }

            var tuples = new List<Tuple<string, string, List<EntityType>, SqlSetQueryPair>>();
            if (entityPropertyInfo.IsEmbeddedProperty() == false)
                return tuples;

            // Extends the column prefix for sub-properties. For example, an embedded "Address"
            // with prefix "" gives "Address.", so its "City" is looked up as "Address.City".
            columnPrefix = columnPrefix + entityPropertyInfo.Name + ".";

            foreach (IRuntimePropertyInfo subProperty in entityPropertyInfo.PropertyType.GetProperties(true).Where(prop => prop.IsSystem() == false && SystemPropertiesNames.Contains(prop.Name) == false))
            {
                tuples.AddRange(ProvideCalculatedPropertyAndSubPropertiesForUpdate(subProperty, tableName, columnPrefix, type));
            }

            return tuples;
        }

        /// <summary>
        /// Builds the set pair t.&lt;column&gt;&lt;PERSISTENT_POSTFIX&gt; = v.&lt;column&gt;,
        /// tagged with every type under the table that stores this column as a save-time static
        /// calculation.
        /// </summary>
        Tuple<string, string, List<EntityType>, SqlSetQueryPair> GetUpdateScript(IRuntimePropertyInfo entityPropertyInfo, string tableName, string columnPrefix, string viewName)
        {
            var types = StructService.GetModel().GetEntityType(tableName).GetChildTypesAndSelf()
                .Where(t => t.GetProperty(columnPrefix + entityPropertyInfo.Name) != null && t.GetProperty(columnPrefix + entityPropertyInfo.Name).IsStaticallyCalculatedProperty() && t.GetProperty(columnPrefix + entityPropertyInfo.Name).IsSaveCalculatedProperty())
                .OrderBy(t => t.Id)
                .ToList();
            var maxLength = entityPropertyInfo.GetMaxLength();
            return new Tuple<string, string, List<EntityType>, SqlSetQueryPair>(tableName, viewName, types, new SqlSetQueryPair
            {
                Left = new SqlAliasableObject(new[] { "t", columnPrefix + entityPropertyInfo.Name + PERSISTENT_POSTFIX }),
                Right = entityPropertyInfo.PropertyType.SystemType == typeof(string) && maxLength != 0 ? new SqlLeftFunction
                {
                    SqlObject = new SqlAliasableObject(new[] { "v", columnPrefix + entityPropertyInfo.Name }), Length = new SqlConstant(entityPropertyInfo.GetMaxLength())
                } : (SqlStatement)new SqlAliasableObject(new[] { "v", columnPrefix + entityPropertyInfo.Name })
            });
        }

        protected virtual void DropAllFunctions()
        {
            // ToList takes a snapshot first, so the loop does not enumerate the collection it
            // removes from.
            foreach (var function in GetSqlAdapter().Functions.Values.Where(f => f.Scheme == DALRITOR_SCHEMA || f.Scheme == REGULAR_SCHEMA).ToList())
            {
                GetSqlAdapter().RemoveFunction(function);
            }
        }

        /// <summary>
        /// Handles Name, DisplayName and EntityIcon under this type's own table name, then
        /// processes every property of the type and its descendants.
        /// </summary>
        private void ProvideOnlyCalculatedProperties(EntityType type)
        {
            if (type.GetProperty("Name", true) != null)
            {
                ProvideCalculatedPropertyAndSubProperties(type.GetProperty("Name", true), type.Name, null, type);
            }

            if (type.GetProperty("DisplayName", true) != null)
            {
                ProvideCalculatedPropertyAndSubProperties(type.GetProperty("DisplayName", true), type.Name, null, type);
            }

            if (type.GetProperty("EntityIcon", true) != null)
            {
                ProvideCalculatedPropertyAndSubProperties(type.GetProperty("EntityIcon", true), type.Name, null, type);
            }

            ProvideOnlyCalculatedPropertiesForChildTypes(type);
        }

        private void ProvideOnlyCalculatedPropertiesForChildTypes(EntityType type)
        {
            foreach (IRuntimePropertyInfo prop in type.GetProperties())
            {
                // A null table name makes ProvideCalculatedPropertyAndSubProperties use the
                // property's declaring type name.
                ProvideCalculatedPropertyAndSubProperties(prop, null, null, type);
            }

            foreach (EntityType childType in type.GetChildTypes())
            {
                ProvideOnlyCalculatedPropertiesForChildTypes(childType);
            }
        }

        /// <summary>
        /// Registers a calculated property as soon as any type under the table calculates it,
        /// without descending further. Otherwise it recurses into the sub-properties of an embedded
        /// property.
        /// </summary>
        private void ProvideCalculatedPropertyAndSubProperties(IRuntimePropertyInfo entityPropertyInfo, string tableName, string columnPrefix, EntityType declaringType)
        {
            tableName = tableName ?? entityPropertyInfo.DeclaringType.Name;

            if (StructService.GetModel().GetEntityType(tableName).GetChildTypesAndSelf().Any(t => t.GetProperty(columnPrefix + entityPropertyInfo.Name).IsCalculatedProperty()))
            {
                ProvideCalculatedPropertyInfo(entityPropertyInfo, true, tableName, columnPrefix, true, null, declaringType);
                return;
            }

            if (entityPropertyInfo.IsEmbeddedProperty() == false) return;

            // A null prefix concatenates as empty in C#, so null + "Address" + "." gives
            // "Address.".
            columnPrefix = columnPrefix + entityPropertyInfo.Name + ".";

            foreach (IRuntimePropertyInfo subProperty in entityPropertyInfo.PropertyType.GetProperties(true).Where(prop => prop.IsSystem() == false && SystemPropertiesNames.Contains(prop.Name) == false))
            {
                ProvideCalculatedPropertyAndSubProperties(subProperty, tableName, columnPrefix, declaringType);
            }
        }

        /// <summary>
        /// Lazily selects the non-value, non-additional base-table types that have a same-named
        /// table in the adapter. The filter runs again on each enumeration.
        /// </summary>
        private IEnumerable<EntityType> GetAllEntityTypes()
        {
            return StructService.GetModel().GetEntityTypes().Where(et =>
                !et.IsValueEntityType() &&
                !et.IsAdditionalEntityType() && et.IsEntityTypeBaseTableType() &&
                GetSqlAdapter().Tables.Any(t => t.Value.Name == et.Name));
        }

        /// <summary>
        /// Provides each descendant that has a physical table, depth first. It recurses even
        /// through children without a table, so their descendants are still reached.
        /// </summary>
        private void ProvideChildEntityTypes(EntityType type, bool allowDrop)
        {
            foreach (var childType in type.GetChildTypes())
            {
                if (childType.HasPhysicalTable())
                {
                    ProvideEntityType(childType, allowDrop);
                }
                ProvideChildEntityTypes(childType, allowDrop);
            }
        }

        private void ProvideDeleteStoredProceduresForChildEntityTypes(EntityType type)
        {
            foreach (var childType in type.GetChildTypes(true))
            {
                ProvideDeleteStoredProceduresForEntityType(childType);
            }
        }

        /// <summary>
        /// Drops whatever would block changes to the table, provisions the table, and for physical
        /// tables restores the dropped objects and rebuilds the key, tracking and indexes.
        /// </summary>
        private void ProvideEntityType(EntityType type, bool allowDrop)
        {
            if (type.IsValueEntityType() || type.IsAdditionalEntityType()) return;

            var childAndParentTypes = type.GetChildAndParentTypesAndSelf();

            // Change tracking is switched off before the table changes.
            // ProvideChangeTrackingForEntityType sets it again only for types with a physical
            // table.
            DisableChangeTrackingOnTableCommand(REGULAR_SCHEMA, type.Name);

            var uniqueConstraintsList = DropAllUniqueConstrains(type);
            // The index list is materialised here, because it must be kept after the drops so it
            // can be restored.
            var indices = DropAllIndexesAndForeignKeysForType(type, true, uniqueConstraintsList).ToArray();

            var defaultConstraintsList = DropAllDefaultConstraints(type);


            ProvideRegularTableForEntityType(type, allowDrop);

            if (type.HasPhysicalTable())
            {
                // Tells the primary key step whether any dropped index was clustered.
                ProvidePrimaryKeyForEntityType(type, indices.Any(index => index.IsClustered));
                ProvideChangeTrackingForEntityType(type);

                // Restoring happens after the table and key exist. For a type without a physical
                // table, the dropped objects are not restored.
                RestoreDefaultConstraints(defaultConstraintsList);
                RestoreCustomIndexes(indices);
                RestoreUniqueConstraints(uniqueConstraintsList);

                ProvideUniqueIndexForEntityType(type);
                ProvideOrderByIndexForEntityType(type);
            }
        }

        private void RestoreUniqueConstraints(IEnumerable<SqlUniqueConstraint> uniqueIndexes)
        {
            // Returning early keeps First() from throwing on an empty list.
            if (!uniqueIndexes.Any()) return;
            // All constraints belong to the same table, so the column list of the first one is
            // used. Constraints that refer to a removed column are not created again, since they
            // would fail.
            var colums = uniqueIndexes.First().Table.Columns;

            foreach (SqlUniqueConstraint uniqueConstraint in uniqueIndexes.Where(u => u.Columns.All(colName => colums.Any(c => c.Name == colName.Column.Name))))
            {
                GetSqlAdapter().CreateUniqueConstraint(uniqueConstraint);
            }
        }

        /// <summary>
        /// Removes every unique constraint on this type's table in the regular schema and returns
        /// them so that RestoreUniqueConstraints can recreate them.
        /// </summary>
        private List<SqlUniqueConstraint> DropAllUniqueConstrains(EntityType type)
        {
            var uniqueConstraintsList = GetSqlAdapter().UniqueConstraints.Values.Where(v => v.Table.Name == type.Name && v.Table.Scheme == REGULAR_SCHEMA).ToList();
            foreach (var uniqueConstraint in uniqueConstraintsList)
            {
                GetSqlAdapter().RemoveUniqueConstraint(uniqueConstraint);
            }
            return uniqueConstraintsList;
        }

        private void RestoreDefaultConstraints(List<SqlDefaultConstraint> defaultConstraints)
        {
            // Returning early keeps First() from throwing when nothing was dropped.
            if (!defaultConstraints.Any()) return;
            var colums = defaultConstraints.First().Table.Columns;
            // In the same way, a default constraint is brought back only if its column still
            // exists.
            foreach (var defaultConstraint in defaultConstraints.Where(d => colums.Any(c => c.Name == d.Column.Name)))
            {
                GetSqlAdapter().CreateDefaultConstraint(defaultConstraint);
            }
        }

        /// <summary>
        /// Change tracking follows the type's version-control flag, being switched on when it is
        /// set and off when it is not.
        /// </summary>
        private void ProvideChangeTrackingForEntityType(EntityType type)
        {
            if (type.GetVersionControl())
            {
                EnableChangeTrackingOnTableCommand(REGULAR_SCHEMA, type.Name);
            }
            else
            {
                DisableChangeTrackingOnTableCommand(REGULAR_SCHEMA, type.Name);
            }
        }
    }
}
