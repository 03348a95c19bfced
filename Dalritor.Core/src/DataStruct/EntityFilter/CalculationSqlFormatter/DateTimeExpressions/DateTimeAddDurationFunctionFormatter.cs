/*
 * Translates adding a stored duration to a date into a call to dbo.fn_addDuration, whose arguments
 * are the translated start date followed by years, months, days, hours, minutes and seconds. When
 * the duration is an embedded property of the main entity type, the six parts are taken straight
 * from that property, as generated stored procedure parameters or as columns of the main alias.
 * Any other property is translated to a key, and the call is placed in a select over
 * model.EventDuration whose UID equals that key, so the parts come from that row. A duration that
 * is not an entity property expression makes the call fail with isCorrect false.
 */
using System.Linq;
using System.Linq.Expressions;

using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.DateTimeExpressions
{
    [EntityFilterExpression(typeof(DateTimeAddDurationFunction))]
    class DateTimeAddDurationFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out System.Type resultType, bool convertToString = false)
        {
            var sqlExpr = expression as DateTimeAddDurationFunction;
            resultType = typeof(System.DateTime);
            System.Type itemType;
            // The start date is translated before the duration is examined, so its failure returns
            // first and leaves isCorrect false.
            var fromDateSql = calculationToSql.ExpressionToSql(sqlExpr.FromDate, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // Only a direct entity property is accepted as the duration, because its FieldName
            // drives both the embedded lookup and the generated part names.
            if (!(sqlExpr.Duration is EntityPropertyExpression))
            {
                isCorrect = false;
                return null;
            }
            var property = sqlExpr.Duration as EntityPropertyExpression;
            // The call starts with only the start date; each path below appends the six duration
            // parts after it, so the start date stays the first argument.
            var func = new SqlFunctionCall
            {
                Name = "fn_addDuration",
                Scheme = "dbo",
                Parameters = new ExtendableList<SqlStatement> { fromDateSql }
            };
            // Parts are collected here from seconds up to years and reversed at the end to match
            // the years-first order used by the non-embedded path.
            ExtendableList<SqlStatement> parameters = new ExtendableList<SqlStatement>();
            SqlStatement statement;
            if (MetaPropertyHelper.IsEmbeddedProperty(context.MainType.GetProperty(property.FieldName, true)))
            {
                // Without a select query the parts travel as stored procedure parameters named
                // like "Field#SecondsNumber", and each is recorded in AllGeneratedParameters.
                // Inside a query they are read as columns of the main alias, named with '.' like
                // "Field.SecondsNumber", with any '#' in the column prefix changed to '.'.
                if (context.SelectQuery == null)
                {
                    statement = new SqlStoredProcedureParameter(property.FieldName + "#SecondsNumber");
                    // Every generated parameter is also added to the context's shared list, so the
                    // embedded path adds six entries to it when there is no select query.
                    context.AllGeneratedParameters.Add((SqlStoredProcedureParameter)statement);
                }
                else
                    statement = new SqlAliasableObject(context.MainAlias, (context.ColumnPrefix != null ? context.ColumnPrefix.Replace("#", ".") : "") + property.FieldName + ".SecondsNumber");
                parameters.Add(statement);
                if (context.SelectQuery == null)
                {
                    statement = new SqlStoredProcedureParameter(property.FieldName + "#MinutesNumber");
                    context.AllGeneratedParameters.Add((SqlStoredProcedureParameter)statement);
                }
                else
                    statement = new SqlAliasableObject(context.MainAlias, (context.ColumnPrefix != null ? context.ColumnPrefix.Replace("#", ".") : "") + property.FieldName + ".MinutesNumber");
                parameters.Add(statement);
                if (context.SelectQuery == null)
                {
                    statement = new SqlStoredProcedureParameter(property.FieldName + "#HoursNumber");
                    context.AllGeneratedParameters.Add((SqlStoredProcedureParameter)statement);
                }
                else
                    statement = new SqlAliasableObject(context.MainAlias, (context.ColumnPrefix != null ? context.ColumnPrefix.Replace("#", ".") : "") + property.FieldName + ".HoursNumber");
                parameters.Add(statement);
                if (context.SelectQuery == null)
                {
                    statement = new SqlStoredProcedureParameter(property.FieldName + "#DaysNumber");
                    context.AllGeneratedParameters.Add((SqlStoredProcedureParameter)statement);
                }
                else
                    statement = new SqlAliasableObject(context.MainAlias, (context.ColumnPrefix != null ? context.ColumnPrefix.Replace("#", ".") : "") + property.FieldName + ".DaysNumber");
                parameters.Add(statement);
                if (context.SelectQuery == null)
                {
                    statement = new SqlStoredProcedureParameter(property.FieldName + "#MonthsNumber");
                    context.AllGeneratedParameters.Add((SqlStoredProcedureParameter)statement);
                }
                else
                    statement = new SqlAliasableObject(context.MainAlias, (context.ColumnPrefix != null ? context.ColumnPrefix.Replace("#", ".") : "") + property.FieldName + ".MonthsNumber");
                parameters.Add(statement);
                if (context.SelectQuery == null)
                {
                    statement = new SqlStoredProcedureParameter(property.FieldName + "#YearsNumber");
                    context.AllGeneratedParameters.Add((SqlStoredProcedureParameter)statement);
                }
                else
                    statement = new SqlAliasableObject(context.MainAlias, (context.ColumnPrefix != null ? context.ColumnPrefix.Replace("#", ".") : "") + property.FieldName + ".YearsNumber");
                parameters.Add(statement);
                // Enumerable.Reverse yields the collected parts in reverse without changing the
                // list, giving fromDate, Years, Months, Days, Hours, Minutes, Seconds as the final
                // arguments.
                func.Parameters.AddRange(Enumerable.Reverse(parameters));
                return func;
            }
            // In the non-embedded path the property translates to the value matched against
            // EventDuration.UID in the select below.
            var vTime = calculationToSql.ExpressionToSql(sqlExpr.Duration, context, out isCorrect, out itemType);
            if (!isCorrect)
                return null;
            // These are bare column names, resolved against model.EventDuration in the select's
            // From clause, added in the same years-to-seconds order as the embedded path.
            func.Parameters.Add(new SqlAliasableObject("YearsNumber"));
            func.Parameters.Add(new SqlAliasableObject("MonthsNumber"));
            func.Parameters.Add(new SqlAliasableObject("DaysNumber"));
            func.Parameters.Add(new SqlAliasableObject("HoursNumber"));
            func.Parameters.Add(new SqlAliasableObject("MinutesNumber"));
            func.Parameters.Add(new SqlAliasableObject("SecondsNumber"));
            return new SqlSelectQuery
            {
                Columns = new System.Collections.Generic.List<SqlStatement> { func },
                From = new SqlFromClause(new SqlAliasableObject("model", "EventDuration")),
                Condition = new SqlCondition(new SqlAliasableObject("model", "EventDuration", "UID"), SqlRelationOperators.Equal, vTime)
            };
        }
    }
}
