/*
 * Turns entity properties into SQL: a view column expression for a calculated property, the stored
 * table column for a value-type property, and the uppercase SQL type string that both rely on.
 * ProvideCalculatedPropertyForView walks the queried type and its descendants and sorts each
 * concrete type into one of two groups: types that read the stored persistent column, and types
 * that compute a parsed pattern expression. It then emits NULL, a single expression, or a CASE on
 * EntityTypeId over the groups. Expressions go through the calculation-to-SQL translator with a
 * formatter context; ProvideRecursiveFunctionParameters fills in argument lists for the recursive
 * calls that translation collects, and ResolveOrderByProblems adjusts subqueries.
 * ProvideValueTypePropertyInfo creates, retypes or drops the persistent column, and
 * GetSqlFieldType supplies the type used for casts, columns and function parameters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using NLog;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    public abstract partial class BaseStructureProvider : IStructureProvider
    {
        /// <summary>
        /// Сформировать колонку для вычисляемого свойства
        /// </summary>
        /// <param name="property">Вычисляемое свойство</param>
        /// <param name="tableName">Имя типа</param>
        public SqlStatement ProvideCalculatedPropertyForView(IRuntimePropertyInfo property, string tableName,
                                                             string columnPrefix, SqlSelectQuery query, string mainTableAlias,
                                                             BaseQueryStructureElement aliases,
                                                             List<IRuntimePropertyInfo> propertiesInProviding,
                                                             bool inserValueIntoQuery = true,
                                                             bool useSavedValues = true, string additionalColumnPrefix = "")
        {
            // A null result means no column was produced; the array check and every translation
            // failure below exit this way.
            if (MetaPropertyHelper.IsArrayTypeProperty(property))
            {
                return null;
            }

            // tableName is resolved to the queried entity type. It and each of its non-abstract
            // descendants is then classified as computing the value or reading it from storage.
            var entityType = StructService.GetModel().GetEntityType(tableName);

            //возможное выражение в виде того, через что может быть определено свойство calculables может быть совершенно разным в разных даже дочерних классах. tableName - это имя типа. columnPrefix - это имя св-та для имени поля без системного имени.  
            var expessions = new Dictionary<string, List<EntityType>>();
            // typeExpression maps each computing type to its parsed expression.
            // possibleExpressions keeps one parsed Expression per distinct expression text, and
            // later steps look expressions up there by that text. typeCaseValue collects the types
            // whose value is read from the persistent column.
            var typeExpression = new Dictionary<EntityType, Expression>();
            var possibleExpressions = new Dictionary<string, Expression>();
            var typeCaseValue = new List<EntityType>();
            // Only one entry is ever added here, for the queried type, after the grouping below is
            // complete.
            var expressionContainer = new Dictionary<EntityType, Dictionary<string, List<EntityType>>>();

            foreach (var childType in entityType.GetChildTypesAndSelf())
            {
                //Если такого поля нет, или поле тут не вычисляется (EntityValue), то добавим в корзину
                var p = childType.GetProperty(columnPrefix + property.Name);
                // p is looked up with the prefix, so for a nested property the pattern and flags
                // come from the prefixed property of each child type.
                var pattern = PatternMetaProperty.GetPattern(p);
                var usePattern = PatternMetaProperty.GetUsePattern(p);
                var saveCalculatedValue = PatternMetaProperty.GetSaveCalculatedValue(p);

                //или это класс в котором можно вычислить это свойство или нет, но значения для него сохраняются
                //(может быть нет выражения, потому что можно только хранить по дефолту, а вычислять в другом месте, что-бы не делать это на клиенте)
                if (SystemInfoMetaProperty.GetIsAbstractBool(childType))
                {
                    // Abstract types go into neither typeExpression nor typeCaseValue, so the
                    // grouping loop below skips them and they never get a CASE branch.
                    continue;
                }

                // A type computes the value in SQL only if it has a non-empty pattern with pattern
                // use enabled, and it must not be the case that it saves its calculated value
                // while useSavedValues is true. A saving type under useSavedValues falls through
                // and reads the stored column instead.
                if (!string.IsNullOrEmpty(pattern) && usePattern && !(saveCalculatedValue && useSavedValues))
                {
                    try
                    {
                        // A type with a pattern whose property is not marked as calculated still
                        // reads the stored value.
                        if (!p.IsCalculatedProperty())
                        {
                            typeCaseValue.Add(childType);
                            continue;
                        }
                        Expression expr;
                        // The cache is read by the raw pattern text but filled under the parsed
                        // expression's text. A repeated pattern is therefore parsed again unless
                        // both texts match.
                        if (possibleExpressions.ContainsKey(pattern))
                        {
                            expr = possibleExpressions[pattern];
                        }
                        else
                        {
                            expr = _expressionParsing.Parse(pattern);
                            if (!possibleExpressions.ContainsKey(expr.ToString()))
                                possibleExpressions.Add(expr.ToString(), expr);
                        }
                        if (expessions.Keys.Contains(expr.ToString()))
                        {
                            expessions[expr.ToString()].Add(childType);
                        }
                        else
                        {
                            expessions.Add(expr.ToString(), new List<EntityType>() { childType });
                        }
                        typeExpression.Add(childType, expr);
                        continue;
                    }
                    catch
                    {
                        // Any parse or lookup failure abandons the whole column: nothing is added
                        // to the query and the caller gets null.
                        return null;
                    }
                }
                // Types with no pattern, with pattern use disabled, or that use saved values end
                // up here and read the persistent column.
                typeCaseValue.Add(childType);
            }

            var lastEntityType = entityType;

            // Key is the expression text, or "@" for the persistent-column group; value is the
            // list of types using that source, with the queried type added first when it is
            // concrete.
            var typeExpressionContainer = new Dictionary<string, List<EntityType>>();
            //добавим как возможный вариант, если текущий тип фигурирует в возможных вариантах.
            if (typeCaseValue.Contains(lastEntityType) || typeExpression.ContainsKey(lastEntityType))
            {
                // The queried type starts the "@" group if it reads storage, otherwise it starts
                // the group under its own expression text.
                typeExpressionContainer.Add(!typeCaseValue.Contains(lastEntityType) ? typeExpression[lastEntityType].ToString() : "@", new List<EntityType>() { lastEntityType });
            }

            // Descendants that are in neither list (abstract types) are skipped. The rest join "@"
            // or the group of their expression text, so types with the same formula share one
            // group.
            foreach (var item in lastEntityType.GetChildTypes(true))
            {
                if (!typeCaseValue.Contains(item) && !typeExpression.ContainsKey(item))
                {
                    continue;
                }
                if (typeCaseValue.Contains(item))
                {
                    if (typeExpressionContainer.ContainsKey("@"))
                    {
                        typeExpressionContainer["@"].Add(item);
                    }
                    else
                    {
                        typeExpressionContainer.Add("@", new List<EntityType>() { item });
                    }
                    continue;
                }
                if (typeExpressionContainer.ContainsKey(typeExpression[item].ToString()))
                {
                    typeExpressionContainer[typeExpression[item].ToString()].Add(item);
                }
                else
                {
                    typeExpressionContainer.Add(typeExpression[item].ToString(), new List<EntityType>() { item });
                }
            }

            // No concrete type in the hierarchy: the view column is a NULL cast to the property's
            // SQL type so that its type stays defined, while the caller receives a bare NULL
            // constant.
            if (typeExpressionContainer.Keys.Count == 0)
            {
                var resultSqlType = GetSqlFieldType(property);
                if (inserValueIntoQuery)
                    query.Columns.Add(
                        new SqlAliasableObject(new SqlCastFunction()
                        {
                            SqlObject = new SqlConstant(null),
                            Type = resultSqlType.ToUpper()
                        }, additionalColumnPrefix + columnPrefix + property.Name));
                return new SqlConstant(null);
            }
            // One group means every concrete type uses the same source, so no CASE on the type id
            // is needed.
            if (typeExpressionContainer.Keys.Count == 1)
            {
                var type = lastEntityType;
                // Every type reads storage: the view selects the persistent column and aliases it
                // with the plain property name, so the postfix is hidden.
                if (typeExpressionContainer.First().Key == "@")
                {
                    if (inserValueIntoQuery)
                        query.Columns.Add(new SqlAliasableObject(
                        new[] { mainTableAlias, additionalColumnPrefix + columnPrefix + property.Name + PERSISTENT_POSTFIX },
                        additionalColumnPrefix + columnPrefix + property.Name));
                    return new SqlAliasableObject(new[] { mainTableAlias, additionalColumnPrefix + columnPrefix + property.Name + PERSISTENT_POSTFIX });
                }
                var expr = possibleExpressions[typeExpressionContainer.First().Key];
                // columnPrefix is expected to end with one separator character, and dropping that
                // character names the owning property. For example, a prefix "Addr_" gives
                // property "Addr", and that property's type becomes the function type; with no
                // prefix the queried type itself is used.
                var functionType = string.IsNullOrEmpty(columnPrefix)
                                       ? type
                                       : type.GetProperty(columnPrefix.Substring(0, columnPrefix.Length - 1)).PropertyType;
                bool result;
                Type outPropertyType;
                // MainType is the common type of all types in the single group, narrowed through
                // the prefixed property in the same way as FunctionType.
                var mainType = string.IsNullOrEmpty(columnPrefix)
                                       ? typeExpressionContainer.First().Value.GetCommonType()
                                       : typeExpressionContainer.First().Value.GetCommonType().GetProperty(columnPrefix.Substring(0, columnPrefix.Length - 1)).PropertyType;
                // Views and functions are disabled so the formula is inlined into this select. UID
                // is read from the main alias. RecursiveFunctions collects recursive function
                // calls made during translation so their arguments can be filled in afterwards.
                var context = new CalculationFormatterContext(GetSqlAdapter(), null,
                                                              _systemSettings, this)
                {
                    Aliases = aliases,
                    ColumnPrefix = columnPrefix,
                    FunctionType = functionType,
                    MainType = mainType,
                    MainAlias = mainTableAlias,
                    SelectQuery = query,
                    UseViews = false,
                    ProvidingProperties = propertiesInProviding,
                    UidParameter = new SqlAliasableObject(new[] { mainTableAlias, "UID" }),
                    AllGeneratedParameters = new List<SqlStoredProcedureParameter>(),
                    RecursiveFunctions = new List<SqlFunctionRecursiveCall>(),
                    UseFunctions = false,
                    UseSavedValues = useSavedValues
                };

                // result is false when the formula cannot be expressed in SQL; the property then
                // yields no column.
                var expression = _calculationToSql.ExpressionToSql(expr, context, out result, out outPropertyType);
                if (!result)
                {
                    return null;
                }
                // A bare predicate cannot be a select-list value, so it becomes CASE WHEN
                // predicate THEN 1 ELSE 0. CASE and ISNULL forms already produce values and are
                // left as they are.
                if (expression is SqlConditionBase && !(expression is SqlConditionCaseFunction) && !(expression is SqlIsNullFunction))
                {
                    expression = new SqlConditionCaseFunction()
                    {
                        Body = new Dictionary<SqlConditionBase, SqlStatement>()
                            {{
                                (SqlConditionBase)expression,
                                new SqlConstant(1)
                            }},
                        Else = new SqlConstant(0)
                    };
                }
                // Marks the CASE to be rendered as a value expression rather than as a condition.
                if (expression is SqlCaseFunction)
                {
                    ((SqlCaseFunction)expression).FormatForCondition = false;
                }
                expression = ResolveOrderByProblems(expression);

                // Each collected recursive call gets a fresh argument list built from the declared
                // parameters of the adapter function named "Scheme.Name", prefixed by the call's
                // ParametersPrefix.
                foreach (var item in context.RecursiveFunctions)
                {
                    var prefixToAdd = item.ParametersPrefix;
                    item.Parameters = new ExtendableList<SqlStatement>();
                    ProvideRecursiveFunctionParameters(GetSqlAdapter().Functions[item.Scheme + "." + item.Name], prefixToAdd, item);
                }

                // The cast makes the computed column match the property's SQL type, whatever type
                // the translated formula yields.
                expression = new SqlCastFunction()
                {
                    SqlObject = expression,
                    Type = GetSqlFieldType(property)
                };

                // The query receives the optimized form under the prefixed property name; the
                // caller receives the unoptimized bracketed cast.
                if (inserValueIntoQuery)
                    query.Columns.Add(new SqlAliasableObject(expression.Optimize().SurroundWithBracket(),
                        columnPrefix + property.Name));
                return expression.SurroundWithBracket();
            }

            // Several groups: the value is chosen per row by a CASE over the EntityTypeId column
            // of the main table.
            expressionContainer.Add(lastEntityType, typeExpressionContainer);

            var groupExpression = expressionContainer.First().Value;

            // Example: root A reads storage, while B and C share the formula "X+1". The result is
            // CASE WHEN alias.EntityTypeId = A.Id THEN the persistent column WHEN
            // alias.EntityTypeId IN (B.Id, C.Id) THEN the translated X+1 END.
            var caseFunction = new SqlConditionCaseFunction();

            foreach (var item in groupExpression)
            {
                var itemKey = item.Key;
                SqlStatement expression;
                // The "@" branch selects the persistent column of the main table for the types in
                // this group.
                if (itemKey == "@")
                {
                    expression = new SqlAliasableObject(
                        new[] { mainTableAlias,
                                               columnPrefix + property.Name + PERSISTENT_POSTFIX });
                }
                else
                {
                    var expr = possibleExpressions[itemKey];

                    bool result;
                    Type outPropertyType;
                    // MainType is the common type of this group only, while FunctionType below is
                    // always the queried type (or its prefixed property's type), so each branch is
                    // translated against its own group.
                    var mainType =
                        string.IsNullOrEmpty(columnPrefix) ? item.Value.GetCommonType() : item.Value.GetCommonType().
                                                                                              GetProperty(
                                                                                                  columnPrefix.
                                                                                                      Substring(0,
                                                                                                                columnPrefix.
                                                                                                                    Length -
                                                                                                                1)).
                                                                                              PropertyType;
                    // FunctionType is the queried type, or its prefixed property's type, for every
                    // branch. MainType is the common type of the branch's group.
                    var context = new CalculationFormatterContext(GetSqlAdapter(), null,
                                                              _systemSettings, this)
                    {
                        Aliases = aliases,
                        ColumnPrefix = columnPrefix,
                        FunctionType = string.IsNullOrEmpty(columnPrefix)
                                           ? lastEntityType
                                           : lastEntityType.GetProperty(columnPrefix.Substring(0, columnPrefix.Length - 1)).PropertyType,
                        MainType = mainType,
                        MainAlias = mainTableAlias,
                        SelectQuery = query,
                        UseViews = false,
                        ProvidingProperties = propertiesInProviding,
                        UidParameter = new SqlAliasableObject(new[] { mainTableAlias, "UID" }),
                        AllGeneratedParameters = new List<SqlStoredProcedureParameter>(),
                        RecursiveFunctions = new List<SqlFunctionRecursiveCall>(),
                        UseFunctions = false,
                        UseSavedValues = useSavedValues
                    };
                    
                    // Translation, predicate wrapping, subquery adjustment and recursive-call
                    // parameters follow the same rules as the single-group path, and any failed
                    // branch drops the whole column.
                    expression = _calculationToSql.ExpressionToSql(expr, context, out result, out outPropertyType);
                    if (!result)
                        return null;
                    if (expression is SqlConditionBase && !(expression is SqlConditionCaseFunction) && !(expression is SqlIsNullFunction))
                    {
                        expression = new SqlConditionCaseFunction()
                        {
                            Body = new Dictionary<SqlConditionBase, SqlStatement>()
                            {{
                                 (SqlConditionBase)expression,
                                 new SqlConstant(1)
                             }},
                            Else = new SqlConstant(0)
                        };
                    }

                    expression = ResolveOrderByProblems(expression);

                    foreach (var recursiveFunction in context.RecursiveFunctions)
                    {
                        var prefixToAdd = recursiveFunction.ParametersPrefix;
                        recursiveFunction.Parameters = new ExtendableList<SqlStatement>();
                        ProvideRecursiveFunctionParameters(GetSqlAdapter().Functions[recursiveFunction.Scheme + "." + recursiveFunction.Name], prefixToAdd, recursiveFunction);
                    }
                }
                // A group with several types is matched with IN over their ids, and a single-type
                // group is matched with equality.
                if (item.Value.Count > 1)
                {
                    var conditionParameter = new SqlConstantArray()
                    {
                        Constants =
                            item.Value.Select(
                                possibleEntityType =>
                                new SqlConstant(possibleEntityType.Id)).ToList()
                    };

                    var condition = new SqlCondition(new SqlAliasableObject(new[] { mainTableAlias, "EntityTypeId" }),
                        SqlRelationOperators.In,
                        conditionParameter.SurroundWithBracket(), false);

                    caseFunction.Body.Add(condition, expression);
                }
                else
                {
                    var condition = new SqlCondition(new SqlAliasableObject(new[] { mainTableAlias, "EntityTypeId" }),
                        SqlRelationOperators.Equal,
                        new SqlConstant(item.Value.First().Id), false);

                    caseFunction.Body.Add(condition, expression);
                }
            }

            // The CASE has no ELSE, so rows whose type id matches no group yield NULL, as for any
            // SQL CASE without ELSE.
            if (inserValueIntoQuery)
                query.Columns.Add(new SqlAliasableObject(caseFunction.Optimize().SurroundWithBracket(), columnPrefix + property.Name));
            return caseFunction.SurroundWithBracket();
        }

        /// <summary>
        /// Обходим все рекурсивные функции в поисках рекурсивных вызовов
        /// </summary>
        /// <param name="functionRecursive">рекурсивная функция</param>
        /// <param name="prefix">префикс</param>
        /// <param name="functionRecursiveCall">Вызов рекурсивной функции</param>
        private static void ProvideRecursiveFunctionParameters(SqlFunction functionRecursive, SqlAliasableObject prefix,
                                                        SqlFunctionRecursiveCall functionRecursiveCall)
        {

            // One argument is added per declared parameter, in declared order, so the call matches
            // the function's signature.
            foreach (var parameter in functionRecursive.Parameters)
            {
                if (prefix != null)
                {
                    // A prefix with an alias gives "alias.parameter"; a prefix without an alias
                    // gets the parameter name appended to the prefix object's own path.
                    functionRecursiveCall.Parameters.Add(!string.IsNullOrEmpty(prefix.Alias)
                                                             ? new SqlAliasableObject(new[] { prefix.Alias, parameter.Name })
                                                             : new SqlAliasableObject(prefix, new[] { parameter.Name }.AsEnumerable()));
                }
                else
                {
                    // Without a prefix the bare parameter name is used, to be resolved in the
                    // surrounding scope.
                    functionRecursiveCall.Parameters.Add(new SqlAliasableObject(new[] { parameter.Name }));
                }
            }
        }

        private void PrepareFunctionParameters(SqlFunction sqlExpression, EntityType entityType)
        {
            // Each parameter's SQL type is derived from its name: three system names have fixed
            // types, and any other name is read as a property path.
            foreach (var item in sqlExpression.Parameters)
            {
                switch (item.Name)
                {
                    case "EntityTypeId":
                        item.ParameterType = SqlDataTypes.Int32;
                        break;
                    case "UID":
                        item.ParameterType = SqlDataTypes.Uniqueidentifier;
                        break;
                    case "EntityTypeName":
                        item.ParameterType = SqlDataTypes.String;
                        break;
                    default:
                        // In a parameter name "#" stands for "." and the persistent postfix is
                        // removed. A name "Addr#City" followed by the postfix therefore resolves
                        // to property "Addr.City", whose SQL type is then mapped through the
                        // adapter.
                        var prop = entityType.GetProperty(item.Name.Replace("#", ".").Replace(PERSISTENT_POSTFIX, ""));
                        var sqlType = GetSqlFieldType(prop);
                        item.ParameterType = GetSqlAdapter().GetTypeFromName(sqlType);
                        break;
                }
            }
        }

        private static SqlReturnStatement PrepareReturnStatement(SqlStatement body)
        {
            // Wraps a statement as the RETURN body of a generated function.
            return new SqlReturnStatement()
            {
                ReturnStatement = body
            };
        }

        private static SqlStatement ResolveOrderByProblems(SqlStatement body)
        {
            // Only select subqueries need adjusting; any other statement passes through unchanged.
            if (!(body is SqlSelectQuery))
            {
                return body;
            }
            // A single aggregate column returns one row, so its ordering is dropped. Otherwise a
            // query with Top 0 is given TOP 10000, because SQL Server rejects ORDER BY in a
            // subquery that has no TOP; such a subquery then returns at most 10000 rows.
            if (((SqlSelectQuery)body).Columns.Count == 1 && ((SqlSelectQuery)body).Columns[0] is SqlAggregateColumn)
            {
                ((SqlSelectQuery)body).SortColumns.Clear();
            }
            else if (((SqlSelectQuery)body).Top == 0)
            {
                ((SqlSelectQuery)body).Top = 10000;
            }
            // Brackets let the subquery be embedded as a scalar expression.
            body = body.SurroundWithBracket();
            return body;
        }

        private void ProvideValueTypePropertyInfo(IRuntimePropertyInfo property, string tableName,
                                                          string columnPrefix, EntityType declaringType)
        {
            // Only properties of a value entity type get a stored column here.
            if (!PropertyHelper.IsPropertyOfValueEntityType(property))
                return;

            ProvidePropertyInfoColumnName(property, columnPrefix, tableName, declaringType);

            var propertyPersistentName = property.Name;

            //Пытаемся высчитать реального владельца свойства, что бы проверить вычисляемость его значения. В случае если этого сделать не получается(например из-за изменения dll) - используем declaringType
            var declareType =
                StructService.GetModel().GetEntityType(tableName).GetBaseTypesAndSelf().LastOrDefault(
                    bt => bt.GetProperty(columnPrefix + property.Name) != null
                          && bt.Name != OBJECT_TYPE && bt.Name != DICTIONARY_TYPE && bt.Name != ADDITIONAL_TYPE) ??
                declaringType;

            // The owner lookup takes the last type in the base-and-self sequence that has the
            // prefixed property, skipping the object, dictionary and additional system types, and
            // falls back to declaringType. If the property is calculated somewhere but may be
            // stored in some class, the column gets the persistent postfix.
            if (PropertyHelper.IsPropertyCalculatedInAnyClass(property, declareType.Name, columnPrefix))
            {
                // если оно не всегда вычисляемое, то добавляем колоночку под Persistent
                if (IsPropertyProbablyNotCalculatedInAnyClass(property, declareType.Name, columnPrefix))
                    propertyPersistentName += PERSISTENT_POSTFIX;
                else
                {
                    // A property that is calculated in every class needs no stored column, so any
                    // old persistent column is dropped from the database and then from the table
                    // model. First throws if no table has this name.
                    var propTable =
                        GetSqlAdapter().Tables.First(t => t.Value.Name == tableName).Value;
                    var columnName = columnPrefix + property.Name + PERSISTENT_POSTFIX;
                    if (propTable.GetColumnByName(columnName) != null)
                    {
                        var col = propTable.GetColumnByName(columnName);
                        GetSqlAdapter().RemoveColumn(col);
                        propTable.Columns.Remove(col);
                    }
                    return;
                }

            }

            // Length, precision and scale are only used for a newly created column; an existing
            // column is later retyped by type name alone.
            var length = MaxLengthMetaProperty.GetMaxLength(property);
            var precision = PrecisionMetaProperty.GetPrecision(property);
            var scale = PrecisionMetaProperty.GetScale(property);

            var sqlType = GetSqlFieldType(property);

            var table = GetSqlAdapter().Tables.FirstOrDefault(pair => pair.Value.Name == tableName).Value;

            //если колонки ещё нет
            if (
                table.Columns.All(
                    column => column.Name != columnPrefix + propertyPersistentName))
            {
                // The new column is nullable, so it can be added to a table that already has rows.
                var col = new SqlColumn()
                {
                    Name = columnPrefix + propertyPersistentName,
                    Nullable = true,
                    DataType = GetSqlAdapter().GetTypeFromName(sqlType),
                    SqlDataType = sqlType.ToUpper(),
                    Length = length,
                    Precision = precision,
                    Scale = scale,
                    Table = table
                };

                // The column is added to the in-memory model before it is created in the database.
                table.Columns.Add(col);

                GetSqlAdapter().CreateColumn(col);
            }

            //Колонка должна уже быть создана
            var persistentColumn = table.GetColumnByName(columnPrefix + propertyPersistentName);
            var oldSqlDataType = persistentColumn.SqlDataType;
            var oldDataType = persistentColumn.DataType;
            // An unchanged type ends the method here, which also skips the string length check
            // below.
            if (oldSqlDataType == sqlType.ToUpper())
                return;

            // The model is updated before the database change; if the change fails, the handlers
            // below restore the old values so the model keeps matching the database.
            persistentColumn.SqlDataType = sqlType.ToUpper();
            persistentColumn.DataType = GetSqlAdapter().GetTypeFromName(sqlType);
            try
            {
                GetSqlAdapter().ChangeColumnType(persistentColumn);
            }
            catch (System.Data.SqlClient.SqlException e)
            {
                // A failed type change is logged, not thrown, so providing the rest of the
                // structure continues.
                Logger.Error(Resources.ProvideStructureMessage_UnableToCastPropertyType,
                    property.GetCaption(),
                    property.ReflectedType.GetCaption(), sqlType, e.Message);
                persistentColumn.SqlDataType = oldSqlDataType;
                persistentColumn.DataType = oldDataType;
            }
            catch (Dalritor.Core.QueryBuilder.ModelStorageException e)
            {
                Logger.Error(Resources.ProvideStructureMessage_UnableToCastPropertyType,
                    property.GetCaption(),
                    property.ReflectedType.GetCaption(), sqlType, e.Message);
                persistentColumn.SqlDataType = oldSqlDataType;
                persistentColumn.DataType = oldDataType;
            }

            // Reached only after a type change: a string length outside 1..800 is logged, not
            // rejected. For example, a max length of 0, which gives MAX, is logged.
            if (property.PropertyType.SystemType == typeof(string))
            {
                if (length < 1 || length > 800)
                {
                    Logger.Error(Resources.ProvideStructureMessage_StringPropertyLengthIsTooLarge, property.GetCaption(),
                                 property.DeclaringType.GetCaption());
                }
            }
        }

        /// <summary>
        /// Здесь мы формируем гарантированное для любой БД тип для поля
        /// </summary>
        /// <param name="property"></param>
        protected string GetSqlFieldType(IRuntimePropertyInfo property)
        {
            string sqlType;
            // The last type in the property type's base-and-self sequence supplies the lowercase
            // name used as the key into the type template dictionary.
            var sqlQueryType = property.PropertyType.GetBaseTypesAndSelf().Last();
            // Reference properties are stored as a uniqueidentifier holding the referenced
            // object's id.
            if (property.PropertyType.IsReferenceType)
                return "uniqueidentifier".ToUpper();//если этот класс ссылочного типа, то возьмём 16 (в hex ставим 32) символьное представление ссылки

            //если для такого типа был прописан sqlQueryType, то возьмём его
            if (_sqlFiledTypeDictionary.TryGetValue(sqlQueryType.Name.ToLower(), out sqlType))
            {
                // The template is filled with {0} = max length, or MAX when it is 0 or less, {1} =
                // precision and {2} = scale. For example, "decimal({1},{2})" with precision 18 and
                // scale 2 gives DECIMAL(18,2).
                var precision = PrecisionMetaProperty.GetPrecision(property);
                var scale = PrecisionMetaProperty.GetScale(property);
                var maxLength = MaxLengthMetaProperty.GetMaxLength(property);

                // A datetime that does not show the time is replaced by the whole "date" template,
                // so the time part is dropped.
                if (!DateFormatMetaProperty.GetShowDateTime(property) && sqlQueryType.Name.ToLower() == "datetime")
                {
                    sqlType = "date";
                }

                //Переводим все в верхний регистр, потому что нижний может быть не поддержан
                return string.Format(sqlType, maxLength <= 0 ? "MAX" : maxLength.ToString(CultureInfo.InvariantCulture), precision, scale)
                                  .ToUpper();
            }
            //если нет, то для типа перечисления проверим наличие SqlBaseType и возьмём его
            var idType = IdentificationAttribute.GetIdType(property.PropertyType.SystemType);
            // Otherwise the identification type found for the property's system type, such as an
            // enum's base type, picks the template, and only the length is filled in. If neither
            // lookup matches, an ArgumentException with no message is thrown.
            if (idType != null && _sqlFiledTypeDictionary.TryGetValue(idType.Name.ToLower(), out sqlType))
            {
                var maxLength = MaxLengthMetaProperty.GetMaxLength(property);
                return string.Format(sqlType, maxLength > 0 ? maxLength.ToString(CultureInfo.InvariantCulture) : "MAX").ToUpper();
            }
            //если же не получилось, то у свойства неправильный тип
            throw new ArgumentException();
        }
    }
}
