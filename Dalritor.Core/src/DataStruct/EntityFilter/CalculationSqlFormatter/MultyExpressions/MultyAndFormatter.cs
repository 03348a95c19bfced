/*
 * Combines any number of operands into one SQL AND condition. Each operand is translated, coerced
 * into a condition object and appended in order. The chain is returned inside a condition group
 * with result type bool, and the first failing operand ends formatting with null.
 */
using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MultyExpressions
{
    [EntityFilterExpression(typeof(MultyAndExpression))]
    class MultyAndFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression,CalculationFormatterContext context,ICalculationToSql calculationToSql,  out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            isCorrect = true;
            var function = (MultyAndExpression)expression;
            SqlConditionBase condition = null;
            resultType = typeof(bool);
            foreach (Expression arg in function.Operands)
            {
                Type outType;
                SqlStatement sqlArg = calculationToSql.ExpressionToSql(arg, context,out isCorrect, out outType,false);
                if (!isCorrect)
                    return null;
                // A translated EXISTS subquery is not itself a condition, so it is wrapped in an
                // EXISTS condition.
                if (sqlArg is SqlExistsQuery)
                {
                    sqlArg = new SqlExistsCondition() { Query = (SqlExistsQuery)sqlArg };
                }
                // A CASE expression is flagged to be rendered in condition form before it joins
                // the chain.
                if (sqlArg is SqlCaseFunction)
                    (sqlArg as SqlCaseFunction).FormatForCondition = true;
                // Custom SQL and ISNULL calls become custom conditions, so they can join the AND
                // chain as written.
                if (sqlArg is SqlCustomSql || sqlArg is SqlIsNullFunction)
                    sqlArg = new SqlCustomCondition(sqlArg);

                      //оборачивем в скобки выражения типа множественных and - (выражение1) and выражение2), чтобы выражние приоритезированно выполнялось
                      // к примеру это строка:
                      //'@дейстует на О...(isnull(пакет_документов.Код,'') ='01' and isnull(группа_состояния.Код,'') <> '08')'
                if (sqlArg is SqlOperation)
                    if ((sqlArg as SqlOperation).Operator == SqlOperator.And || (sqlArg as SqlOperation).Operator == SqlOperator.Or)
                    sqlArg = new SqlCustomCondition(sqlArg);

                // Anything still not a condition is treated as a flag, so a bit column x becomes
                // (x) = 1.
                if (!(sqlArg is SqlConditionBase))
                    sqlArg = new SqlCondition() { OperandA = sqlArg.SurroundWithBracket(), Operator = SqlRelationOperators.Equal, OperandB = new SqlConstant(1) };
     
                if (condition == null)
                    condition = (SqlConditionBase)sqlArg;
                else
                {
                    // Each later operand is ANDed onto the chain built so far, so A, B, C gives A
                    // and B and C.
                    condition = condition.And((SqlConditionBase)sqlArg);
                }
            }
            return new SqlConditionGroup(condition);
        }
    }
}
