/*
 * Builds a SQL SELECT that lists entities of one type, as the SQL form of a list-building
 * expression. Format asks the subclass for the entity type and opens a child context bound to a
 * new table alias. The subclass adds the main filter, then Format ANDs in the function's condition
 * and any "AdditionalFilter" from the outer context's Data. It then adds sorting, swaps or extends
 * the selected columns for "ItemFunction" or "PropertyList", and limits EntityTypeId when only
 * some child types are allowed. Last, it hands recursive calls back to the outer context and binds
 * generated parameters to columns of the alias.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Extensions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter
{
    /// <summary>
    /// Базовый форматировщик выражений со списками в SQL выражения.
    /// </summary>
    public abstract class BaseCreateListExpression : ISqlCalculationFormatter
    {
        #region ISqlCalculationFormatter Members

        /// <summary>
        /// Adds the subclass's core filter to result, using propertyContext (bound to the new
        /// alias) and the outer context; returning false makes Format return null with isCorrect
        /// false.
        /// </summary>
        protected internal abstract bool GenerateMainCondition(ICalculationToSql calculationToSql, CreateListBaseFunction function, 
            CalculationFormatterContext propertyContext, CalculationFormatterContext context, SqlSelectQuery result);
        

        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            // Set to false first, so the early return for a missing entity type reports failure.
            isCorrect = false;
            var function = expression as CreateListBaseFunction;
            var selectEntityType = this.GetSelectEntityType(context, expression);
            // Default for a plain list; the ItemFunction and PropertyList branches overwrite it
            // with the type of the last item they translate.
            resultType = typeof(IEnumerable<IEntity>);
            Type statementType;
            var aliasPrefix = "t";
            // "t" plus a GUID with hyphens turned into underscores, e.g. t9c1e..._..., so nested
            // list subqueries get distinct aliases and the name stays a plain identifier.
            var tableAlias = aliasPrefix + Guid.NewGuid().ToString().Replace("-", "_");
            if (selectEntityType == null)
                return null;
            // Clone starts with empty Data, RecursiveFunctions and AllGeneratedParameters, so
            // wrapper keys are read from context below and the gathered lists are merged back at
            // the end.
            var propertyContext = context.Clone(context.ParentContext, selectEntityType, selectEntityType);

            // Создаем структуру SQL
            var insertQuery = new SqlSelectQuery();

            // Without an item function, the query selects only the UID of each row.
            insertQuery.Columns.Add(new SqlAliasableObject(new string[] { tableAlias, "UID" }));
            // Reads from model.v<TypeName>, or model.v<TypeName>_Persistent when UseViews is
            // false; for a type Order that gives model.vOrder_Persistent aliased as the new alias.
            insertQuery.From = new SqlFromClause
            {                
                Tables = new SqlFromTableList
                {
                    new SqlFromTable(
                        new SqlAliasableObject(new string[] {"model", "v" + selectEntityType.Name +
                        (context.UseViews ? String.Empty : "_Persistent")}, tableAlias))
                }
            };

            // Создаем контекст для добавления свойств

            propertyContext.SelectQuery = insertQuery;
            // Property expressions translated in propertyContext resolve their columns and joins
            // against this alias and this query.
            propertyContext.MainAlias = tableAlias;
            propertyContext.UidParameter = new SqlAliasableObject(new string[] { tableAlias, "UID" });

            propertyContext.Aliases = new RootQueryStructureElement(selectEntityType)
            {
                Alias = tableAlias
            };

            // Добавляем главное условие в запрос

            isCorrect = this.GenerateMainCondition(calculationToSql, function, propertyContext, context, insertQuery);

            if (!isCorrect)
                return null;

            // Добавляем условие фильтра в запрос

            if (function.Condition != null && (function.Condition != Expression.Empty) &&
                !(function.Condition is ConstantExpression))
            {
                // A null, empty or constant condition adds no filter, whatever the constant's
                // value.
                var conditionSql = calculationToSql.ExpressionToSql(function.Condition, propertyContext, out isCorrect, out statementType, false);
                if (!isCorrect)
                    return null;

                // Flags the CASE expression to render in condition form so it can stand in WHERE.
                if (conditionSql is SqlCaseFunction)
                {
                    (conditionSql as SqlCaseFunction).FormatForCondition = true;
                }

                // Non-condition SQL is wrapped in a custom condition so it can still be ANDed into
                // WHERE.
                if (conditionSql is SqlConditionBase)
                    insertQuery.Condition.And(conditionSql as SqlConditionBase);
                else
                    insertQuery.Condition.And(new SqlCustomCondition() { InnerStatement = conditionSql });                
            }			
			
			// добавляем фильтры, заданные через обертку
			if (context.Data.ContainsKey("AdditionalFilter"))
			{
				// Passed in by a wrapper through the outer context's Data, but translated in
				// propertyContext so it refers to the list's own alias; the same skip rules as the
				// main condition apply.
				var additionalFilter = context.Data["AdditionalFilter"] as Expression;
				if (additionalFilter != null && additionalFilter != Expression.Empty && !(additionalFilter is ConstantExpression))
				{
					var conditionSql = calculationToSql.ExpressionToSql(additionalFilter, propertyContext, out isCorrect, out statementType, false);
                    if (!isCorrect)
                        return null;

                    if (conditionSql is SqlCaseFunction)
                    {
                        (conditionSql as SqlCaseFunction).FormatForCondition = true;
                    }

                    if (conditionSql is SqlConditionBase)
                        insertQuery.Condition.And(conditionSql as SqlConditionBase);
                    else
                        insertQuery.Condition.And(new SqlCustomCondition() { InnerStatement = conditionSql });  
				}
			}

            // Добавляем сортировку в запрос

            if (!context.IgnoreSortingSettings)
            {
                var constSorting = function.Sorting as ConstantExpression;
                IOrderedDictionary<IProperty, SortDirection> sorting;
                // A non-empty constant sorting string gives explicit rules; anything else falls
                // back to the type's default rules.
                if (constSorting?.Value != null && !constSorting.Value.ToString().IsNullOrEmpty())
                {
                    sorting = EntitySortUtils.GetSortRules(selectEntityType, constSorting.Value.ToString());
                }
                else
                {
                    sorting = EntitySortUtils.GetSortRules(selectEntityType);
                }
                // A new list replaces any sort columns already on the query.
                insertQuery.SortColumns = new List<SqlSortColumn>();
                foreach (var sortPair in sorting)
                {
                    var propCalcAlias = sortPair.Key.Path;
                    // A property holding an additional entity type is sorted by that type's
                    // presentation property; if Customer's type presents itself by Name, sorting
                    // uses Customer.Name.
                    if (selectEntityType.GetProperty(propCalcAlias).PropertyType.IsAdditionalEntityType())
                    {
                        propCalcAlias = propCalcAlias + "." + selectEntityType.GetProperty(propCalcAlias).PropertyType.GetPresentationProperty().Name;
                    }
                    var sortExpression = Expression.EntityProperty(propCalcAlias);
                    var orderFunction = calculationToSql.ExpressionToSql(sortExpression, propertyContext, out isCorrect, out statementType, false);
                    // A sort column that fails to translate fails the whole list.
                    if (!isCorrect)
                        return null;

                    // Descending maps to SortOrder.Descending and every other direction to
                    // Ascending.
                    if (orderFunction is SqlAliasableObject)
                        insertQuery.SortColumns.Add(new SqlSortColumn()
                        {
                            Column = orderFunction as SqlAliasableObject,
                            Direction = sortPair.Value == SortDirection.Descending ? System.Data.SqlClient.SortOrder.Descending : System.Data.SqlClient.SortOrder.Ascending
                        });
                    else
                        insertQuery.SortColumns.Add(new SqlSortColumn()
                        {
                            Column = new SqlAliasableObject(orderFunction),
                            Direction = sortPair.Value == SortDirection.Descending ? System.Data.SqlClient.SortOrder.Descending : System.Data.SqlClient.SortOrder.Ascending
                        });
                }
            }

            // Необходимо перенести колонки, если задан итератор или свойство для выбора

            if (context.Data.ContainsKey("ItemFunction"))
            {
                var itemFunction = context.Data["ItemFunction"] as Expression;
                // The item expression replaces UID as the only selected column, named Col1.
                var itemSql = calculationToSql.ExpressionToSql(itemFunction, propertyContext, out isCorrect, out resultType, false);
                if (!isCorrect)
                    return null;

                insertQuery.Columns.Clear();
                // A bare boolean condition cannot be selected as a value, so it becomes CASE WHEN
                // condition THEN 1 ELSE 0. A value that is already a condition CASE is kept as is.
                if (itemSql is SqlConditionBase && !(itemSql is SqlConditionCaseFunction))
                    insertQuery.Columns.Add(new SqlAliasableObject(new SqlConditionCaseFunction() { Body = new Dictionary<SqlConditionBase, SqlStatement>() { { itemSql as SqlConditionBase, new SqlConstant(1) } }, Else = new SqlConstant(0) }, "Col" + 1));
                else
                    insertQuery.Columns.Add(new SqlAliasableObject(itemSql, "Col" + 1));
            }

            if (context.Data.ContainsKey("PropertyList"))
            {
                var propertyList = context.Data["PropertyList"] as MultyListExpression;
                if (propertyList != null)
                {
                    // Columns are appended without clearing, so with two operands and no item
                    // function the query selects UID, Col1, Col2.
                    int i = 1;
                    foreach (var item in propertyList.Operands)
                    {
                        var itemSql = calculationToSql.ExpressionToSql(item, propertyContext, out isCorrect, out resultType, false);
                        if (!isCorrect)
                            return null;

                        if (itemSql is SqlConditionBase && !(itemSql is SqlConditionCaseFunction))
                            insertQuery.Columns.Add(new SqlAliasableObject(new SqlConditionCaseFunction() { Body = new Dictionary<SqlConditionBase, SqlStatement>() { { itemSql as SqlConditionBase, new SqlConstant(1) } }, Else = new SqlConstant(0) }, "Col" + i));
                        else
                            insertQuery.Columns.Add(new SqlAliasableObject(itemSql, "Col" + i));
                        i++;
                    }
                }
                else
                {
                    // A PropertyList entry that is not a MultyListExpression fails the
                    // translation.
                    isCorrect = false;
                    return null;
                }
            }

            // проверяем, что наши типы дочерние для текущего. Если это - то добавляем условие на то, что мы работаем с тем или иным набором типов.
            var constChildTypes = function.ChildTypes as ConstantExpression;
            IEnumerable<EntityType> allowedEntityTypes;
            if (constChildTypes != null && constChildTypes.Value is string &&
                !string.IsNullOrEmpty((string)constChildTypes.Value))
            {
                // Semicolon-separated type names; names the model cannot resolve are dropped
                // silently.
                allowedEntityTypes = ((string)constChildTypes.Value).Split(';').Select(context.Model.GetEntityType).Where(it => it != null);
            }
            else
            {
                allowedEntityTypes = selectEntityType.GetChildTypesAndSelf();
            }

            // Compared by count only: a type with three child types (four in all) and ChildTypes
            // "A;B" gives EntityTypeId IN (id of A, id of B). When the counts match, no type
            // filter is added.
            if (allowedEntityTypes.Count() != selectEntityType.GetChildTypesAndSelf().Count())
            {
                var entityTypeIds = new SqlConstantArray();
                foreach (var childType in allowedEntityTypes)
                {
                    entityTypeIds.Constants.Add(new SqlConstant(childType.Id));
                }
                insertQuery.Condition = insertQuery.Condition.And(new SqlCondition(new SqlAliasableObject(new string[] { tableAlias, "EntityTypeId" }), 
                    SqlRelationOperators.In, SqlWriterHelper.SurroundWithBracket(entityTypeIds), false));
            }

            // Recursive calls found while building the subquery are passed up so the outer query
            // can emit them.
            context.RecursiveFunctions.AddRange(propertyContext.RecursiveFunctions);

            foreach (var param in propertyContext.AllGeneratedParameters) 
            {
                // Each parameter generated inside the subquery is bound to the same-named column
                // of the list alias, e.g. parameter X becomes alias.X.
                param.Value = new SqlAliasableObject(new string[] { tableAlias, param.Name }); 
            }
          
            return insertQuery;
        }

        /// <summary>
        /// Returning null makes Format fail before any SQL is built.
        /// </summary>
        protected abstract EntityType GetSelectEntityType(CalculationFormatterContext context, Expression expression);

        #endregion
    }
}
