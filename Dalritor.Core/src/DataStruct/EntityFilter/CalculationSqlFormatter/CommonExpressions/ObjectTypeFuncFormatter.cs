/*
 * Produces the entity type name of the row being evaluated. Inside a select query it reads the
 * EntityTypeName column through the main alias. Otherwise it becomes a stored-procedure parameter
 * with that name, which is recorded in the context. Both branches report string and always
 * succeed.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    [EntityFilterExpression(typeof(ObjectTypeFunction))]
    internal class ObjectTypeFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out bool isCorrect,
            out Type resultType,
            bool convertToString = false)
        {
            resultType = typeof(string);
            isCorrect = true;
            // With a select query the row can be reached by alias, so the column is read from
            // MainAlias.
            if (context.SelectQuery != null)
            {
                return new SqlAliasableObject(context.MainAlias, "EntityTypeName");
            }
            else
            {
                // Without a select query there is no row alias, so the name must come in from
                // outside as a parameter. The parameter is added to the context's
                // AllGeneratedParameters along with the other generated parameters.
                var param = new SqlStoredProcedureParameter { Name = "EntityTypeName" };
                context.AllGeneratedParameters.Add(param);
                return param;
            }
        }
    }
}
