/*
 * Helpers that work on expression trees. One flattens a tree into a list of all its nodes. The
 * other builds the quick-search condition for a list view: it ORs together, one clause per column,
 * a case-insensitive check of whether the column's value, turned into a string, contains the
 * search text.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    public static class FilterExpressionHelper
    {
        /// <summary>
        /// Получить список всех подвыражений заданного типа.
        /// </summary>
        /// <typeparam name="T">Тип искомого выражения.</typeparam>
        /// <param name="expression">Выражение.</param>
        /// <returns>Список всех вхождений выражения.</returns>
        public static IEnumerable<T> GetAllSubexpressions<T>(this Expression expression) where T : Expression
        {
            // The tree is fully flattened first and then filtered by type, so nodes of subclasses
            // of T match as well.
            return expression.GetAllSubexpressions().OfType<T>();
        }

        /// <summary>
        /// Получить список всех подвыражений.
        /// </summary>
        /// <param name="expression">Выражение.</param>
        /// <returns>Список всех вхождений выражения.</returns>
        public static IEnumerable<Expression> GetAllSubexpressions(this Expression expression)
        {
            // Pre-order: each node comes before its subtrees, which follow in GetSubExpressions
            // order, e.g. a node with children A and B gives [node, A, B]. The node must not be
            // null, and GetSubExpressions must not return null, or the foreach throws.
            var result = new List<Expression> {expression};
            foreach (var subexpression in expression.GetSubExpressions())
            {
                result.AddRange(GetAllSubexpressions(subexpression));
            }
            return result;
        }

        public static Expression GetTextFilter(ListViewSettings settings, String text)
        { 
            Expression result = Expression.Empty;
            // Null or empty text, or a predefined view, gives Empty, meaning no search filtering.
            if (String.IsNullOrEmpty(text) || settings.IsPredefined)
                return result;

            foreach (ListViewSettingsProperty prop in settings.View.Properties)
            {
                var cond = Expression.Empty;
                if (!prop.IsCalculated)
                {
                    // For a stored column, the property at the end of its path decides how the
                    // column is matched.
                    var propInfo = prop.PropertyInfo.GetFinalPropertyInfo();
                    // Columns whose final property type is a model root type add no clause.
                    if (EntityTypeExtension.IsModelRootType(propInfo.PropertyType))
                        continue;
                    // For an array of reference-type elements, the column matches when the Name of
                    // any element, as a string, contains the text, ignoring case.
                    if (MetaPropertyHelper.IsArrayTypeProperty(propInfo) && MetaPropertyHelper.GetArrayElementType(propInfo).IsReferenceType)
                    {
                        cond = new ListContainsFunction(
                                new CreateArrayListFunction(
                                    new ArrayEntityPropertyExpression(prop.PropertyPathName),
                                    Expression.ContainsIgnoreCase(
                                        new ToStringFunction(Expression.EntityProperty("Name")),
                                        Expression.Constant(text))
                                )
                        );
                        result = result.Or(cond);
                        continue;
                    }
                    else 
                        cond = Expression.EntityProperty(prop.PropertyPathName);
                }
                else
                    cond = prop.CalcExpression;
                // Plain properties and calculated columns are both turned into strings and checked
                // with a case-insensitive contains.
                result = result.Or(Expression.ContainsIgnoreCase(new ToStringFunction(cond), Expression.Constant(text)));
            }

            return result;
        }
    }
}
