/*
 * Builds a SELECT subquery over the elements of an array property that belong to the current row,
 * which the context's UID parameter identifies. Elements of an additional entity type are read
 * straight from the dalritor link table; other elements come from their model view joined to that
 * link table. A cloned context rebinds the current row to the element alias. The
 * ConditionExpression, AdditionalFilter, PropertyList, ItemFunction, Sorting and ChildTypes
 * entries of context.Data then add filters, output columns, ordering and a subtype restriction to
 * the same query. Parameters and recursive functions gathered under the clone are mapped back
 * before the query is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ArrayExpressions
{
    /// <summary>Форматер выражения ArrayEntityPropertyExpression</summary>
    [EntityFilterExpression(typeof(ArrayEntityPropertyExpression))]
    internal class ArrayEntityPropertyFormatter : ISqlCalculationFormatter
    {
        /// <summary>Форматиректение выражения в SQL-конструкцию</summary>
        /// <param name="expression">Выражение для форматирования</param>
        /// <param name="context">Контекст выражения</param>
        /// <param name="calculationToSql">Объект</param>
        /// <param name="isCorrect">Корректность</param>
        /// <param name="resultType">Тип результата</param>
        /// <param name="convertToString">Нужно ли конвертировать результат в строку</param>
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out bool isCorrect,
            out Type resultType,
            bool convertToString = false)
        {
            var arrayEntityFunction = expression as ArrayEntityPropertyExpression;
            resultType = null;

            // Element type of the array as resolved from the main type. It picks the branch below
            // and drives the view name, sorting, the child types and the child context.
            var knownType = context.MainType.GetProperty(arrayEntityFunction.ArrayPropertyName).GetArrayElementType();
            // This element type is read through the declaring type, and its name forms the link
            // table name and the Id2 column.
            var arrayElementType = context.MainType.GetProperty(arrayEntityFunction.ArrayPropertyName).DeclaringType.GetProperty(arrayEntityFunction.ArrayPropertyName).GetArrayElementType();
            // Only the first path segment is resolved here; its declaring type names the link
            // table and its Id1 column.
            var parentType = context.MainType.GetProperty(arrayEntityFunction.ArrayPropertyName.Split('.')[0], true).DeclaringType;
            // A fresh GUID-based alias on each call keeps repeated or nested array subqueries in
            // one statement from colliding. Hyphens are replaced because they are not valid in a
            // bare SQL identifier.
            var alias = $"t{Guid.NewGuid().ToString().Replace("-", "_")}";
            // For ArrayPropertyName "Tags", parent type Document and element type Tag, this is
            // Array_Tags_Document_Tag.
            var aliasName = $"Array_{arrayEntityFunction.ArrayPropertyName}_{parentType.Name}_{arrayElementType.Name}";

            // Формирование SQL-представления
            SqlFromTable from;
            SqlCondition condition;

            // For an additional entity type the link table itself, under the alias, is the only
            // source, and its Id1 column is matched to the current row's UID.
            if (knownType.IsAdditionalEntityType())
            {
                from = new SqlFromTable()
                {
                    Table = new SqlAliasableObject(new[] { "dalritor", aliasName }, alias),
                };
                condition = new SqlCondition()
                {
                    OperandA = context.UidParameter,
                    Operator = SqlRelationOperators.Equal,
                    OperandB = new SqlAliasableObject(alias, $"{parentType.Name}_Id1")
                };
            }
            else
            {
                // Otherwise rows come from model.v{Type}, or v{Type}_Persistent when UseViews is
                // off (for example model.vTag). They are joined to the link table on UID = Id2,
                // and the link's Id1 must equal the current row's UID.
                from = new SqlFromTable()
                {
                    Table = new SqlAliasableObject(new[] { "model", $"v{knownType.Name}{(context.UseViews ? "" : "_Persistent")}" }, alias),
                    Join = new SqlJoin
                    {
                        Table = new SqlAliasableObject("dalritor", aliasName),
                        Predicate = new SqlCondition()
                        {
                            OperandA = new SqlAliasableObject(alias, "UID"),
                            Operator = SqlRelationOperators.Equal,
                            OperandB = new SqlAliasableObject("dalritor", aliasName, $"{arrayElementType.Name}_Id2")
                        }
                    }
                };
                condition = new SqlCondition()
                {
                    OperandA = context.UidParameter,
                    Operator = SqlRelationOperators.Equal,
                    OperandB = new SqlAliasableObject("dalritor", aliasName, $"{parentType.Name}_Id1")
                };
            }

            var query = new SqlSelectQuery
            {
                From = new SqlFromClause
                {
                    Tables = new SqlFromTableList
                    {
                        from
                    }
                },
                Condition = condition
            };

            // The clone makes knownType the main type and binds UID to alias.UID, so expressions
            // converted with newContext address the element row instead of the outer entity.
            var newContext = context.Clone(
                context.ParentContext,
                knownType,
                knownType,
                new SqlStoredProcedureParameter("UID", new SqlAliasableObject(alias, "UID")));
            newContext.MainAlias = alias;
            newContext.SelectQuery = query;
            newContext.Aliases = new ArrayPropertyQueryStructureElement(context
                 .MainType.GetProperty(arrayEntityFunction.ArrayPropertyName).DeclaringType
                 .GetProperty(arrayEntityFunction.ArrayPropertyName)) { Alias = newContext.MainAlias };

            // The array filter is applied only when it is a non-empty, non-constant expression. It
            // is converted under newContext, so its property paths refer to the element.
            if (context.Data["ConditionExpression"] is Expression filter && filter != Expression.Empty && !(filter is ConstantExpression))
            {
                // Если присутствует условие на фильтрацию массива
                var arrayFilterStatement = calculationToSql.ExpressionToSql(filter, newContext, out isCorrect, out _);

                if (!isCorrect) return null;

                // Condition results are ANDed in directly; other statements go in through a
                // SqlCustomCondition wrapper.
                if (arrayFilterStatement is SqlConditionBase conditionBase)
                {
                    query.Condition.And(conditionBase);
                }
                else
                {
                    query.Condition.And(new SqlCustomCondition
                    {
                        InnerStatement = arrayFilterStatement
                    });
                }
            }

            // Если присутствует выражение на фильтрацию, то применять после генерации данных ConditionExpression
            if (context.Data.ContainsKey("AdditionalFilter"))
            {
                // Handled like ConditionExpression and ANDed after it; this key is checked with
                // ContainsKey before it is read.
                if (context.Data["AdditionalFilter"] is Expression extraFilter && extraFilter != Expression.Empty && !(extraFilter is ConstantExpression))
                {
                    var extraFilterStatement = calculationToSql.ExpressionToSql(extraFilter, newContext, out isCorrect, out _);

                    if (!isCorrect) return null;

                    // A CASE result is flagged FormatForCondition before it is added, so it is
                    // emitted in its condition form.
                    if (extraFilterStatement is SqlCaseFunction statement)
                    {
                        statement.FormatForCondition = true;
                    }

                    if (extraFilterStatement is SqlConditionBase conditionBase)
                    {
                        query.Condition.And(conditionBase);
                    }
                    else
                    {
                        query.Condition.And(new SqlCustomCondition
                        {
                            InnerStatement = extraFilterStatement
                        });
                    }
                }
            }

            if (arrayEntityFunction.ItemPropertyName.IsNullOrEmpty())
            {
                // Если вернулись просто сущности - генерируем UID и выводим название сущности
                query.Columns.Clear();
                if (context.Data.ContainsKey("PropertyList"))
                {
                    // если это множественная группировка сущностей
                    if (context.Data["PropertyList"] is MultyListExpression expressions)
                    {
                        // For a list of two expressions the columns are UID, Col1 and Col2,
                        // numbered from 1 in operand order; resultType ends up as that of the last
                        // operand.
                        query.Columns.Add(new SqlAliasableObject(alias, "UID"));
                        var index = 1;
                        foreach (var element in expressions.Operands)
                        {
                            var convertedStatement = calculationToSql.ExpressionToSql(element, newContext,
                                out isCorrect, out resultType);
                            if (!isCorrect) return null;
                            // A predicate is not a selectable value, so any condition other than a
                            // condition CASE becomes CASE WHEN condition THEN 1 ELSE 0. The
                            // ItemFunction and item property branches below use the same wrapping.
                            if (convertedStatement is SqlConditionBase && !(convertedStatement is SqlConditionCaseFunction))
                            {
                                query.Columns.Add(new SqlAliasableObject(
                                    new SqlConditionCaseFunction
                                    {
                                        Body = new Dictionary<SqlConditionBase, SqlStatement>
                                        {
                                            {convertedStatement as SqlConditionBase, new SqlConstant(1)}
                                        },
                                        Else = new SqlConstant(0)
                                    },
                                    $"Col{index}"));
                            }
                            else
                            {
                                query.Columns.Add(new SqlAliasableObject(convertedStatement, $"Col{index}"));
                            }

                            index++;
                        }
                    }
                    else
                    {
                        // ошибка
                        isCorrect = false;
                        // A PropertyList of any other kind fails, with resultType still null.
                        return null;
                    }
                }
                else if (context.Data.ContainsKey("ItemFunction"))
                {
                    // An ItemFunction gives a single Col1 column, and its conversion also sets
                    // resultType.
                    var function = context.Data["ItemFunction"] as Expression;

                    var strFunctionResult = calculationToSql.ExpressionToSql(function, newContext, out isCorrect, out resultType);
                    if (!isCorrect) return null;
                    if (strFunctionResult is SqlConditionBase && !(strFunctionResult is SqlConditionCaseFunction))
                    {
                        query.Columns.Add(new SqlAliasableObject(
                            new SqlConditionCaseFunction
                            {
                                Body = new Dictionary<SqlConditionBase, SqlStatement>
                                {
                                    {strFunctionResult as SqlConditionBase, new SqlConstant(1)}
                                },
                                Else = new SqlConstant(0)
                            },
                            $"Col{1}"));
                    }
                    else
                    {
                        query.Columns.Add(new SqlAliasableObject(strFunctionResult.SurroundWithBracket(), $"Col{1}"));
                    }
                }
                else
                {
                    // With neither key present, only the element UIDs are selected and resultType
                    // stays null.
                    query.Columns.Add(new SqlAliasableObject(alias, "UID"));
                }
            }
            else
            {
                // A named item property is converted as an entity property under newContext,
                // giving one Col1 column whose type becomes resultType.
                var sqlColumn = calculationToSql.ExpressionToSql(EntityPropertyExpression.EntityProperty(arrayEntityFunction.ItemPropertyName),
                    newContext, out isCorrect, out resultType);

                if (!isCorrect) return null;
                    
                if (sqlColumn is SqlConditionBase && !(sqlColumn is SqlConditionCaseFunction))
                {
                    query.Columns.Add(new SqlAliasableObject(
                        new SqlConditionCaseFunction
                        {
                            Body = new Dictionary<SqlConditionBase, SqlStatement>
                            {
                                {sqlColumn as SqlConditionBase, new SqlConstant(1)}
                            },
                            Else = new SqlConstant(0)
                        },
                        $"Col{1}"));
                }
                else
                {
                    query.Columns.Add(new SqlAliasableObject(sqlColumn.SurroundWithBracket(), $"Col{1}"));
                }

            }

            // добавление сортировки по умолчанию, либо указанной в свойстве
            if (!context.IgnoreSortingSettings)
            {
                // A non-empty string in Sorting is parsed into rules for knownType; otherwise the
                // type's default rules apply.
                var arraySorting = context.Data["Sorting"] as ConstantExpression;

                IOrderedDictionary<IProperty, SortDirection> sortRules;

                if (arraySorting?.Value != null && !arraySorting.Value.ToString().IsNullOrEmpty())
                {
                    sortRules = EntitySortUtils.GetSortRules(knownType, arraySorting.Value.ToString());
                }
                else
                {
                    // если сортировка не указана, используем сортировку по умолчанию
                    sortRules = EntitySortUtils.GetSortRules(knownType);
                }

                // Any earlier sort columns are replaced by the rules built here.
                query.SortColumns = new List<SqlSortColumn>();

                foreach (var rule in sortRules)
                {
                    //если свойство - это сущность, указываем в линке в качестве сортировочного поля - свойство "Название" этой сущности.
                    var path = rule.Key.Path;
                    if (knownType.GetProperty(path).PropertyType.IsAdditionalEntityType())
                        path += "." + EntityTypeHelper.GetPresentationProperty(knownType.GetProperty(path).PropertyType).Name;

                    var sortExpression = EntityPropertyExpression.EntityProperty(path);
                    //передавая expression в calculationtosql.expressiontosql, мы получаем полный квалифицированный путь для вычисления сортировки
                    var convertedStatement = calculationToSql.ExpressionToSql(sortExpression, newContext, out isCorrect,
                        out _);

                    if (!isCorrect) return null;

                    // Aliasable results are used as the sort column directly and other results are
                    // wrapped. Descending maps to Descending, and every other direction maps to
                    // Ascending.
                    if (convertedStatement is SqlAliasableObject)
                    {
                        query.SortColumns.Add(new SqlSortColumn()
                            { Column = convertedStatement as SqlAliasableObject, Direction = rule.Value == SortDirection.Descending ? System.Data.SqlClient.SortOrder.Descending : System.Data.SqlClient.SortOrder.Ascending});
                    }
                    else
                    {
                        query.SortColumns.Add(new SqlSortColumn()
                            { Column = new SqlAliasableObject(convertedStatement), Direction = rule.Value == SortDirection.Descending ? System.Data.SqlClient.SortOrder.Descending : System.Data.SqlClient.SortOrder.Ascending});
                    }
                }
            }

            // ChildTypes is an optional semicolon-separated list. Each entry goes through
            // Model.GetEntityType, and entries that do not resolve are dropped. Without the list,
            // knownType and all its child types are allowed.
            var childTypesValue = context.Data.ContainsKey("ChildTypes") ? context.Data["ChildTypes"] as ConstantExpression : null;
            IEnumerable<EntityType> childTypes;

            if (childTypesValue?.Value is string && !((string) childTypesValue.Value).IsNullOrEmpty())
            {
                childTypes = ((string) childTypesValue.Value).Split(';').Select(context.Model.GetEntityType).Where(it => it != null);
            }
            else childTypes = knownType.GetChildTypesAndSelf();


            // The EntityTypeId IN (...) restriction is added only when the selected count differs
            // from the full count. For example, three resolved types out of five add IN with those
            // three ids.
            if (childTypes.Count() != knownType.GetChildTypesAndSelf().Count())
            {
                SqlConstantArray statements = new SqlConstantArray();
                foreach (var childType in childTypes)
                {
                    statements.Constants.Add(new SqlConstant(childType.Id));
                }
                query.Condition = query.Condition.And(new SqlCondition(new SqlAliasableObject(alias, "EntityTypeId"), SqlRelationOperators.In, statements.SurroundWithBracket()));
            }

            // Parameters created while converting under newContext are rebound to the alias column
            // of the same name, so they read from the element row.
            foreach (var parameter in newContext.AllGeneratedParameters)
            {
                parameter.Value = new SqlAliasableObject(alias, parameter.Name);
            }

            // Recursive functions found in the nested conversions are passed up to the caller's
            // context.
            context.RecursiveFunctions.AddRange(newContext.RecursiveFunctions);

            isCorrect = true;

            // The query is returned without brackets, so any wrapping is left to the caller.
            return query;
        }
    }
}
