/*
 * Turns an ArrayContainsFunction into a SQL boolean condition, and the kind of expression in its
 * Property decides the form. A report parameter gives a plain IN test of the second argument
 * against that parameter. An entity property gives an EXISTS subquery over the dalritor link table
 * that stores the array. A constant array of entities or ids is rewritten as an In expression and
 * passed back to calculationToSql. Every sub-expression is converted through calculationToSql with
 * the same context, and any failed conversion ends the method with isCorrect false and a null
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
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
    /// <summary>Форматер выражения ArrayContainsFunction(a,c)</summary>
    [EntityFilterExpression(typeof(ArrayContainsFunction))]
    internal class ArrayContainsFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            // The result type is bool on every path, including the failing ones.
            resultType = typeof(bool);
            if (!(expression is ArrayContainsFunction function))
            {
                isCorrect = false;
                return null;
            }
            
            if (function.Property is ReportParameterPropertyExpression reportParameter)
            {
                // Если существует имя параметра, по которому находим все записи, которые у него есть в массиве
                var exp = calculationToSql.ExpressionToSql(function.Arguments[1], context, out isCorrect, out _);
                if (!isCorrect) return null;

                var property = calculationToSql.ExpressionToSql(reportParameter, context, out isCorrect, out _);
                if (!isCorrect) return null;

                // The second argument's SQL is the left operand and the parameter's SQL the right
                // one, giving a test of the form argument IN parameter.
                return new SqlCondition()
                {
                    OperandA = exp,
                    Operator = SqlRelationOperators.In,
                    OperandB = property,
                };

            }
            if (function.Property is EntityPropertyExpression propertyExpression)
            {
                // Если существует имя свойства, для которого производим поиск
                var parts = propertyExpression.FieldName.Split('.');
                // Everything before the last dot is the path to the owner of the array. For
                // "Order.Items" this gives parentName "Order" and lastPart "Items". A single
                // segment such as "Items" gives an empty parentName.
                var parentName = string.Join(".", parts.Take(parts.Length - 1));
                var lastPart = parts.Last();

                // The declaring type name of the property resolved from the full path becomes part
                // of the link table name and of its Id1 column name.
                var parentEntity = context.MainType.GetProperty(propertyExpression.FieldName).DeclaringType.Name;

                var property =
                    context.MainType.GetProperty(propertyExpression.FieldName).DeclaringType.GetProperty(lastPart);
                var arrayElementType = property.GetArrayElementType();

                // With a one-segment path the current row's UID parameter is matched against Id1;
                // a longer path matches the SQL of the parent property instead.
                SqlStatement parentStatement = context.UidParameter;
                if (parts.Length > 1)
                {
                    parentStatement = calculationToSql.ExpressionToSql(new EntityPropertyExpression(parentName), context, out isCorrect, out _);
                    if (!isCorrect) return null;
                }
                
                var value = calculationToSql.ExpressionToSql(function.Value, context, out isCorrect, out _);
                if (!isCorrect) return null;

                // Название алиаса подзапроса, который будем использовать
                var aliasName = $"Array_{lastPart}_{parentEntity}_{arrayElementType.Name}";

                // Формирование подзапроса
                // EXISTS
                var query = new SqlExistsQuery()
                {
                    Columns = new List<SqlStatement>() { new SqlConstant(1) },
                    From = new SqlFromClause()
                    {
                        Tables = new SqlFromTableList()
                        {
                            new SqlFromTable()
                            {
                                // For Items declared on Order with element type Product, the table
                                // is dalritor.Array_Items_Order_Product, matched on Order_Id1 and
                                // Product_Id2.
                                Table = new SqlAliasableObject("dalritor", aliasName)
                            }
                        }
                    },
                    Condition = new SqlCondition()
                    {
                        OperandA = parentStatement,
                        Operator = SqlRelationOperators.Equal,
                        OperandB = new SqlAliasableObject("dalritor", aliasName, $"{parentEntity}_Id1")
                    }
                };

                // A constant array value is tested with IN and any other value with equality; the
                // value is bracketed in both cases.
                var operatorType = value is SqlConstantArray ? SqlRelationOperators.In : SqlRelationOperators.Equal;
                query.Condition.And(new SqlCondition
                {
                    OperandA = new SqlAliasableObject("dalritor", aliasName, $"{arrayElementType.Name}_Id2"),
                    Operator = operatorType,
                    OperandB = value.SurroundWithBracket()
                });

                // EXISTS needs only one matching row, so the subquery is limited to TOP 1.
                query.Top = 1;

                return new SqlExistsCondition
                {
                    Query = query
                };
            }
            if (function.Property is ConstantExpression constantExpression)
            {
                ConstantExpression[] enitites = null;
                // Entities from an entity array, or ids from an ArrayConstWrapper, are each
                // wrapped as a ConstantExpression to form the In list.
                if (constantExpression.Value is IArrayType<IEntity>)
                {
                    enitites = (constantExpression.Value as IArrayType<IEntity>).Select(ent => new ConstantExpression(ent)).ToArray();
                }
                else if(constantExpression.Value is ArrayConstWrapper)
                {
                    enitites = (constantExpression.Value as ArrayConstWrapper).Ids.Select(id => new ConstantExpression(id)).ToArray();
                }

                if (enitites.IsSet())
                {
                    // The test is rewritten as Arguments[1] In (constants) and converted again, so
                    // the SQL form comes from whichever formatter handles that In expression.
                    var member = Expression.In(function.Arguments[1], enitites);

                    var result = calculationToSql.ExpressionToSql(member, context, out isCorrect, out _);

                    if (!isCorrect) return null;

                    return result;
                }
            }
            // Reached when Property is none of the three handled kinds, or when a constant gives
            // no usable list.
            isCorrect = false;
            return null;
        }
    }
}
