/*
 * Builds the SQL schema for entity types: the column names a type's table holds, its clustered and
 * non-clustered indexes and primary key, and the columns and indexes for its properties.
 * ProvideEntityPropertyInfo sorts each property by kind. For embedded properties it recurses
 * through ProvideEmbeddedPropertyInfo with a longer dotted column prefix, so nested fields become
 * columns in the same table. Reference properties become nullable uniqueidentifier columns. Before
 * checking or adding such a column, the code renames any existing one between its plain name and
 * its PERSISTENT_POSTFIX name, depending on whether the property is calculated. Tables are found
 * in the SQL adapter by entity type name, so they must be registered before these methods run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    public abstract partial class BaseStructureProvider : IStructureProvider
    {
        /// <summary>
        /// Returns the column names stored in a table type's table. These are its own properties,
        /// with embedded ones flattened. A base-table type also gets inherited properties, and
        /// child types add theirs unless another table type lies in between. A type that is neither
        /// kind yields an empty list.
        /// </summary>
        private static List<string> GetPropertiesForTableType(EntityType type)
        {
            if (!type.IsEntityTypeBaseTableType() && !type.IsTableType())
                return new List<string>();

            var isBaseTable = type.IsEntityTypeBaseTableType();
            var properties = type.GetProperties().SelectMany(GetAllPropertiesNamesIncludingEmbedded).ToList();

            if (isBaseTable)
            {
                // Walks the base types in the order GetBaseTypes returns them and stops at the
                // first one with its own physical table, because that type's columns, and those
                // above it, live in that table instead.
                foreach (var bType in type.GetBaseTypes())
                {
                    if (bType.HasPhysicalTable())
                        break;
                    properties
                        .AddRange(bType.GetProperties().SelectMany(GetAllPropertiesNamesIncludingEmbedded)
                            .ToList());
                }
            }

            foreach (var childType in type.GetChildTypes())
            {
                // A child type that has a table-type type between itself and this type is skipped,
                // and scanning goes on with the later children.
                if (!childType.GetBaseTypesAndSelf().Where(bt => bt.GetBaseTypes().Contains(type)).All(bt => !bt.IsTableType()))
                    continue;
                properties.AddRange(childType.GetProperties().SelectMany(GetAllPropertiesNamesIncludingEmbedded).ToList());
            }
            return properties;
        }

        /// <summary>
        /// Flattens a property into dotted names. A plain property gives just its name. An embedded
        /// one recurses into its type's properties and prefixes each result, so an embedded Address
        /// with City and Zip gives "Address.City" and "Address.Zip", and deeper nesting adds more
        /// segments.
        /// </summary>
        public static List<string> GetAllPropertiesNamesIncludingEmbedded(IRuntimePropertyInfo property)
        {
            if (!property.IsEmbeddedProperty())
                return new List<string> { property.Name };

            var prefix = property.Name + ".";
            return property.PropertyType.GetProperties(true).SelectMany(GetAllPropertiesNamesIncludingEmbedded)
                .Select(name => prefix + name).ToList();
        }

        /// <summary>
        /// Calculated properties keep their stored value in a column whose name is the Path plus
        /// PERSISTENT_POSTFIX. Other properties use the bare Path.
        /// </summary>
        public static string GetPropertyColumnName(IRuntimePropertyInfo property)
        {
            return property.Path + (PropertyHelper.IsPropertyCalculatedInAnyClass(property) ? PERSISTENT_POSTFIX : string.Empty);
        }

        private void ProvidePrimaryKeyForEntityType(EntityType type, bool customClusteredIndexExists)
        {
            var isBaseTable = type.IsEntityTypeBaseTableType();
            // The table is matched only by name. First throws if no table of this type's name has
            // been registered yet.
            var table = GetSqlAdapter().Tables.First(pair => pair.Value.Name == type.Name).Value;

            var clusteredIndexPropeties = type.GetClusteredIndex();
            // The clustered index rule is a semicolon-separated list. An empty or missing rule
            // skips the custom index entirely.
            if (!string.IsNullOrEmpty(clusteredIndexPropeties))
            {
                // The ordered dictionary keeps the rule's order, which becomes the column order of
                // the index.
                var indexItems = new OrderedDictionary<IProperty, string>();
                foreach (var rule in clusteredIndexPropeties.Split(';'))
                {
                    var splitPropertyes = rule.SplitAndTrim("-");
                    // Each entry holds a property name and an optional sort order, as in
                    // "Name-Asc;Code-Desc". Names that are not properties of the type are
                    // skipped.
                    if (splitPropertyes.Length > 0 && type.GetProperty(splitPropertyes[0]) != null)
                    {
                        var key = splitPropertyes.Length > 1 ? splitPropertyes[1] : null;
                        // If no order follows a name, it defaults to Asc. Any value other
                        // than "Asc" gives DESC below.
                        if (string.IsNullOrEmpty(key))
                            key = "Asc";
                        indexItems.Add(new CombinedEntityPropertyInfo(type, splitPropertyes[0]), key);
                    }
                }

                var isClusteredIndexUnique = type.GetClusteredIndexUnique();

                var indexItemsForIndex = new List<SqlIndexItem>();
                foreach (var it in indexItems)
                {
                    indexItemsForIndex.Add(new SqlIndexItem()
                    {
                        Column = table.GetColumnByName(it.Key.Path + (PropertyHelper.IsPropertyCalculatedInAnyClass(type.GetProperty(it.Key.Path)) ? PERSISTENT_POSTFIX : "")),
                        Order = it.Value == "Asc" ? IndexOrders.ASC : IndexOrders.DESC
                    });
                }

                // If no name in the rule matched a property, no index is created, even though a
                // rule string was present.
                if (indexItemsForIndex.Any())
                {
                    var indexForIndexes = new SqlIndex
                    {
                        IsClustered = true,
                        IsUnique = isClusteredIndexUnique,
                        Scheme = REGULAR_SCHEMA,
                        Table = table,
                        Name = string.Format("CIX_{1}{0}", type.Name, DALRITOR_PREFIX),
                        Items = indexItemsForIndex
                    };

                    GetSqlAdapter().CreateIndex(indexForIndexes);
                }
            }

            // True when some concrete child type is not a table type itself and has no table-type
            // ancestor deriving from this type. Rows of such a child are then stored in this
            // table.
            var isAnyChildTablePerTypeExists = type.GetChildTypes().Any(ch => !ch.IsAbstractType() && !ch.IsTableType() &&
                                                                          !ch.GetBaseTypes().Where(bt => bt.InheritsFrom(type))
                                                                              .Any(bt => bt.IsTableType()));
            // The EntityTypeId and UID clustered index is created only if the table has no
            // clustered index yet, including one just created from the custom rule above, and the
            // caller reports no custom clustered index.
            if (isAnyChildTablePerTypeExists && !GetSqlAdapter().Indexes.Values.Any(v => v.Table.Name == type.Name && v.IsClustered) &&
                !customClusteredIndexExists)
            {
                var index = new SqlIndex
                {
                    IsClustered = true,
                    IsUnique = true,
                    Scheme = REGULAR_SCHEMA,
                    Table = table,
                    Name = string.Format("CIX_{1}{0}_EntityTypeIdAndUID", type.Name, DALRITOR_PREFIX),
                    Items =
                            {
                                new SqlIndexItem
                                {
                                    Column = table.GetColumnByName("EntityTypeId"),
                                    Order = IndexOrders.ASC
                                },
                                new SqlIndexItem
                                {
                                    Column = table.GetColumnByName("UID"),
                                    Order = IndexOrders.ASC
                                }
                            }
                };
                GetSqlAdapter().CreateIndex(index);
            }
            else
            {
                // This branch also runs when a custom clustered index exists, so EntityTypeId
                // always gets either the clustered pair index or this plain index.
                var index = new SqlIndex
                {
                    IsClustered = false,
                    IsUnique = false,
                    Scheme = REGULAR_SCHEMA,
                    Table = table,
                    Name = string.Format("NCIX_{1}{0}_EntityTypeId", type.Name, DALRITOR_PREFIX),
                    Items =
                            {
                                new SqlIndexItem
                                {
                                    Column = table.GetColumnByName("EntityTypeId"),
                                    Order = IndexOrders.ASC
                                }
                            }
                };

                GetSqlAdapter().CreateIndex(index);
            }

            // Primary keys are keyed by "scheme.name". An existing key for this table is left as
            // it is.
            if (!GetSqlAdapter().PrimaryKeys.ContainsKey(table.Scheme + "." + table.Name))
            {
                var pk = new SqlPrimaryKey
                {
                    Name = string.Format("PK_{0}{1}", DALRITOR_PREFIX, type.Name),
                    Table = table,
                    IsNonClustered = GetSqlAdapter().Indexes.Values.Any(v => v.Table.Name == type.Name && v.IsClustered) || isAnyChildTablePerTypeExists || customClusteredIndexExists,
                    Columns = { table.GetColumnByName("UID") }
                };

                GetSqlAdapter().CreatePrimaryKey(pk);
            }
            // Base tables hold rows of several types, so they also get an index on EntityTypeName.
            if (isBaseTable)
            {
                var index = new SqlIndex
                {
                    IsClustered = false,
                    IsUnique = false,
                    Scheme = REGULAR_SCHEMA,
                    Table = table,
                    Name = string.Format("NCIX_{1}{0}_EntityTypeName", type.Name, DALRITOR_PREFIX),
                    Items =
                            {
                                new SqlIndexItem
                                {
                                    Column = table.GetColumnByName("EntityTypeName"),
                                    Order = IndexOrders.ASC
                                }
                            }
                };
                GetSqlAdapter().CreateIndex(index);
            }
        }

        /// <summary>
        /// Handles calculated-property info for every property first, then handles exactly one
        /// kind. The checks run in order: array, embedded, value entity type, and otherwise
        /// reference, so a property matching several checks is handled only by the first.
        /// </summary>
        private void ProvideEntityPropertyInfo(IRuntimePropertyInfo property, bool provideCalculatedProperties, string tableName, string columnPrefix, EntityType declaringType)
        {
            // A null table name falls back to the property's reflected type, which is the case for
            // a top-level property. Embedded recursion passes the outer table name down.
            var tName = tableName ?? property.ReflectedType.Name;
            ProvideCalculatedPropertyInfo(property, provideCalculatedProperties, tName, columnPrefix, true, null, declaringType);

            if (property.IsArrayTypeProperty())
            {
                ProvideArrayPropertyInfo(property, tName);
                return;
            }

            if (property.IsEmbeddedProperty())
            {
                ProvideEmbeddedPropertyInfo(property, provideCalculatedProperties, tName, columnPrefix, declaringType);
                return;
            }

            if (property.IsPropertyOfValueEntityType())
            {
                ProvideValueTypePropertyInfo(property, tName, columnPrefix, declaringType);
                return;
            }

            ProvideReferancePropertyInfo(property, tName, columnPrefix, declaringType);
        }

        private void ProvidePropertyInfoColumnName(IRuntimePropertyInfo property, string columnPrefix, string tableName,
            EntityType declaringType)
        {
            // Array and embedded properties have no column of their own to rename.
            if (property.IsArrayTypeProperty() || property.IsEmbeddedProperty()) return;

            // Picks the last type in the table type's base-and-self chain that declares the
            // prefixed property, ignoring the object, dictionary and additional system types. It
            // falls back to the passed declaring type.
            var declTypeForThisProperty =
                StructService.GetModel().GetEntityType(tableName).GetBaseTypesAndSelf()
                    .LastOrDefault(bt => bt.GetProperty(columnPrefix + property.Name) != null && bt.Name != OBJECT_TYPE &&
                                         bt.Name != DICTIONARY_TYPE && bt.Name != ADDITIONAL_TYPE);

            var declaringTypeFullName = declTypeForThisProperty != null
                ? declTypeForThisProperty.Name
                : declaringType.Name;

            // A calculated property should use the suffixed column. For example, an existing
            // "Address.City" column is renamed to "Address.City" plus PERSISTENT_POSTFIX.
            // RenameColumn receives the column already carrying its new name, together with the
            // old name.
            if (PropertyHelper.IsPropertyCalculatedInAnyClass(property, declaringTypeFullName, columnPrefix))
            {
                var t = GetSqlAdapter().Tables.First(pair => pair.Value.Name == tableName);
                var tbl = t.Value;

                var columnPersistentName = columnPrefix + property.Name;
                // If there is no column under the old name, there is nothing to rename.
                if (tbl.GetColumnByName(columnPersistentName) == null) return;
                var column = tbl.GetColumnByName(columnPersistentName);
                column.Name = columnPersistentName + PERSISTENT_POSTFIX;

                GetSqlAdapter().RenameColumn(column, columnPersistentName);
            }
            else
            {
                // A property that is not calculated moves back from the suffixed name to the plain
                // prefixed name.
                var t = GetSqlAdapter().Tables.First(pair => pair.Value.Name == tableName);
                var tbl = t.Value;

                var columnPersistentName = columnPrefix + property.Name + PERSISTENT_POSTFIX;
                if (tbl.GetColumnByName(columnPersistentName) == null) return;
                var column = tbl.GetColumnByName(columnPersistentName);
                column.Name = columnPrefix + property.Name;

                GetSqlAdapter().RenameColumn(column, columnPersistentName);
            }
        }

        private void ProvideReferancePropertyInfo(IRuntimePropertyInfo property, string tableName,
            string columnPrefix, EntityType declaringType)
        {
            var propertyPersistentName = property.Name;

            // Renaming first means that a column existing under the other name is reused by the
            // existence check below rather than duplicated.
            ProvidePropertyInfoColumnName(property, columnPrefix, tableName, declaringType);

            var declTypeForThisProperty =
                StructService.GetModel().GetEntityType(tableName).GetBaseTypesAndSelf()
                    .LastOrDefault(bt => bt.GetProperty(columnPrefix + property.Name) != null && bt.Name != OBJECT_TYPE &&
                                         bt.Name != DICTIONARY_TYPE && bt.Name != ADDITIONAL_TYPE);

            var declaringTypeFullName = declTypeForThisProperty != null
                ? declTypeForThisProperty.Name
                : declaringType.Name;

            // A calculated property gets a suffixed column only if
            // IsPropertyProbablyNotCalculatedInAnyClass also holds for it. Otherwise the method
            // returns without creating a column or an index.
            if (PropertyHelper.IsPropertyCalculatedInAnyClass(property, declaringTypeFullName, columnPrefix))
            {
                if (IsPropertyProbablyNotCalculatedInAnyClass(property, declaringTypeFullName, columnPrefix))
                    propertyPersistentName += PERSISTENT_POSTFIX;

                else return;
            }

            var table =
                GetSqlAdapter().Tables.FirstOrDefault(pair => pair.Value.Name == tableName).Value;

            // The column is added both to the in-memory table model and through the adapter, so
            // later lookups such as GetColumnByName in the index step below can find it.
            if (!table.Columns.Any(column => column.Name == columnPrefix + propertyPersistentName))
            {
                var addedColumn = new SqlColumn
                {
                    Name = columnPrefix + propertyPersistentName,
                    Nullable = true,
                    DataType = SqlDataTypes.Uniqueidentifier,
                    SqlDataType =
                        GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.Uniqueidentifier).ToUpper(),
                    Table = table
                };
                table.Columns.Add(addedColumn);
                GetSqlAdapter().CreateColumn(addedColumn);
            }

            // The per-property metadata decides whether a single-column ascending index is wanted.
            if (DataMetaProperty.GetCreateIndex(property))
            {
                var indexName = string.Format(INDEX_PROPERTY_NAME, DALRITOR_SCHEMA,
                    columnPrefix + propertyPersistentName, tableName);


                // A name that is too long is replaced by a mapped name starting with the given
                // prefix, and that mapped name is used as both the index name and the lookup key.
                var indexNameMapped = CreateOrGetMappingIfNameIsLong(indexName, "NCIX_DALRITOR_");

                // The index key has the form "model." + table + "." + name. An index already
                // registered under it is removed, so the index is rebuilt from the current column.
                if (GetSqlAdapter().Indexes.ContainsKey("model." + tableName + "." + indexNameMapped))
                {
                    // do not create same index twice
                    GetSqlAdapter().RemoveIndex(GetSqlAdapter().Indexes["model." + tableName + "." + indexNameMapped]);
                }

                var index = new SqlIndex
                {
                    IsClustered = false,
                    IsUnique = false,
                    Name = indexNameMapped,
                    Scheme = REGULAR_SCHEMA,
                    Table = table,
                    Items =
                        {
                            new SqlIndexItem
                            {
                                Column = table.GetColumnByName(columnPrefix + propertyPersistentName),
                                Order = IndexOrders.ASC
                            }
                        }
                };

                GetSqlAdapter().CreateIndex(index);
            }
        }

        /// <summary>
        /// Extends the column prefix with the property name and a dot, then sends each non-system
        /// field back through ProvideEntityPropertyInfo. All columns stay in the same table with
        /// the same declaring type.
        /// </summary>
        private void ProvideEmbeddedPropertyInfo(IRuntimePropertyInfo property, bool provideCalculatedProperties,
            string tableName, string columnPrefix, EntityType declaringType)
        {
            var embeddedType = property.PropertyType;
            // For example, prefix "" and property "Address" give "Address.", so a field City
            // becomes the column "Address.City", and a further embedded level adds another
            // segment.
            columnPrefix = columnPrefix + property.Name + ".";
            var embeddedProperties =
                embeddedType.GetProperties(true).Where(
                    prop =>
                        !prop.IsSystem() && !SystemPropertiesNames.Contains(prop.Name));

            foreach (var embeddedProperty in embeddedProperties)
            {
                ProvideEntityPropertyInfo(embeddedProperty, provideCalculatedProperties, tableName, columnPrefix, declaringType);
            }
        }
    }
}
