/*
 * Translates a searched switch into a condition-based case statement. Each case's option becomes a
 * WHEN condition and its result becomes the branch value, and the default result becomes the else
 * part. Any failed translation returns null with isCorrect false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.LogicalExpressions
{
    [EntityFilterExpression(typeof(SwitchSearchFunction))]
    class SwitchSearchFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            var calcFunc = expression as SwitchSearchFunction;
            resultType = typeof (bool);
            if (calcFunc == null)
            {
                isCorrect = false;
                return null;
            }
            var dict=new Dictionary<SqlConditionBase,SqlStatement>();
            // OfType skips operands that are not CaseFunction instances; with no cases the body
            // stays empty and only the default remains.
            foreach (var caseFunc in calcFunc.Cases.Operands.OfType<CaseFunction>())
            {
                var condition = calculationToSql.ExpressionToSql(caseFunc.Option, context, out isCorrect, out resultType, false);
                var whenCondition=condition as SqlConditionBase;
                // An option that is not already a condition is compared with the constant true.
                if (whenCondition == null)
                    whenCondition = new SqlCondition(condition, SqlRelationOperators.Equal, new SqlConstant(true));
                if (!isCorrect)
                    return null;
                var resultStatement = calculationToSql.ExpressionToSql(caseFunc.Result, context, out isCorrect, out resultType, false);
                if (!isCorrect)
                    return null;
                // Boolean results have to be values inside a case branch, so a nested case is
                // flagged for condition form and a condition c becomes if(c, 1, 0).
                if (resultType == typeof (bool))
                {
                    if (resultStatement is SqlCaseFunction)
                        (resultStatement as  SqlCaseFunction).FormatForCondition = true;
                    else if (resultStatement is SqlConditionBase)
                        resultStatement = new SqlIfFunction((SqlConditionBase)resultStatement, new SqlConstant(1))
                        {
                            Else = new SqlConstant(0)
                        };
                }
                // Dictionary.Add throws ArgumentException for a key that is already present.
                dict.Add(whenCondition, resultStatement);
            }

            // resultType ends as the default result's type, overwriting the types seen for the
            // cases.
            var elseStatement = calculationToSql.ExpressionToSql(calcFunc.DefaultResult, context, out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;

            return new SqlConditionCaseFunction
            {
                Else = elseStatement,
                Body = dict
            };
        }
    }
}
