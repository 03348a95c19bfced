using System;
using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter
{
    /// <summary>
    /// Базовый форматировщик выражений бинарных операций в SQL выражения.
    /// </summary>
    abstract class BinaryOpFormatter : ISqlCalculationFormatter
    {
        #region BinaryOpFormatter Members

        /// <summary>
        /// Возвращает выражения связи между операндами.
        /// </summary>
        /// <returns>Выражения связи между операндами.</returns>
        protected abstract SqlRelationOperators GetOperation();

        /// <summary>
        /// Возвращает выражения операции между операндами.
        /// </summary>
        /// <returns>Выражения операции между операндами.</returns>
        protected abstract SqlOperator GetOperator();

        /// <summary>
        /// Определяет надо ли инвертировать значение сравнений
        /// </summary>
        /// <returns>Является ли сравнение в Sql инвертированным</returns>
        protected abstract bool IsInvertMeaning();

        /// <summary>
        /// Возвращает тип результата операции.
        /// </summary>
        /// <param name="parameterType">Тип параметра операции.</param>
        protected abstract Type GetResultType(Type parameterType);

        /// <summary>
        /// Позволяет изменить элемент выражения выражения для эффективного выполнения операции.
        /// </summary>
        /// <param name="sql">Выражение SQL.</param>
        /// <param name="parameterType">Тип параметра операции.</param>
        /// <returns>Возвращает модифицированное выражение SQL если это необходимо.</returns>
        protected virtual SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            return sql;
        }

        #endregion

        #region ISqlCalculationFormatter Members

        /// <summary>
        /// Both operands must convert successfully; the first failure returns null with isCorrect
        /// false.
        /// </summary>
        public virtual SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            resultType = null;
            var function = expression as OperationExpression;
            // The null check runs after the cast, so a null expression fails the assertion and
            // does not return incorrect.
            AssertHelper.AssertNotNull(expression, "expression");
            if (function == null)
            {
                isCorrect = false;
                return null;
            }

            Type resultType1;
            SqlStatement result1 = calculationToSql.ExpressionToSql(function.Value1, context, out isCorrect, out resultType1, false);
            if (!isCorrect)
            {
                return null;
            }

            Type resultType2;
            SqlStatement result2 = calculationToSql.ExpressionToSql(function.Value2, context, out isCorrect, out resultType2, false);
            if (!isCorrect)
            {
                return null;
            }

            // The string type is kept only when both sides are strings; otherwise the non-string
            // side's type wins. Example: string and int give int.
            if (resultType1 == typeof(string) && resultType2 == typeof(string)) { }
            else
            {
                resultType1 = resultType1 != typeof(string) ? resultType1 : resultType2;
            }
            resultType = GetResultType(resultType1);

            // Relational operators produce a condition; NotRelationOperator marks an arithmetic
            // operation instead.
            if (this.GetOperation() != SqlRelationOperators.NotRelationOperator)
            {
                return new SqlCondition
                            {
                                OperandA = this.PrepareArgument(SqlWriterHelper.SurroundWithBracket(result1), resultType1),
                                Operator = this.GetOperation(),
                                OperandB = this.PrepareArgument(SqlWriterHelper.SurroundWithBracket(result2), resultType1),
                                InvertMeaning = IsInvertMeaning()
                            };
            }
            return new SqlOperation
                        {
                            OperandA = this.PrepareArgument(SqlWriterHelper.SurroundWithBracket(result1), resultType1),
                            OperandB = this.PrepareArgument(SqlWriterHelper.SurroundWithBracket(result2), resultType1),
                            Operator = this.GetOperator()
                        };
        }

        #endregion
    }
}
