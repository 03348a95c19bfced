/*
 * Builds a text description of a list. The list is formatted as a SELECT and passed, bracketed, to
 * the property-list formatting together with the entity and property separators. The resulting
 * string is passed through STUFF to strip its leading entity separator. Recursive functions and
 * generated parameters from both nested formatting steps are copied into the caller's context.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ListExpressions
{
    [EntityFilterExpression(typeof(ListToDescriptionFunction))]
    public class ListToDescriptionFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            ListToDescriptionFunction func = expression as ListToDescriptionFunction;
            resultType = typeof(string);

            Type itemType;

            // Both separators are formatted with string conversion requested; if either fails,
            // formatting stops with isCorrect false.
            var entitySeparator = calculationToSql.ExpressionToSql(func.EntitySeparator, context, out isCorrect, out itemType,true);

            if (!isCorrect)
                return null;

            var propSeparator = calculationToSql.ExpressionToSql(func.PropertySeparator, context, out isCorrect, out itemType,true);
            if (!isCorrect)
                return null;

            // The list is formatted in a clone that carries the property list and shares the
            // caller's SelectQuery.
            var newContext = context.Clone(context, null, null, null, new Dictionary<string, object>() { { "PropertyList", func.PropertyList } });
            newContext.SelectQuery = context.SelectQuery;

            var list = calculationToSql.ExpressionToSql(func.List, newContext  , out isCorrect, out itemType, false) as SqlSelectQuery;
            if (!isCorrect)
                return null;

            context.RecursiveFunctions.AddRange(newContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(newContext.AllGeneratedParameters);
            if (list == null)
            {
                isCorrect = false;
                return null;
            }

            // A Top of 0 is replaced by 1000, which bounds the number of items described; a
            // nonzero Top is kept.
            if (list.Top == 0)
                list.Top = 1000;

            // The property list sees the separators and the bracketed list query through this
            // clone's extra values.
            var listContext = context.Clone(context, null, null, null, new Dictionary<string, object>() { { "EntitySeparator", entitySeparator }, { "PropertySeparator", propSeparator }, { "Data", list.SurroundWithBracket() } });


            var propList = calculationToSql.ExpressionToSql(func.PropertyList, listContext , out isCorrect, out itemType, true);
            if (!isCorrect)
                return null;

            context.RecursiveFunctions.AddRange(listContext.RecursiveFunctions);
            context.AllGeneratedParameters.AddRange(listContext.AllGeneratedParameters);

            // STUFF(text, 1, n, '') removes the first n characters, where n is the entity
            // separator's length. When the separator is a non-null constant, n is computed in
            // .NET; otherwise an SQL length function computes it. Example: the separator ', '
            // gives n = 2, so ', A, B' becomes 'A, B'.
            var stuff = new SqlStuffFunction
            {
                SqlObject = propList,
                Start = new SqlConstant(1),
                Length =(entitySeparator is SqlConstant)&&(entitySeparator as SqlConstant).Value != null? new SqlConstant((entitySeparator as SqlConstant).Value.ToString().Length) : new SqlLengthFunction { SqlObject = entitySeparator },
                ReplaceWith = new SqlConstant("")
            };
            stuff.SurroundWithBrackets = true;
            return stuff;
        }
    }
}
