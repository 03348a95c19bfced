/*
 * Maintains the physical indexes, keys and default constraints behind entity types, and builds the
 * select that joins an entity type's chain of tables. DropAllIndexesAndForeignKeysForType strips a
 * type's foreign keys, certain primary keys and its indexes, and returns the removed custom
 * indexes as the sequence RestoreCustomIndexes accepts. ProvideOrderByIndexForEntityType turns a
 * type's sort rules into one ascending non-clustered index on a single table.
 * GetColumnsForEntityTypePersistentView recurses from a type to its base tables, aliasing each
 * tabled level t0, t1 and so on and joining them on UID. All of the database work goes through
 * GetSqlAdapter().
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using StructureMap;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    /// <summary>
    /// Используеться как базовый клас при соотнесении логической модели к физической, выполнение SQL-запросов.
    /// </summary>
    public abstract partial class BaseStructureProvider : IStructureProvider
    {
        #region Private Methods

        /// <summary>
        /// Восстановить настроечные индексы
        /// </summary>
        /// <param name="customIndexes"></param>
        private void RestoreCustomIndexes (IEnumerable<SqlIndex> customIndexes)
        {
            // Custom indexes are taken to share one table: the column set of the first index is
            // used to check all of them.
            if (!customIndexes.Any()) return;

            var colums = customIndexes.First().Table.Columns;

            // An index is recreated only if every item names a column still present in that table.
            // A clustered one is skipped when the adapter already holds a clustered index on a
            // table of the same name.
            foreach (SqlIndex index in customIndexes.Where(ind => ind.Items.All(it => colums.Any(col => col.Name == it.Column.Name))))
                if (!index.IsClustered || !GetSqlAdapter().Indexes.Values.Any(v => v.Table.Name == index.Table.Name && v.IsClustered))
                    GetSqlAdapter().CreateIndex(index);
        }

        /// <summary>
        /// Builds one ascending, non-clustered, non-unique index from the type's sort rules. If a
        /// rule cannot be mapped to a stored column, or the rules span more than one table, an
        /// error is logged and the existing index is left untouched.
        /// </summary>
        private void ProvideOrderByIndexForEntityType (EntityType type)
        {
            var orderBypropertyNames = new List<string>();
            var orderTypes = new List<EntityType>();

            foreach (var p in type.GetSortRules())
            {
                // UID sort rules add no column.
                if (p.Key.Path != "UID")
                {
                    var path = p.Key.Path.Split(".", StringSplitOptions.RemoveEmptyEntries);
                    var i = 0;

                    //у нас свойство пути может лежать в третьем типе, но если мы попробуем соорудить индекс с ним, то в представлении
                    //будет колонка, котрая лежит не только в базовом типе, но и в потомках, которая будет игнорироваться при создании индекса
                    var propertyTableType = type.GetBaseTypesAndSelf(true).Reverse().First(baseType => baseType.GetProperty(path[0], true) != null && baseType.HasPhysicalTable());
                    var allOk = true;

                    // The first path segment of each rule picks the tabled type that declares it.
                    // A second distinct type in orderTypes means the rules need columns from two
                    // tables, and the index is abandoned.
                    if (!orderTypes.Contains(propertyTableType)) orderTypes.Add(propertyTableType);
                    if (orderTypes.Count > 1) allOk = false;

                    // Set when any segment is calculated but persisted, so the stored column with
                    // PERSISTENT_POSTFIX is indexed instead.
                    var calculatedInAnyChain = false;

                    // Walks the path prefix by prefix. i ends either at the segment where the walk
                    // stopped or at path.Length.
                    for (; i < path.Length & allOk; ++i)
                    {
                        var pathItem = string.Join(".", path.Take(i + 1));

                        // Nested prefixes not found directly on the type are resolved through
                        // CombinedEntityPropertyInfo.
                        var runtimePropertyInfo = type.GetProperty(pathItem, true) ?? new CombinedEntityPropertyInfo(type, pathItem).GetFinalPropertyInfo();

                        // The parent path is empty for the first segment and otherwise is the
                        // preceding prefix with a trailing dot, e.g. "Address." when checking
                        // "Address.City".
                        var parentpath = string.Join(".", path.Take(i));
                        if (!string.IsNullOrEmpty(parentpath)) parentpath = parentpath + ".";
                        // The declaring type name ignores the object, dictionary and additional
                        // system types.
                        var entityType = type.GetBaseTypesAndSelf(true).Last(bt => bt.GetProperty(pathItem) != null && bt.Name != OBJECT_TYPE && bt.Name != DICTIONARY_TYPE && bt.Name != ADDITIONAL_TYPE).Name;
                        // A calculated property that no class persists has no column to index, so
                        // the rule fails.
                        if (IsPropertyCalculatedAndNotSaveInAnyClass(runtimePropertyInfo, entityType, parentpath))
                        {
                            allOk = false;
                            break;
                        }

                        if (PropertyHelper.IsPropertyCalculatedInAnyClass(runtimePropertyInfo, entityType, parentpath)) calculatedInAnyChain = true;

                        //вырожденный случай - MemberProperty предок вычисляемого свойства, этот случай уже обработан выше, а все дети MemberProperty - вычисляемые, сохраняемые свойствa
                        //или значимые структурные свойства, которые тем -более логически неразделимы и относятся к основному свойству;
                        if (!type.GetProperty(pathItem, true).IsEmbeddedProperty()) break;
                    }

                    if (allOk)
                    {
                        // Take(i + 1) trims the path to the segment where the walk stopped. For
                        // "Address.City.Name" with Address embedded and City not, the loop breaks
                        // at i = 1 and the column is "Address.City". If every segment is embedded,
                        // i equals the length and the whole path is kept.
                        orderBypropertyNames.Add(string.Join(".", path.Take(i + 1)) + (calculatedInAnyChain ? PERSISTENT_POSTFIX : ""));
                    }
                    else
                    {
                        // One failing rule aborts the whole index, so no partial sort index is
                        // created.
                        Logger.Error(Resources.ProvideStructureMessage_UnableToCreateSortIndex, type.GetCaption());
                        return;
                    }
                }
            }

            // There is nothing to index when the type has no rules or only UID rules.
            if (orderBypropertyNames.Count <= 0) return;

            try
            {
                // The table is the single type collected from the rules, matched by name.
                var table = GetSqlAdapter().Tables.First(pair => pair.Value.Name == orderTypes[0].Name).Value;

                var index = new SqlIndex
                {
                    IsClustered = false,
                    IsUnique = false,
                    Name = $"NCIX_{DALRITOR_PREFIX}{type.Name}_{"OrderBy"}",
                    Scheme = REGULAR_SCHEMA,
                    Table = table,
                    Items = orderBypropertyNames.Select(obp => new SqlIndexItem {Column = table.GetColumnByName(obp), Order = IndexOrders.ASC}).ToList()
                };
                // The index name is fixed per type, so an index under the same scheme.table.name
                // key is dropped first and the index is rebuilt on every call.
                if (GetSqlAdapter().Indexes.ContainsKey(index.Scheme + "." + index.Table.Name + "." + index.Name)) GetSqlAdapter().RemoveIndex(GetSqlAdapter().Indexes[index.Scheme + "." + index.Table.Name + "." + index.Name]);
                GetSqlAdapter().CreateIndex(index);
            }
            catch (Exception x)
            {
                // Failures, such as First finding no table, are logged rather than thrown.
                Logger.Error(Resources.ProvideStructureMessage_UnableToCreateSortIndexWithReason, type.GetCaption(), x.Message);
            }
        }

        /// <summary>
        /// Удалить все индексы для типа, кроме PK и кластерных индексов нетабличных типов.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dropCustomindex">Нужно ли удалять настроечные индексы.</param>
        /// <param name="uniqueIndexes">Ветка уникальных индексов.</param>
        /// <returns>Удаленные настроечные индексы.</returns>
        private IEnumerable<SqlIndex> DropAllIndexesAndForeignKeysForType(EntityType type, bool dropCustomindex, IEnumerable<SqlUniqueConstraint> uniqueIndexes)
        {
            var deletedCollectios = new List<SqlIndex>();

            // Foreign keys leaving this type's table are removed, except those whose target column
            // belongs to one of the given unique constraints on the target table.
            foreach (var foreignKey in GetSqlAdapter().ForeignKeys.Values.Where(v => v.ColumnFrom.Table.Name == type.Name && v.ColumnFrom.Table.Scheme == REGULAR_SCHEMA && !uniqueIndexes.Any(ind => ind.Table == v.ColumnTo.Table && ind.Columns.Any(c => c.Column == v.ColumnTo))).ToList())
                GetSqlAdapter().RemoveForeignKey(foreignKey);

            // Only a non-clustered primary key, or one whose name starts with CIX, is removed, and
            // only the first match. Other clustered primary keys stay.
            if (GetSqlAdapter().PrimaryKeys.Any(pair => pair.Value.Table.Name == type.Name && pair.Value.Table.Scheme == REGULAR_SCHEMA && (pair.Value.IsNonClustered || pair.Value.Name.StartsWith("CIX"))))
            {
                var primaryKey = GetSqlAdapter().PrimaryKeys.First(pair => pair.Value.Table.Name == type.Name && pair.Value.Table.Scheme == REGULAR_SCHEMA && (pair.Value.IsNonClustered || pair.Value.Name.StartsWith("CIX"))).Value;
                GetSqlAdapter().RemovePrimaryKey(primaryKey);
            }

            // The ToList snapshot keeps the loop independent of removals made through the adapter.
            foreach (var index in GetSqlAdapter().Indexes.Values.Where(ind => ind.Table.Name == type.Name && ind.Table.Scheme == REGULAR_SCHEMA).ToList())
            {
                // Names starting with NCIX, CIX or PK mark generated indexes. Any other name is a
                // custom index, recorded for return only when dropCustomindex is set.
                if (dropCustomindex && !index.Name.StartsWith("NCIX") && !index.Name.StartsWith("CIX") && !index.Name.StartsWith("PK"))
                    deletedCollectios.Add(index);

                // Without dropCustomindex, custom indexes stay in place. Generated ones are
                // removed in both cases.
                if (!dropCustomindex && !index.Name.StartsWith("NCIX") && !index.Name.StartsWith("CIX") && !index.Name.StartsWith("PK")) continue;

                try
                {
                    GetSqlAdapter().RemoveIndex(index);
                }
                catch (ModelStorageException)
                {
                    // When removal fails with ModelStorageException the index remains, so it is
                    // taken out of the result, which then holds only indexes that were actually
                    // removed.
                    if (deletedCollectios.Contains(index)) deletedCollectios.Remove(index);
                }
            }

            return deletedCollectios;
        }

        /// <summary>
        /// Удалить все ограничения по умолчанию для таблицы типа.
        /// </summary>
        /// <param name="type"></param>
        /// <returns>Удсаленные дефолтные констрэинты.</returns>
        private List<SqlDefaultConstraint> DropAllDefaultConstraints(EntityType type)
        {
            // The constraints are collected before removal so the caller receives every one that
            // was removed.
            var result = GetSqlAdapter().DefaultConstraints.Values.Where(v => v.Table.Name == type.Name && v.Table.Scheme == REGULAR_SCHEMA).ToList();

            foreach (var defConst in result)
                GetSqlAdapter().RemoveDefaultConstraint(defConst);

            return result;
        }

        /// <summary>
        /// Returns the nearest descendants that own a table. A tableless child is replaced by its
        /// own tabled descendants, while a tabled child ends the descent below it.
        /// </summary>
        private static List<EntityType> GetTabledChildTypes (EntityType type)
        {
            var childTypes = new List<EntityType>();

            foreach (var unknownType in type.GetChildTypes(false))
                if (unknownType.HasPhysicalTable()) childTypes.Add(unknownType);
                else childTypes.AddRange(GetTabledChildTypes(unknownType));

            return childTypes;
        }

        /// <summary>
        /// Формирует список свойств для запроса
        /// </summary>
        /// <param name="type">Тип описывает параметры выборки.</param>
        /// <param name="sqlQuery">SQL-запрос.</param>
        /// <param name="i">Кол-во корневых свойств у типа.</param>
        /// <param name="filterProperties">Фтльтр свойств</param>
        /// <param name="addSystemProperties">Нужно ли добавлять системные свойства.</param>
        private void GetColumnsForEntityTypePersistentView(EntityType type, SqlSelectQuery sqlQuery, ref int i, List<IRuntimePropertyInfo> filterProperties = null, bool addSystemProperties = false)
        {

            //если работаем с нетабличным типом, то пропускаем его
            if (!type.HasPhysicalTable())
            {
                // Tableless types add no columns and no join. The call passes to the base type
                // with i unchanged, so aliases stay consecutive across tabled levels.
                GetColumnsForEntityTypePersistentView(type.BaseEntityType, sqlQuery, ref i, filterProperties, addSystemProperties);
                return;
            }

            string scheme;

            // The root of the table chain selects its columns and opens the FROM clause, and every
            // derived level joins onto it.
            if (type.IsEntityTypeBaseTableType())
            {
                var pair = GetSqlAdapter().Tables.First(pair1 => pair1.Value.Name == type.Name);

                SqlTable table = pair.Value;

                scheme = table.Scheme;

                foreach (SqlColumn columnRow in table.Columns.OrderBy(col => col.Name))
                {
                    // A column matches a filter property when its name, with PERSISTENT_POSTFIX
                    // removed, equals the property name or starts with it plus a dot, so "Address"
                    // also selects "Address.City". System columns pass only with
                    // addSystemProperties, and a name already used as an alias is not added again.
                    if (filterProperties == null || filterProperties.Any(p => columnRow.Name.Replace(PERSISTENT_POSTFIX, "") == p.Name || columnRow.Name.Replace(PERSISTENT_POSTFIX, "").StartsWith(p.Name + "."))
                     || addSystemProperties && SystemPropertiesNames.Contains(columnRow.Name))
                       if (sqlQuery.Columns.Cast<SqlAliasableObject>().All(currentItem => currentItem.Alias != columnRow.Name))
                            sqlQuery.Columns.Add(new SqlAliasableObject(new string[] {"t" + i, columnRow.Name}, columnRow.Name));

                }
                // FROM is replaced here, so this root level must run before any join is added.
                sqlQuery.From = new SqlFromClause(new[] {new SqlFromTable(new SqlAliasableObject(new[] {scheme, type.Name}, "t" + i))});
                return;
            }

            // Base levels are processed first so that the FROM clause exists and i holds the base
            // alias. Incrementing i gives this level the next alias: a chain Base, Mid, Leaf with
            // i starting at 0 yields t0, t1, t2.
            GetColumnsForEntityTypePersistentView(type.BaseEntityType, sqlQuery, ref i, filterProperties, addSystemProperties);
            ++i;

            var derivedTablePair = GetSqlAdapter().Tables.First(pair2 => pair2.Value.Name == type.Name);

            SqlTable derivedTable = derivedTablePair.Value;

            scheme = derivedTable.Scheme;

            foreach (SqlColumn columnRow in derivedTable.Columns.OrderBy(col => col.Name))
            {
                // UID and EntityTypeId are left to the root level; here UID only serves the join.
                if (columnRow.Name != "UID" && columnRow.Name != "EntityTypeId")
                {
                    if (filterProperties == null || filterProperties.Any(p => columnRow.Name.Replace(PERSISTENT_POSTFIX, "") == p.Name || columnRow.Name.Replace(PERSISTENT_POSTFIX, "").StartsWith(p.Name + ".")))
                        sqlQuery.Columns.Add(new SqlAliasableObject(new []{"t" + i, columnRow.Name}, columnRow.Name));
                     
                }
            }
            // Joins are attached to the first FROM table, which the root level set.
            SqlFromTable from = sqlQuery.From.Tables[0];

            // Each derived table joins the previous tabled level on UID, t(i) to t(i-1), so Leaf
            // joins Mid and Mid joins Base.
            var castOperator = new SqlJoin
            {
                Table = new SqlAliasableObject(new[] {scheme, type.Name}, "t" + i),
                Predicate = new SqlCondition(new SqlAliasableObject(new[] {"t" + i, "UID"}), SqlRelationOperators.Equal, new SqlAliasableObject(new[] {"t" + (i - 1), "UID"}), false)
            };

            from.JoinWith(castOperator);
        }

        #endregion
    }
}
