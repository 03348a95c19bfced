/*
 * Turns a container function into a reference to the current row's UID column, taking the
 * identifier parts from the formatter context. It never calls the translator back, ignores
 * convertToString, and always reports success.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    using System;


    using Utilities;

    /// <summary>
    /// Refers to the current row's UID: explicit alias first, otherwise the model table or, with
    /// views, the v-prefixed view.
    /// </summary>
    [EntityFilterExpression(typeof(ContainerFunction))]
    internal class ContainerFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out Boolean isCorrect,
            out Type resultType,
            Boolean convertToString = false)
        {
            // The result is typed as IEntity, although the emitted column is the UID.
            resultType = typeof(IEntity);
            isCorrect = true;
            if (context.MainAlias != null)
            {
                return new SqlAliasableObject(context.MainAlias, "UID");
            }
            
            if (!context.UseViews)
            {
                return new SqlAliasableObject("model", context.MainType.Name, "UID");
            }

            // For example, a main type named Doc gives model.Doc.UID with views off and
            // model.vDoc.UID with views on.
            return new SqlAliasableObject("model", $"v{context.MainType.Name}", "UID");
        }
    }
}
