/*
 * Brings one entity type's physical table in the regular schema into line with the type hierarchy.
 * If the table is missing it is created; if it exists, it gets any missing service columns and,
 * when dropping is allowed, loses its postfixed property columns after their data is moved to
 * related parent or child tables. Columns from ancestors without their own table, and from
 * descendants with no other tabled ancestor, are then merged into this table, with their rows and
 * EntityTypeName values copied across. Every change is applied through GetSqlAdapter() and also
 * mirrored in the in-memory SqlTable column list, so later lookups in the same call see the
 * current shape.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Schema;
using System.Linq;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    /// <summary>
    /// Базовый класс для SQL провайдера структуры данных
    /// </summary>
    public abstract partial class BaseStructureProvider : IStructureProvider
    {
        /// <summary>
        /// Метод создания регуляной таблицы для типа
        /// </summary>
        /// <param name="type">Тип</param>
        /// <param name="allowDrop">Вызывать удаление ненужных колонок/таблиц</param>
        public void ProvideRegularTableForEntityType(EntityType type, bool allowDrop)
        {
            // Types without a physical table are skipped entirely, so nothing below runs for them
            // and no table is created or changed.
            if (!type.HasPhysicalTable())
            {
                return;
            }
            // The table is matched by name alone among all tables the adapter knows, so a table
            // with the same name in another schema is also found here and is then rejected by the
            // schema check below.
            var regularTable = GetSqlAdapter().Tables.Values.FirstOrDefault(t => t.Name == type.Name);
            // Only base-table types carry the shared service columns (EntityTypeName, audit
            // columns); this flag decides whether they are ensured or created, and whether
            // ancestor columns are folded in further down.
            var isBaseTable = type.IsEntityTypeBaseTableType();
            if (regularTable != null)
            {
                // An existing table outside the regular schema is left untouched: the method logs
                // an error and returns before any column is added, dropped or moved.
                if (regularTable.Scheme != REGULAR_SCHEMA)
                {
                    Logger.Error(Resources.ProvideStructureMessage_UnableToChangeTableWithSpecialSchema, regularTable.Name, regularTable.Scheme);
                    return;
                }

                // Each missing service column is added in two steps, first to the in-memory list
                // and then to the database, so the All(...) checks that follow and later steps
                // already see it.
                if (isBaseTable)
                {
                    // Column names are compared case-insensitively here, so an existing
                    // "entitytypename" column counts as present and no duplicate is created.
                    if (regularTable.Columns.All(c => c.Name.ToLower() != "EntityTypeName".ToLower()))
                    {
                        // The existing rows need a value for this non-null column, so the default
                        // fills it with the type's name as a quoted SQL literal.
                        var col = new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 126, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.String,
                            Length = 128,
                            Name = "EntityTypeName",
                            DefaultValue = $"'{type.Name}'",
                            Nullable = false,
                            Table = regularTable
                        };
                        regularTable.Columns.Add(col);
                        GetSqlAdapter().CreateColumn(col);
                    }
                    // EntityTypeId is also non-null and gets the type's Id as its default, so
                    // existing rows are tagged with this type.
                    if (regularTable.Columns.All(c => c.Name.ToLower() != "EntityTypeId".ToLower()))
                    {
                        var col = new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.Int32, 8001, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.Int32,
                            Name = "EntityTypeId",
                            DefaultValue = $"'{type.Id}'",
                            Nullable = false,
                            Table = regularTable
                        };
                        regularTable.Columns.Add(col);
                        GetSqlAdapter().CreateColumn(col);
                    }

                    // The audit columns CreatedBy, CreatedAt, ModifiedBy and ModifiedAt are
                    // nullable and have no default, so existing rows simply get NULL in them.
                    if (regularTable.Columns.All(c => c.Name.ToLower() != "CreatedBy".ToLower()))
                    {
                        var col = new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 50, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.String,
                            Length = 50,
                            Name = "CreatedBy",
                            Nullable = true,
                            Table = regularTable
                        };
                        regularTable.Columns.Add(col);
                        GetSqlAdapter().CreateColumn(col);
                    }

                    if (regularTable.Columns.All(c => c.Name.ToLower() != "CreatedAt".ToLower()))
                    {
                        var col = new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.DateTime, 8001, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.DateTime,
                            Name = "CreatedAt",
                            Nullable = true,
                            Table = regularTable
                        };
                        regularTable.Columns.Add(col);
                        GetSqlAdapter().CreateColumn(col);
                    }

                    if (regularTable.Columns.All(c => c.Name.ToLower() != "ModifiedBy".ToLower()))
                    {
                        var col = new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 50, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.String,
                            Length = 50,
                            Name = "ModifiedBy",
                            Nullable = true,
                            Table = regularTable
                        };
                        regularTable.Columns.Add(col);
                        GetSqlAdapter().CreateColumn(col);
                    }

                    if (regularTable.Columns.All(c => c.Name.ToLower() != "ModifiedAt".ToLower()))
                    {
                        var col = new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.DateTime, 8001, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.DateTime,
                            Name = "ModifiedAt",
                            Nullable = true,
                            Table = regularTable
                        };
                        regularTable.Columns.Add(col);
                        GetSqlAdapter().CreateColumn(col);
                    }
                }

                // Dropping only runs on an existing table; a table created in the else branch
                // below never reaches this block.
                if (allowDrop)
                {
                    var propertyNames = GetPropertiesForTableType(type);
                    // Формирование списка кандидатов на удаление
                    var dropNames = regularTable.Columns.Select(c => c.Name).Where(name => name.Length > PERSISTENT_POSTFIX.Length && name.Substring(name.Length - PERSISTENT_POSTFIX.Length) == PERSISTENT_POSTFIX).ToList();
                    // The EntityTypeName column, if it is one of the candidates, is not dropped
                    // inside the loop but recorded here and removed after it, so the
                    // EntityTypeName check passed to MoveDataFromParentProperties stays true for
                    // every other candidate.
                    var hasEntityTypeNameColumn = false;
                    foreach (var nameCandidateForDrop in dropNames)
                    {
                        var columnName = nameCandidateForDrop;
                        // Only columns longer than PERSISTENT_POSTFIX and ending with it are
                        // candidates. Stripping the postfix gives the property name: for a column
                        // named "Price" followed by the postfix, the property looked up is
                        // "Price". The length check means the property name is never empty.
                        var propertyName = columnName.Replace(PERSISTENT_POSTFIX, "");
                        // A candidate with no matching property on the type skips the data moves
                        // and goes straight to removal below.
                        var propertyInfo = type.GetProperty(propertyName);
                        if (propertyInfo != null)
                        {
                            // У текущего типа есть свойство из столбца
                            if (!isBaseTable)
                            {
                                // Этот столбец есть у базовых типов, ищем их по очереди и содержимое текущего столбца переносим, если это необходимо
                                foreach (var baseType in type.GetBaseTypes())
                                {
                                    // Ancestors without their own table are skipped; for each
                                    // tabled ancestor, data is moved only if its table has a
                                    // column with exactly the same name.
                                    if (baseType.HasPhysicalTable())
                                    {
                                        var baseTable = GetSqlAdapter().Tables.Values.FirstOrDefault(t => t.Name == baseType.Name);
                                        var baseColumn = baseTable.Columns.FirstOrDefault(c => c.Name == columnName);
                                        if (baseColumn != null)
                                        {
                                            // The last argument is true only when the ancestor is
                                            // a base-table type and this table still has an
                                            // EntityTypeName column, which is why that column's
                                            // removal is deferred.
                                            MoveDataFromParentProperties(regularTable, columnName, baseTable, baseColumn, baseType.IsEntityTypeBaseTableType() && regularTable.Columns.Any(c => c.Name.ToLower() == "EntityTypeName".ToLower()));
                                        }
                                    }
                                }
                            }

                            // Этот столбец есть у дочерних типов, ищем их по очереди и переносим содержимое текущего столбца
                            foreach (var childType in type.GetChildTypes())
                            {
                                if (childType.HasPhysicalTable())
                                {
                                    // желательно, чтобы дочерние таблицы были созданы до базовых, в итоге данные будут удалены, если даные таблицы находятся в одном юните. 
                                    if (childType.HasPhysicalTable() && !childType.GetBaseTypes(true).Where(ct => ct != type).Any(ct => ct.HasPhysicalTable()))
                                    {
                                        // With the condition above, a child type is skipped when
                                        // none of its base types other than the current type has a
                                        // physical table.
                                        continue; // Если у одного из базовых типов для типа есть таблица, то нам не нужно переносить свойства из текущего типа.
                                    }
                                    // The child's own table is provided first, recursively and
                                    // with dropping allowed, so its columns exist before the
                                    // current column's data is moved into it.
                                    ProvideEntityType(childType, true);
                                    var childTable = GetSqlAdapter().Tables.Values.FirstOrDefault(t => t.Name == childType.Name);
                                    var childColumn = childTable?.Columns.FirstOrDefault(c => c.Name == columnName);
                                    // The child table may not exist even after providing it, hence
                                    // the null-conditional lookup; EntityTypeName is never moved
                                    // into a child table this way.
                                    if (childColumn != null && columnName != "EntityTypeName")
                                    {
                                        MoveDataFromChildProperties(childTable, childColumn.Name, columnName, regularTable);
                                    }
                                }
                            }
                        }

                        // Any other candidate is removed from the database first and then from the
                        // in-memory list, so GetColumnByName still finds it before the removal.
                        if (columnName != "EntityTypeName")
                        {
                            var colForDel = regularTable.GetColumnByName(columnName);
                            GetSqlAdapter().RemoveColumn(colForDel);
                            regularTable.Columns.Remove(colForDel);
                        }
                        else
                        {
                            // Marking it here means the column is removed exactly once after the
                            // loop, whichever position it held among the candidates.
                            hasEntityTypeNameColumn = true;
                        }
                    }

                    // This removal comes after every other candidate has had its data moved, so
                    // those moves still saw the column.
                    if (hasEntityTypeNameColumn)
                    {
                        var entityTypeNameColumn = regularTable.GetColumnByName("EntityTypeName");
                        GetSqlAdapter().RemoveColumn(entityTypeNameColumn);
                        regularTable.Columns.Remove(entityTypeNameColumn);
                    }
                }
            }
            else
            {
                // A new table always starts in the regular schema under the type's name, which is
                // the same name lookup used at the top, so a later call finds this table.
                var newTable = new SqlTable
                {
                    Scheme = REGULAR_SCHEMA,
                    Name = type.Name
                };
                // Every new table gets UID and EntityTypeId, both non-null; unlike the columns
                // added to an existing table, no defaults are set, as the table has no rows yet.
                newTable.Columns = new SqlColumnList
                {
                    new SqlColumn
                    {
                        SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.Uniqueidentifier, 8001, 12, 6, 7).ToUpper(),
                        Name = "UID",
                        DataType = SqlDataTypes.Uniqueidentifier,
                        Nullable = false,
                        Table = newTable
                    },
                    new SqlColumn
                    {
                        SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.Int32, 8001, 12, 6, 7).ToUpper(),
                        DataType = SqlDataTypes.Int32,
                        Name = "EntityTypeId",
                        Nullable = false,
                        Table = newTable
                    }
                };
                // Only base-table types get EntityTypeName and the four audit columns;
                // EntityTypeName here is declared with length 128.
                if (isBaseTable)
                {
                    newTable.Columns.AddRange(new[]
                    {
                        new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 128, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.String,
                            Length = 128,
                            Name = "EntityTypeName",
                            Nullable = false,
                            Table = newTable
                        },
                        new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 50, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.String,
                            Length = 50,
                            Name = "CreatedBy",
                            Nullable = true,
                            Table = newTable
                        },
                        new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.DateTime, 8001, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.DateTime,
                            Name = "CreatedAt",
                            Nullable = true,
                            Table = newTable
                        },
                        new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 50, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.String,
                            Length = 50,
                            Name = "ModifiedBy",
                            Nullable = true,
                            Table = newTable
                        },
                        new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.DateTime, 8001, 12, 6, 7).ToUpper(),
                            DataType = SqlDataTypes.DateTime,
                            Name = "ModifiedAt",
                            Nullable = true,
                            Table = newTable
                        }
                    });
                }

                // The table is created with all of its initial columns in one call, rather than
                // column by column as on the existing-table path.
                GetSqlAdapter().CreateTable(newTable);
                // From here on both paths share regularTable, so the merging steps below work on
                // either the old or the new table.
                regularTable = newTable;
            }

            // A base-table type absorbs ancestors that have no table of their own; the walk over
            // base types stops at the first ancestor that has a physical table or whose name is
            // one of the root type names.
            if (isBaseTable)
            {
                foreach(var baseType in type.GetBaseTypes())
                {
                    // Leaving with break rather than skipping means ancestors above a tabled one
                    // are never merged here, since their columns belong to that ancestor's table.
                    if(baseType.HasPhysicalTable() || DataStructConstants.RootTypeNames.Contains(baseType.Name))
                    {
                        break;
                    }
                    // The ancestor has no physical table of its own, but a table with its name may
                    // still exist; only then is there data to merge.
                    var baseTable = GetSqlAdapter().Tables.Values.FirstOrDefault(t => t.Name == baseType.Name);
                    if (baseTable != null)
                    {
                        // Read-only properties are left out, and array-type properties are
                        // excluded just below, so only stored scalar columns are merged.
                        foreach(var prop in baseType.GetProperties().Where(p => !Meta.ReadOnlyMetaProperty.GetReadOnly(p)))
                        {
                            // A property is merged only if the ancestor's table actually holds its
                            // postfixed column, matched case-insensitively.
                            if (!prop.IsArrayTypeProperty() && baseTable.Columns.Any(c => c.Name.ToLower() == $"{prop.Name}{PERSISTENT_POSTFIX}".ToLower()))
                            {
                                // System properties are not provided again, but their existing
                                // columns still have their data moved in the loop that follows.
                                if (!SystemPropertiesNames.Contains(prop.Name))
                                {
                                    ProvideEntityPropertyInfo(type.GetProperty(prop.Name, true), false, regularTable.Name, null, baseType);
                                }
                                foreach (var childColumn in baseTable.Columns.Where(c => c.Name.ToLower() == $"{prop.Name}{PERSISTENT_POSTFIX}".ToLower()))
                                {
                                    // Data is moved only when this table now has a column with the
                                    // exact same name, for example one just created by
                                    // ProvideEntityPropertyInfo.
                                    var newEntityColumn = regularTable.Columns.FirstOrDefault(nc => nc.Name == childColumn.Name);
                                    if (newEntityColumn != null)
                                    {
                                        MoveDataFromChildProperties(regularTable, newEntityColumn.Name, childColumn.Name, baseTable);
                                    }
                                }
                            }
                        }

                        // Сбрасываем таблицы базовых типов для определения EntityTypeName
                        if (baseTable.Columns.Any(c => c.Name == $"EntityTypeName{PERSISTENT_POSTFIX}"))
                        {
                            // The ancestor table's postfixed EntityTypeName column is the source
                            // here, and it is copied into this table's plain EntityTypeName column
                            // when that column exists.
                            var entityTypeNameColForDel = baseTable.Columns.First(c => c.Name == $"EntityTypeName{PERSISTENT_POSTFIX}");
                            var entityTypeNamColumn = regularTable.Columns.FirstOrDefault(c => c.Name == "EntityTypeName");
                            if (entityTypeNamColumn != null)
                            {
                                MoveDataFromChildProperties(regularTable, entityTypeNamColumn.Name, entityTypeNameColForDel.Name, baseTable);
                            }
                        }
                    }
                }
            }

            // Обрабатка дочерних типов, перенос их свойств в родительский тип.
            foreach(var childType in type.GetChildTypes())
            {
                // The child's data source is the first existing table among the child and its base
                // types, excluding the current type, in the order GetBaseTypesAndSelf returns
                // them; a child with none of these tables is ignored.
                var childTable = childType.GetBaseTypesAndSelf(true).Where(btps => btps != type).
                    Select(btp => GetSqlAdapter().Tables.Values.FirstOrDefault(tv => tv.Name == btp.Name)).
                    FirstOrDefault(t => t != null);
                if (childTable != null)
                {
                    // если есть таблица у родительского типа, иди позже будет зафиксирована у одного из типов
                    if (!childType.GetBaseTypesAndSelf(true).Where(btps => btps != type).Any(ct => ct.HasPhysicalTable()))
                    {

                        // Properties are merged from that table only when none of those types has
                        // a physical table, meaning the table found is just a leftover to be
                        // folded into this one.
                        foreach (var prop in childType.GetProperties().Where(p => !Meta.ReadOnlyMetaProperty.GetReadOnly(p)))
                        {
                            if (!prop.IsArrayTypeProperty() && childTable.Columns.Any(c => c.Name.ToLower() == $"{prop.Name}{PERSISTENT_POSTFIX}".ToLower()))
                            {
                                if (!SystemPropertiesNames.Contains(prop.Name))
                                {
                                    ProvideEntityPropertyInfo(childType.GetProperty(prop.Name, true), false, regularTable.Name, null, childType);
                                }
                                foreach (var childColumn in childTable.Columns.Where(c => c.Name.ToLower() == $"{prop.Name}{PERSISTENT_POSTFIX}".ToLower()))
                                {
                                    var newEntityColumn = regularTable.Columns.FirstOrDefault(nc => nc.Name == childColumn.Name);
                                    if (newEntityColumn != null)
                                    {
                                        // Unlike the ancestor case, data is moved with
                                        // MoveDataFromParentProperties, with the leftover child
                                        // table as the first argument and this table as the
                                        // target.
                                        MoveDataFromParentProperties(childTable, childColumn.Name, regularTable, newEntityColumn, type.IsEntityTypeBaseTableType() && childTable.Columns.Any(c => c.Name.ToLower() == "EntityTypeName".ToLower()));
                                    }
                                }
                            }
                        }
                    }

                    //type справа. Перенос entitytypename
                    if (childTable.Columns.Any(c => c.Name == $"EntityTypeName{PERSISTENT_POSTFIX}"))
                    {
                        // EntityTypeName is copied from the child table whenever it has the
                        // postfixed column, even when the property merge above was skipped because
                        // a tabled type exists.
                        var entityTypeNameColForDel = childTable.Columns.First(c => c.Name == $"EntityTypeName{PERSISTENT_POSTFIX}");
                        var entityTypeNamColumn = regularTable.Columns.FirstOrDefault(c => c.Name == "EntityTypeName");
                        if (entityTypeNamColumn != null)
                        {
                            MoveDataFromChildProperties(regularTable, entityTypeNamColumn.Name, entityTypeNameColForDel.Name, childTable);
                        }
                    }
                }
            }

            // Gathers every property whose column should now live in this table: the type's own
            // properties, those of the untabled ancestors and those of the untabled children.
            var props = new System.Collections.Generic.List<IRuntimePropertyInfo>(type.GetProperties(false));
            if (isBaseTable)
            {
                // Ancestors are added in order until the first one with a physical table; unlike
                // the walk above, root type names do not stop this loop.
                foreach (var baseType in type.GetBaseTypes())
                {
                    if (baseType.HasPhysicalTable())
                    {
                        break;
                    }
                    props.AddRange(baseType.GetProperties(false).Select(p => p));
                }
            }
            foreach(var childType in type.GetChildTypes())
            {
                // A child's properties are added only when none of its base types or itself, apart
                // from the current type, has a physical table, matching the merge condition above.
                if (!childType.GetBaseTypesAndSelf(true).Where(btps => btps != type).Any(ct => ct.HasPhysicalTable()))
                {
                    props.AddRange(childType.GetProperties(false));
                }
            }
            // Array-type properties are skipped, and each remaining property is provided on this
            // table with its declaring type as the owner.
            foreach (var prop in props.Where(p => !p.IsArrayTypeProperty()))
            {
                ProvideEntityPropertyInfo(prop, false, regularTable.Name, null, prop.DeclaringType);
            }


            //Fix Datetime
            var sqlTypeDateTimeName = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.DateTime, 8001, 12, 6, 7).ToUpper();
            // The names are lowered once so the filter below matches CreatedAt and ModifiedAt
            // whatever their case in the table.
            var columnsNamesToFix = new[] { "CreatedAt", "ModifiedAt" }.Select(n => n.ToLower()).ToArray();
            foreach (var column in regularTable.Columns.Where(c => columnsNamesToFix.Contains(c.Name.ToLower())))
            {
                // Script names are uppercased throughout, so a column whose stored type differs
                // from the adapter's current DateTime name, even only in case, is changed in
                // memory and then in the database.
                if(column.SqlDataType != sqlTypeDateTimeName)
                {
                    column.SqlDataType = sqlTypeDateTimeName;
                    GetSqlAdapter().ChangeColumnType(column);
                }
            }
        }
    }
}
