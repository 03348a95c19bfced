/*
 * Turns a report-parameter expression into a stored-procedure parameter whose value comes from
 * context.ReportParametersData. An exact key match on the field name wins first. Otherwise a
 * dotted field name is matched to a key that is its prefix, and the rest of the path is appended.
 */
using System;
using System.Linq;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter
{
    /// <summary>
    /// Форматировщик выражений с параметрами отчета в SQL выражения.
    /// </summary>
    [EntityFilterExpression(typeof(ReportParameterPropertyExpression))]
    class ReportParameterFormatter : ISqlCalculationFormatter
    {
        #region ISqlCalculationFormatter Members

        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            // The result type is object in every case, found or not.
            resultType = typeof(object);
            var expr = expression as ReportParameterPropertyExpression;
            if (expr != null && context.ReportParametersData != null)
            {
                if (context.ReportParametersData.ContainsKey(expr.FieldName))
                {
                    isCorrect = true;                    
                    return new SqlStoredProcedureParameter(context.ReportParametersData[expr.FieldName]);
                }
                else if (expr.FieldName.Contains("."))
                {
                    // With key "Contract" mapped to "X", field "Contract.Number" gives "X.Number".
                    // If several keys match, the first in dictionary enumeration order is used.
                    string foundKey = context.ReportParametersData.Keys.FirstOrDefault(k => expr.FieldName.StartsWith(k + "."));
                    if (foundKey != null)
                    {
                        var val = context.ReportParametersData[foundKey] + "." + expr.FieldName.Substring(foundKey.Length + 1);
                        isCorrect = true;
                        return new SqlStoredProcedureParameter(val);
                    }
                }
            }
            // Also reached when the context has no report parameters or the expression is not a
            // report-parameter expression.
            isCorrect = false;
            return null;
        }

        #endregion
    }
}
