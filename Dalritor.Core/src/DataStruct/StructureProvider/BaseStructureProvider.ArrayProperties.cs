using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Security.Principal;
using NLog;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    public abstract partial class BaseStructureProvider : IStructureProvider
	{
        /// <summary>
        /// tableName is used only to look up the owning entity's version-control setting; every
        /// table lookup uses arrayNameShort. Columns are provided before keys and indexes because
        /// those refer to UID, the owner id and the _Id2 columns through GetColumnByName, which
        /// returns null for a column not yet in arrayTable.Columns.
        /// </summary>
        private void ProvideArrayPropertyInfo(IRuntimePropertyInfo property, string tableName)
        {
            //
            // Create table
            //
            var arrayName = string.Format("Array_{0}_{1}_{2}", property.Name, property.DeclaringType.Name, property.GetArrayElementType().Name);
            // Every later lookup, key name and index name is built from this returned name rather
            // than from arrayName.
            var arrayNameShort = CreateOrGetMappingIfNameIsLong(arrayName, "Array_");

            // Add primary key for array's table
            var primaryKeyName = "PK_DALRITOR_" + arrayNameShort;
            // The key name is derived from the short table name and then passed through the same
            // mapping, with its own prefix.
            var primaryKeyNameShort = CreateOrGetMappingIfNameIsLong(primaryKeyName, "PK_DALRITOR_");

            // Add clustered index for array's table
            var clusteredIndexName = "CIX_" + arrayNameShort;
            var clusteredIndexNameShort = CreateOrGetMappingIfNameIsLong(clusteredIndexName, "CIX_");
            SqlTable arrayTable;
            // Existence is decided by comparing the short name against each stored table's Name,
            // not by the dictionary key.
            if (GetSqlAdapter().Tables.All(pair => pair.Value.Name != arrayNameShort))
            {
                // Create table in database
                arrayTable = new SqlTable { Name = arrayNameShort, Scheme = DALRITOR_SCHEMA };
                // UID is the row identity and the only primary-key column. It gets a database
                // default from GetDefaultValueForType, so rows can be inserted without supplying
                // it.
                arrayTable.Columns.Add(new SqlColumn
                {
                    Name = "UID",
                    DataType = SqlDataTypes.Uniqueidentifier,
                    Nullable = false,
                    SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.Uniqueidentifier),
                    DefaultValue = GetDefaultValueForType(SqlDataTypes.Uniqueidentifier),
                    Table = arrayTable
                });

                // The owner id column, e.g. "Order_Id1", is the leading column of the clustered
                // index and of the first non-clustered index built below.
                arrayTable.Columns.Add(new SqlColumn
                {
                    Name = $"{property.DeclaringType.Name}_Id1",
                    DataType = SqlDataTypes.Uniqueidentifier,
                    Nullable = false,
                    SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.Uniqueidentifier),
                    Table = arrayTable
                });

                arrayTable.Columns.Add(new SqlColumn
                {
                    SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.DateTime).ToUpper(),
                    DataType = SqlDataTypes.DateTime,
                    Name = "CreatedAt",
                    Nullable = true,
                    Table = arrayTable
                });

                arrayTable.Columns.Add(new SqlColumn
                {
                    Name = "CreatedBy",
                    SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 50).ToUpper(),
                    DataType = SqlDataTypes.String,
                    Length = 50,
                    Table = arrayTable
                });

                // ModifiedAt and ModifiedBy are added only when the element type is an additional
                // entity; other element types get only CreatedAt and CreatedBy.
                if (property.GetArrayElementType().IsAdditionalEntityType())
                {
                    arrayTable.Columns.Add(new SqlColumn
                    {
                        SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.DateTime).ToUpper(),
                        DataType = SqlDataTypes.DateTime,
                        Name = "ModifiedAt",
                        Nullable = true,
                        Table = arrayTable
                    });

                    arrayTable.Columns.Add(new SqlColumn
                    {
                        Name = "ModifiedBy",
                        SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 50).ToUpper(),
                        DataType = SqlDataTypes.String,
                        Length = 50,
                        Table = arrayTable
                    });
                }

                // The table is created before the primary key because the key refers to the
                // table's UID column.
                GetSqlAdapter().CreateTable(arrayTable);

                //
                // Create primary key
                //
                var pk = new SqlPrimaryKey
                {
                    Table = arrayTable,
                    Name = primaryKeyNameShort,
                    Columns =
                    {
                        arrayTable.GetColumnByName("UID")
                    }
                };

                // This first key uses default clustering. The key-rebuild code below drops it
                // again and re-creates it as non-clustered, so new and existing tables end up with
                // the same shape.
                GetSqlAdapter().CreatePrimaryKey(pk);

                //
                // Clustered index is created at the end of the method
                //
            }
            else
            {
                //
                // Update table
                //
                arrayTable = GetSqlAdapter().Tables.First(t => t.Value.Name == arrayNameShort).Value;

                // Missing audit columns are detected by case-insensitive name comparison and added
                // as nullable, so existing rows can hold NULL in them.
                if (arrayTable.Columns.All(row => row.Name.ToLower() != "createdby"))
                {
                    var column = new SqlColumn
                    {
                        SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 50).ToUpper(),
                        DataType = SqlDataTypes.String,
                        Length = 50,
                        Name = "CreatedBy",
                        Nullable = true,
                        Table = arrayTable
                    };
                    // The column goes into the in-memory table as well as the database, so the
                    // GetColumnByName checks later in this run see it.
                    arrayTable.Columns.Add(column);
                    GetSqlAdapter().CreateColumn(column);
                }

                if (arrayTable.Columns.All(row => row.Name.ToLower() != "createdat"))
                {
                    var column = new SqlColumn
                    {
                        SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.DateTime).ToUpper(),
                        DataType = SqlDataTypes.DateTime,
                        Name = "CreatedAt",
                        Nullable = true,
                        Table = arrayTable
                    };
                    arrayTable.Columns.Add(column);
                    GetSqlAdapter().CreateColumn(column);
                }

                // The Modified columns are added only for additional-entity element types, the
                // same rule the create branch uses.
                if (property.GetArrayElementType().IsAdditionalEntityType())
                {
                    if (arrayTable.Columns.All(row => row.Name.ToLower() != "modifiedby"))
                    {
                        var column = new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.String, 50).ToUpper(),
                            DataType = SqlDataTypes.String,
                            Length = 50,
                            Name = "ModifiedBy",
                            Nullable = true,
                            Table = arrayTable
                        };
                        arrayTable.Columns.Add(column);
                        GetSqlAdapter().CreateColumn(column);
                    }

                    if (arrayTable.Columns.All(row => row.Name.ToLower() != "modifiedat"))
                    {
                        var column = new SqlColumn
                        {
                            SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.DateTime).ToUpper(),
                            DataType = SqlDataTypes.DateTime,
                            Name = "ModifiedAt",
                            Nullable = true,
                            Table = arrayTable
                        };
                        arrayTable.Columns.Add(column);
                        GetSqlAdapter().CreateColumn(column);
                    }
                }
            }

            // Element columns depend on the element kind. Value entities get one "Value" column,
            // additional entities get a column per property, and any other element type is treated
            // as a related entity referenced through an _Id2 column.
            if (!property.GetArrayElementType().IsAdditionalEntityType())
            {
                // Embedded values
                if (property.GetArrayElementType().IsValueEntityType())
                {
                    if (arrayTable.GetColumnByName("Value") == null)
                    {
                        // Type, precision, scale and length are taken from the array property
                        // itself, not from an element property, so the single "Value" column
                        // follows the property's declared settings.
                        var sqlType = GetSqlFieldType(property);
                        var precision = property.GetPrecision();
                        var scale = property.GetScale();
                        var length = property.GetMaxLength();

                        var column = new SqlColumn
                        {
                            Name = "Value",
                            Nullable = true,
                            DataType = GetSqlAdapter().GetTypeFromName(sqlType),
                            SqlDataType = sqlType.ToUpper(),
                            Length = length,
                            Precision = precision,
                            Scale = scale,
                            Table = arrayTable
                        };

                        arrayTable.Columns.Add(column);
                        GetSqlAdapter().CreateColumn(column);
                    }
                }
                else if (arrayTable.GetColumnByName(property.GetArrayElementType().Name + "_Id2") == null) // Related Entity
                {
                    var column = new SqlColumn
                    {
                        Name = property.GetArrayElementType().Name + "_Id2",
                        Nullable = true,
                        DataType = SqlDataTypes.Uniqueidentifier,
                        SqlDataType = GetSqlAdapter().GetScriptNameForSqlType(SqlDataTypes.Uniqueidentifier),
                        Table = arrayTable
                    };

                    arrayTable.Columns.Add(column);
                    GetSqlAdapter().CreateColumn(column);
                }
            }
            else
            {
                // Provide array embedded property
                var properties = property.GetArrayElementType().GetProperties(true).Where(p => !SystemPropertiesNames.Contains(p.Name));
                foreach (var prop in properties)
                {
                    if (!prop.IsEmbeddedProperty())
                    {
                        // This runs before the existence check. A column already stored under the
                        // plain name or the persistent-postfix name is first renamed to match the
                        // property's current calculated state, so the check below finds it instead
                        // of adding a second column.
                        ProvideEmbeddedArrayPropertyInfoColumnName(prop, "", arrayNameShort);
                        var sqlType = GetSqlFieldType(prop);
                        var precision = prop.GetPrecision();
                        var scale = prop.GetScale();
                        var length = prop.GetMaxLength();

						// It is not Calculated Field or it is Persistant Calculated Field - save it in DB
                        if (!prop.IsCalculatedProperty() || prop.IsSaveCalculatedProperty())
						{
							// A saved calculated property uses its name plus PERSISTENT_POSTFIX,
							// so a saved calculated Total and a plain Total map to different
							// columns.
							var propName = !prop.IsSaveCalculatedProperty() ? prop.Name : prop.Name + PERSISTENT_POSTFIX;
							// Column does not exist in DB
							if (arrayTable.GetColumnByName(propName) == null) 
							{
								var column = new SqlColumn
								{
									Name = propName,
									Nullable = true,
									DataType = GetSqlAdapter().GetTypeFromName(sqlType),
									SqlDataType = sqlType.ToUpper(),
									Length = length,
									Precision = precision,
									Scale = scale,
									Table = arrayTable
								};

								arrayTable.Columns.Add(column);
								GetSqlAdapter().CreateColumn(column);
							}
						}
                    }
                    else
                    {
                        // Embedded properties are flattened into this same table under dotted
                        // column names; the prefix starts empty at this level.
                        ProvideArrayEmbeddedPropertyInfo(arrayNameShort, prop, "");
                    }
                }
            }

            // Stays true only if both key blocks below finish without a SqlException, and the
            // clustered index is built only in that case.
            var alteringIndexes = true;
            try
            {
                // Change tracking is switched off before the primary key is dropped, because SQL
                // Server will not drop the primary key of a change-tracked table.
                DisableChangeTrackingOnTableCommand(DALRITOR_SCHEMA, arrayNameShort);

                // Adapter keys use the form "schema.table" or "schema.table.index", lowercased as
                // "dalritor.".
                if (GetSqlAdapter().PrimaryKeys.ContainsKey("dalritor." + arrayNameShort))
                {
                    GetSqlAdapter().RemovePrimaryKey(GetSqlAdapter().PrimaryKeys["dalritor." + arrayNameShort]);
                }
                
                // The current clustered index is dropped as well, so that it can be rebuilt after
                // the primary key is re-created.
                if (GetSqlAdapter().Indexes.ContainsKey("dalritor." + arrayNameShort + "." + clusteredIndexNameShort))
                {
                    GetSqlAdapter().RemoveIndex(GetSqlAdapter().Indexes["dalritor." + arrayNameShort + "." + clusteredIndexNameShort]);
                }

                // "CIX_DALRITOR_" and "PK_Dalritor_" are index names from an older naming scheme. They are
                // removed so they do not sit alongside the current ones.
                if (GetSqlAdapter().Indexes.ContainsKey("dalritor." + arrayNameShort + ".CIX_DALRITOR_"))
                {
                    GetSqlAdapter().RemoveIndex(GetSqlAdapter().Indexes["dalritor." + arrayNameShort + ".CIX_DALRITOR_"]);
                }
                var oldPrimaryKeyName = "PK_Dalritor_" + arrayNameShort;
                // The old-style key name is looked up only when its length is within
                // GetSqlNameMaxLength(); longer names are not checked.
                if (oldPrimaryKeyName.Length <= GetSqlNameMaxLength() && GetSqlAdapter().Indexes.ContainsKey("dalritor." + arrayNameShort + "." + oldPrimaryKeyName))
                {
                    GetSqlAdapter().RemoveIndex(GetSqlAdapter().Indexes["dalritor." + arrayNameShort + "." + oldPrimaryKeyName]);
                }
            }
            catch (SqlException exception)
            {
                // The error is logged with the table name and message, and alteringIndexes is
                // cleared. The method then continues, so the primary-key block still runs.
                // Exceptions other than SqlException are not caught here.
                Logger.Error(Resources.ProvideStructureMessage_UnableToDeleteOldPrimaryKeyInTableDueToReason, arrayNameShort,
                    exception.Message);
                alteringIndexes = false;
            }
            // This block runs whatever the outcome of the drop block above.
            try
            {
                //
                // Create primary key
                //
                var pk = new SqlPrimaryKey
                {
                    Table = arrayTable,
                    Name = primaryKeyNameShort,
                    IsNonClustered = true,
                    Columns =
                    {
                        arrayTable.GetColumnByName("UID")
                    }
                };

                // The key is non-clustered so that the clustered index below can lead with the
                // owner id column, since a table holds only one clustered index.
                GetSqlAdapter().CreatePrimaryKey(pk);

                // Version control is read from the owning entity type found by tableName. Change
                // tracking is turned back on only when that type has it, now that a primary key
                // exists again; otherwise it stays off.
                if (StructService.GetModel().GetEntityType(tableName).GetVersionControl())
                {
                    EnableChangeTrackingOnTableCommand(DALRITOR_SCHEMA, arrayNameShort);
                }
                else
                {
                    DisableChangeTrackingOnTableCommand(DALRITOR_SCHEMA, arrayNameShort);
                }
            }
            catch (SqlException exception)
            {
                // A failure here also skips the clustered index, but the non-clustered indexes
                // after it are still attempted.
                Logger.Error(Resources.ProvideStructureMessage_UnableToCreateNewPrimaryKeyInTableDueToReason, arrayNameShort,
                    exception.Message);
                alteringIndexes = false;
            }

            if (alteringIndexes)
            {
                // Related-entity tables cluster on owner _Id1 ascending and then element _Id2.
                // Value and additional-entity tables have no _Id2 column, so they use UID as the
                // second column.
                if (!property.GetArrayElementType().IsAdditionalEntityType() && !property.GetArrayElementType().IsValueEntityType())
                {
                    var clusteredIndex = new SqlIndex
                    {
                        IsClustered = true,
                        IsUnique = false,
                        Name = clusteredIndexNameShort,
                        Table = arrayTable,
                        Scheme = DALRITOR_SCHEMA,
                        Items =
                            {
                                new SqlIndexItem
                                {
                                    Column = arrayTable.GetColumnByName($"{property.DeclaringType.Name}_Id1"),
                                    Order = IndexOrders.ASC
                                },
                                new SqlIndexItem
                                {
                                    Column = arrayTable.GetColumnByName($"{property.GetArrayElementType().Name}_Id2")
                                }
                            }
                    };

                    GetSqlAdapter().CreateIndex(clusteredIndex);
                }
                else
                {
                    var clusteredIndex = new SqlIndex
                    {
                        IsClustered = true,
                        IsUnique = false,
                        Name = clusteredIndexNameShort,
                        Table = arrayTable,
                        Scheme = DALRITOR_SCHEMA,
                        Items =
                            {
                                new SqlIndexItem
                                {
                                    Column = arrayTable.GetColumnByName($"{property.DeclaringType.Name}_Id1"),
                                    Order = IndexOrders.ASC
                                },
                                new SqlIndexItem
                                {
                                    Column = arrayTable.GetColumnByName("UID")
                                }
                            }
                    };

                    GetSqlAdapter().CreateIndex(clusteredIndex);
                }
            }


            // The index name is filled into the INDEX_PROPERTY_NAME pattern from the owner id
            // column, REGULAR_SCHEMA and the declaring type name, and is then shortened under the
            // NCIX_DALRITOR_ prefix.
            var indexName = string.Format(INDEX_PROPERTY_NAME, $"{property.DeclaringType.Name}_Id1", REGULAR_SCHEMA,
                property.DeclaringType.Name);
            var indexNameShort = CreateOrGetMappingIfNameIsLong(indexName, "NCIX_DALRITOR_");
            // The index is rebuilt on every run instead of being kept, so any stored definition is
            // replaced by the one built below.
            if (GetSqlAdapter().Indexes.ContainsKey("dalritor." + arrayNameShort + "." + indexNameShort))
            {
                GetSqlAdapter().RemoveIndex(GetSqlAdapter().Indexes["dalritor." + arrayNameShort + "." + indexNameShort]);
            }

            var nonClusteredIndex = new SqlIndex
            {
                IsClustered = false,
                IsUnique = false,
                Name = indexNameShort,
                Scheme = DALRITOR_SCHEMA,
                Table = arrayTable,
                Items =
                    {
                        new SqlIndexItem
                        {
                            Column = arrayTable.GetColumnByName($"{property.DeclaringType.Name}_Id1"),
                            Order = IndexOrders.ASC
                        }
                    }
            };

            // This index is created outside the try blocks, so a SqlException raised here goes up
            // to the caller.
            GetSqlAdapter().CreateIndex(nonClusteredIndex);

            // Additional-entity tables have no _Id2 column, so the second lookup index is skipped
            // for them. Value tables have no _Id2 column either, so they skip it too.
            if (property.GetArrayElementType().IsAdditionalEntityType() || property.GetArrayElementType().IsValueEntityType())
            {
                return;
            }

            // The second lookup index, on the element's _Id2 column, reaches this point only for
            // related-entity arrays and is dropped and rebuilt the same way as the first.
            indexName = string.Format(INDEX_PROPERTY_NAME, $"{property.GetArrayElementType().Name}_Id2", REGULAR_SCHEMA,
                property.DeclaringType.Name);
            indexNameShort = CreateOrGetMappingIfNameIsLong(indexName, "NCIX_DALRITOR_");
            if (GetSqlAdapter().Indexes.ContainsKey("dalritor." + arrayNameShort + "." + indexNameShort))
            {
                GetSqlAdapter().RemoveIndex(GetSqlAdapter().Indexes["dalritor." + arrayNameShort + "." + indexNameShort]);
            }

            nonClusteredIndex = new SqlIndex
            {
                IsClustered = false,
                IsUnique = false,
                Name = indexNameShort,
                Scheme = DALRITOR_SCHEMA,
                Table = arrayTable,
                Items =
                    {
                        new SqlIndexItem
                        {
                            Column = arrayTable.GetColumnByName($"{property.GetArrayElementType().Name}_Id2"),
                            Order = IndexOrders.ASC
                        }
                    }
            };

            GetSqlAdapter().CreateIndex(nonClusteredIndex);
        }

        /// <summary>
        /// Adds the columns for one embedded property of an array table, recursing into nested
        /// embedded properties. columnPrefix builds up dotted names: a top-level Address turns
        /// prefix "" into "Address.", a nested Geo gives "Address.Geo.", and its Lat property maps
        /// to column "Address.Geo.Lat". The table must already be in the adapter's Tables, or First
        /// throws.
        /// </summary>
        private void ProvideArrayEmbeddedPropertyInfo(string arrayNameShort, IRuntimePropertyInfo embProperty, string columnPrefix)
        {
            var arrayTable = GetSqlAdapter().Tables.First(t => t.Value.Name == arrayNameShort).Value;
            columnPrefix = columnPrefix + embProperty.Name + ".";
            var properties = embProperty.PropertyType.GetProperties(true).Where(p => !SystemPropertiesNames.Contains(p.Name));
            foreach (var prop in properties)
            {
                if (!prop.IsEmbeddedProperty())
                {
                    ProvideEmbeddedArrayPropertyInfoColumnName(prop, columnPrefix, arrayNameShort);
                    
                    // The same rule as at the top level applies: only non-calculated properties
                    // and saved calculated properties get a column.
                    if (!prop.IsCalculatedProperty() || prop.IsSaveCalculatedProperty())
					{

						var sqlType = GetSqlFieldType(prop);
						var precision = prop.GetPrecision();
						var scale = prop.GetScale();
						var length = prop.GetMaxLength();
						// !prop.IsSaveCalculatedProperty() - true - old behaivour
						// !prop.IsSaveCalculatedProperty() - false - column name = column name + "_Persistent"
						var propName = !prop.IsSaveCalculatedProperty() ? columnPrefix + prop.Name : columnPrefix + prop.Name + PERSISTENT_POSTFIX;
						if (arrayTable.GetColumnByName(propName) == null)
						{
							var column = new SqlColumn
							{
								Name = propName,
								Nullable = true,
								DataType = GetSqlAdapter().GetTypeFromName(sqlType),
								SqlDataType = sqlType.ToUpper(),
								Length = length,
								Precision = precision,
								Scale = scale,
								Table = arrayTable
							};
							arrayTable.Columns.Add(column);
							GetSqlAdapter().CreateColumn(column);
						}
					}
					else if (arrayTable.GetColumnByName(columnPrefix + prop.Name) != null)
					{
						var scColumn = arrayTable.GetColumnByName(columnPrefix + prop.Name);
						GetSqlAdapter().RemoveColumn(scColumn);
						arrayTable.Columns.Remove(scColumn);
					}
                }
                else
                {
                    ProvideArrayEmbeddedPropertyInfo(arrayNameShort, prop, columnPrefix);
                }
            }
        }

        /// <summary>
        /// Keeps a property's column name in line with whether the property is calculated, renaming
        /// the column rather than dropping it so its stored data is kept. Array and embedded
        /// properties are ignored. A calculated property moves a plain column to the name plus
        /// PERSISTENT_POSTFIX; a non-calculated one moves a postfixed column back to the plain
        /// name. If no such column exists, nothing changes.
        /// </summary>
        private void ProvideEmbeddedArrayPropertyInfoColumnName(IRuntimePropertyInfo property, string columnPrefix, string tableName)
        {
            if (property.IsArrayTypeProperty() || property.IsEmbeddedProperty()) return;
            if (property.IsCalculatedProperty())
            {
                var arrayTable = GetSqlAdapter().Tables.First(t => t.Value.Name == tableName).Value;
                var columnName = columnPrefix + property.Name;
                if (arrayTable.GetColumnByName(columnName) == null)
                {
                    return;
                }
                var col = arrayTable.GetColumnByName(columnName);
                // The column's Name is set to the new name before RenameColumn is called, and the
                // old name is passed as the second argument.
                col.Name = columnName + PERSISTENT_POSTFIX;
                GetSqlAdapter().RenameColumn(col, columnName);
            }
            else
            {
                var arrayTable = GetSqlAdapter().Tables.First(pair => pair.Value.Name == tableName).Value;
                var columnName = columnPrefix + property.Name + PERSISTENT_POSTFIX;
                if (arrayTable.GetColumnByName(columnName) == null)
                {
                    return;
                }
                var col = arrayTable.GetColumnByName(columnName);
                // Example: a Total column stored as "Total" plus PERSISTENT_POSTFIX is renamed to
                // "Total" once the property is no longer calculated.
                col.Name = columnPrefix + property.Name;
                GetSqlAdapter().RenameColumn(col, columnName);
            }
        }
    }
}
