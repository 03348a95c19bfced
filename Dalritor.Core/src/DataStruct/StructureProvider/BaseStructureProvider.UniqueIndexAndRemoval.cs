/*
 * Builds and removes the database objects behind model entity types, always through the SQL
 * adapter returned by GetSqlAdapter. Unique-constraint metadata on a type becomes filtered unique
 * indexes scoped by EntityTypeId. Destroying a type drops its indexes and foreign keys, then its
 * views, its table and any function whose text names it, and then rebuilds the
 * object-to-entity-type view. Static helpers resolve which entity type stands for a property's
 * table. They then test that type and its child types for whether the property is calculated, and
 * that test filters the reference properties returned at the end.
 */
namespace Dalritor.Core.DataStruct.StructureProvider
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Dalritor.Common.Resource.Properties;

    using Extensions;
    using Converters;
    using CustomModel;
    using Helpers;
    using Meta;
    using Core.QueryBuilder;
    using Core.QueryBuilder.Data;
    using Core.QueryBuilder.Interfaces;
    using Core.QueryBuilder.Schema;

    public abstract partial class BaseStructureProvider : IStructureProvider
    {
        /// <summary>
        /// Turns one type's unique-constraint metadata into unique indexes; every failure is logged
        /// instead of thrown, so one bad index does not stop the others or the caller.
        /// </summary>
        private void ProvideUniqueIndexForEntityType(EntityType type)
        {
            string indexData = UniqueConstraintMetaProperty.GetIndexes(type);
            // A type with no unique-constraint metadata creates nothing.
            if (string.IsNullOrEmpty(indexData))
            {
                return;
            }

            var EntityTypeIndexs = EntityPropertyListsConverter.GetIndexes(type, indexData);

            foreach (var index in EntityTypeIndexs)
            {
                // The table is matched by the type name and is fetched again for each index; First
                // throws if the adapter holds no table with that name.
                var table = GetSqlAdapter().Tables.First(pair => pair.Value.Name == type.Name).Value;

                // An index is built only if none of its properties is calculated on this type and
                // each maps to a column; column names are compared with PERSISTENT_POSTFIX
                // stripped, so a column named Code plus that postfix still matches property Code.
                if (index.All(p => !p.IsCalculatedProperty() && table.Columns.Any(c => c.Name.Replace(PERSISTENT_POSTFIX, "") == p.Name)))
                {
                    string schemeName = table.Scheme;

                    try
                    {
                        // The name is NCIX_ plus DALRITOR_PREFIX, the type name and the index
                        // caption. Each column is the property name, plus PERSISTENT_POSTFIX when
                        // the property is calculated in any class. The EntityTypeId condition
                        // makes uniqueness apply only to rows of this type.
                        var sqlIndex = new SqlIndex
                        {
                            IsClustered = false,
                            IsUnique = true,
                            Name = $"NCIX_{DALRITOR_PREFIX}{type.Name}_{index.Caption}",
                            Scheme = schemeName,
                            Table = table,
                            Items = index.Select(property => new SqlIndexItem
                            {
                                Column = table.GetColumnByName(property.Name + (property.IsPropertyCalculatedInAnyClass() ? PERSISTENT_POSTFIX : "")),
                                Order = IndexOrders.ASC
                            }).ToList(),
                            Where = new SqlCondition(new SqlAliasableObject("EntityTypeId"), SqlRelationOperators.Equal, new SqlConstant(type.Id))
                        };

                        // The optional metadata filter is raw SQL, joined with AND to the
                        // EntityTypeId condition.
                        if (!string.IsNullOrEmpty(index.Filter))
                        {
                            sqlIndex.Where.And(new SqlCustomCondition
                            {
                                InnerStatement = new SqlCustomSql(index.Filter)
                            });
                        }

                        // The index must exist before AddIndexProperty stores the violation text
                        // on it as its MS_Description extended property.
                        GetSqlAdapter().CreateIndex(sqlIndex);
                        if (!index.ViolationText.IsNullOrWhiteSpace())
                        {
                            GetSqlAdapter().AddIndexProperty(sqlIndex, "MS_Description", index.ViolationText);
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(Resources.ProvideStructureMessage_UnableToConvertIndexForTypeDueToReason, index.Caption, type.GetCaption(), ex.Message);
                    }

                    // This check runs whether or not creation succeeded and only logs; it reports
                    // string properties whose max length exceeds 200.
                    if (index.Any(prop => prop.PropertyType.SystemType == typeof(string) &&
                                          prop.GetMaxLength() > 200))
                    {
                        Logger.Error(Resources.ProvideStructureMessage_StringColumnsLengthMoreThan200ForIndexInType, index.Caption, type.GetCaption());
                    }
                }
                else
                {
                    // Reached when a property is calculated or has no matching column; the index
                    // is skipped.
                    Logger.Error(Resources.ProvideStructureMessage_UnableToConvertIndexForType, index.Caption, type.GetCaption());
                }
            }
        }

        /// <summary>
        /// Returns true if the resolved type or any child type has the prefixed property calculated
        /// and not saved, or calculated by code; &amp;&amp; binds tighter than ||, so a
        /// code-calculated property counts even when it is saved.
        /// </summary>
        public static bool IsPropertyCalculatedAndNotSaveInAnyClass(IRuntimePropertyInfo property, string declareTypeName, string columnPrefix)
        {
            string tableName;

            // With no name given, a property declared on OBJECT_TYPE, DICTIONARY_TYPE or
            // ADDITIONAL_TYPE is attributed to the last entry of the reflected type's
            // GetBaseTypesAndSelf(true) whose name is none of those three; otherwise the declaring
            // type is used.
            if (string.IsNullOrEmpty(declareTypeName))
            {
                if (property.DeclaringType.Name == OBJECT_TYPE ||
                    property.DeclaringType.Name == DICTIONARY_TYPE ||
                    property.DeclaringType.Name == ADDITIONAL_TYPE)
                {
                    tableName = property.ReflectedType.GetBaseTypesAndSelf(true).Last(cP => cP.Name != OBJECT_TYPE &&
                                           cP.Name != DICTIONARY_TYPE &&
                                           cP.Name != ADDITIONAL_TYPE).Name;
                }
                else
                {
                    tableName = property.DeclaringType.Name;
                }
            }
            else
            {
                tableName = declareTypeName;
            }


            return property.DeclaringType.Model.GetEntityType(tableName).GetChildTypesAndSelf().Any(t => t.GetProperty(columnPrefix + property.Name).IsCalculatedProperty() && !t.GetProperty(columnPrefix + property.Name).IsSaveCalculatedProperty() || t.GetProperty(columnPrefix + property.Name).IsCalculatedByCodeProperty());
        }
        
        /// <summary>
        /// True when at least one type in the resolved hierarchy has the property as a
        /// non-calculated or saved calculated property; false only when every class calculates it
        /// without saving.
        /// </summary>
        public static bool IsPropertyProbablyNotCalculatedInAnyClass(IRuntimePropertyInfo property)
        {
            string tableName;

            if (property.DeclaringType.Name == OBJECT_TYPE ||
                property.DeclaringType.Name == DICTIONARY_TYPE ||
                property.DeclaringType.Name == ADDITIONAL_TYPE)
            {
                tableName = property.ReflectedType.GetBaseTypesAndSelf(true).Last(cP => cP.Name != OBJECT_TYPE &&
                                       cP.Name != DICTIONARY_TYPE &&
                                       cP.Name != ADDITIONAL_TYPE).Name;
            }
            else
            {
                tableName = property.DeclaringType.Name;
            }


            return property.DeclaringType.Model.GetEntityType(tableName).GetChildTypesAndSelf().Any(t => 
            !t.GetProperty(property.Name).IsCalculatedProperty() || 
            t.GetProperty(property.Name).IsSaveCalculatedProperty());
        }


        /// <summary>
        /// Same test with an explicit table name and column prefix; an empty tableName falls back
        /// to resolving it from the property.
        /// </summary>
        protected static bool IsPropertyProbablyNotCalculatedInAnyClass(IRuntimePropertyInfo property, string tableName, string columnPrefix)
        {
            if (string.IsNullOrEmpty(tableName))
            {
                if (property.DeclaringType.Name == OBJECT_TYPE ||
                    property.DeclaringType.Name == DICTIONARY_TYPE ||
                    property.DeclaringType.Name == ADDITIONAL_TYPE)
                {
                    tableName = property.ReflectedType.GetBaseTypesAndSelf(true).Last(cP => cP.Name != OBJECT_TYPE &&
                                           cP.Name != DICTIONARY_TYPE).Name;
                }
                else
                {
                    tableName = property.DeclaringType.Name;
                }
            }

            return property.DeclaringType.Model.GetEntityType(tableName).GetChildTypesAndSelf().Any(t => 
            !t.GetProperty(columnPrefix + property.Name).IsCalculatedProperty() || 
            t.GetProperty(columnPrefix + property.Name).IsSaveCalculatedProperty());
        }

        /// <summary>
        /// Steps run in order: object-to-entity-type view, all views, all functions, then per-type
        /// indexes and foreign keys. Each has its own try/catch that discards the exception, so one
        /// failing step does not keep later ones from running.
        /// </summary>
        public void DropAllAdditionalSqlObjects(IModel model)
        {
            try
            {
                DropAllObjectToEntityTypeView();
            }
            catch (Exception)
            {
            }

            try
            {
                DropAllViews();
            }
            catch (Exception)
            {
            }

            try
            {
                DropAllFunctions();
            }
            catch (Exception)
            {
            }

            // Value entity types are skipped here, as in DestroyEntityType.
            foreach (EntityType type in model.GetEntityTypes().Where(t => !t.IsValueEntityType()))
            {
                try
                {
                    DropAllIndexesAndForeignKeysForType(type, false, new List<SqlUniqueConstraint>());
                }
                catch (Exception)
                {
                }
            }
        }
        public void DestroyEntityType(EntityType type)
        {
            // Value entity types return without touching the database.
            if (type.IsValueEntityType())
                return;
            //удаляем все индексы и уникальные ограничения для данного типа
            DropAllIndexesAndForeignKeysForType(type, true, new List<SqlUniqueConstraint>());

            // Indexes and foreign keys are dropped first, because SQL refuses to drop a table
            // still referenced by a foreign key.
            RemoveTableAndViewsForEntityType(type);

            // The object-to-entity-type view is rebuilt last, after the table is gone.
            CreateAllObjectToEntityTypeView(true);
        }

        private void RemoveTableAndViewsForEntityType(EntityType type)
        {
            //удаляем представления
            if (GetSqlAdapter().Views.ContainsKey("model.v" + type.Name))
            {
                // Views and the table are removed only if their "model." keys exist, so a partly
                // removed type does not fail on these steps.
                GetSqlAdapter().RemoveView(GetSqlAdapter().Views["model.v" + type.Name]);
            }

            if (GetSqlAdapter().Views.ContainsKey("model.v" + type.Name + PERSISTENT_POSTFIX))
            {
                GetSqlAdapter().RemoveView(GetSqlAdapter().Views["model.v" + type.Name + PERSISTENT_POSTFIX]);
            }

            if (GetSqlAdapter().Views.ContainsKey("model.v" + type.Name + FULL_CALC_POSTFIX))
            {
                GetSqlAdapter().RemoveView(GetSqlAdapter().Views["model.v" + type.Name + FULL_CALC_POSTFIX]);
            }

            //удаляем таблицу
            if (GetSqlAdapter().Tables.ContainsKey("model." + type.Name))
            {
                GetSqlAdapter().RemoveTable(GetSqlAdapter().Tables["model." + type.Name]);
            }

            //находим функции которые используют это таблицу и удаляем
            foreach (var func in GetSqlAdapter().Functions.Where(pair => pair.Value.Body.Write(GetSqlAdapter()).Contains(type.Name)).Select(f => f.Value))
            {
                // The match is a substring test on the rendered body, so type Order also matches a
                // function whose text mentions OrderLine.
                GetSqlAdapter().RemoveFunction(func);
            }
        }

        public List<string> GetTableTypesForReferanceProperty(IRuntimePropertyInfo refProp)
        {
            // Uses the property's declaring type.
            return GetTableTypesForReferanceProperty(refProp.DeclaringType);
        }

        /// <summary>
        /// Returns the table names that can hold the type. The first is the first entry in its
        /// base-types-and-self sequence with a physical table. If there is none, it takes each
        /// child table type or entity-type-base-table type that has no base with a physical table.
        /// For example, a tableless type with children A and B owning tables yields [A, B]. The
        /// list may be empty.
        /// </summary>
        protected List<string> GetTableTypesForReferanceProperty(EntityType refPropDeclaringType)
        {
            var list = new List<string>();

            var fistTypeWithTable = refPropDeclaringType.GetBaseTypesAndSelf(true).FirstOrDefault(t => t.HasPhysicalTable());

            if (fistTypeWithTable != null)
            {
                list.Add(fistTypeWithTable.Name);
            }
            else
            {
                var typesWithTable = refPropDeclaringType.GetChildTypes(true).Where(bt => bt.IsTableType() || bt.IsEntityTypeBaseTableType());
                foreach (EntityType typeWithTable in typesWithTable)
                {
                    if (!typeWithTable.GetBaseTypes(true).Any(t => t.HasPhysicalTable()))
                    {
                        list.Add(typeWithTable.Name);
                    }
                }
            }

            return list;
        }

        public IOrderedEnumerable<IRuntimePropertyInfo> GetNonAdditionalPropertiesReferansedDirectlyOnType(EntityType entityType)
        {
            // Keeps references declared on the type that reflects them whose type is entityType
            // itself or, for a type with no base types, a model root type. It drops array
            // properties, properties calculated without saving everywhere, and those declared on
            // additional types, then sorts by name.
            return
                ModelHelper.GetReferences(entityType, true, true, false)
                    .Where(p => p.DeclaringType == p.ReflectedType)
                    .Where(p => p.PropertyType == entityType || !entityType.HasBaseTypes(true) && p.PropertyType.IsModelRootType())
                    .Where(p => IsPropertyProbablyNotCalculatedInAnyClass(p) && !p.IsArrayTypeProperty() && !p.DeclaringType.IsAdditionalEntityType())
                    .OrderBy(p => p.Name);
        }
    }
}
