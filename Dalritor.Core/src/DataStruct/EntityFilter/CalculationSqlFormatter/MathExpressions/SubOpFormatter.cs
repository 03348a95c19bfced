namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.MathExpressions
{
    using System;
    using DataStruct.EntityFilter.Expressions.MathExpressions;
    using DataStruct.EntityFilter.Utilities;
    using Dalritor.Core.QueryBuilder.Data;
    using Dalritor.Core.QueryBuilder.Interfaces;

    [EntityFilterExpression(typeof(SubOpExpression))]
    internal class SubOpFormatter : BinaryOpFormatter
    {
        #region Methods

        protected virtual string GetOperationString()
        {
            return "-";
        }

        /// <inheritdoc/>
        protected override SqlRelationOperators GetOperation()
        {
            // Subtraction is arithmetic, not a comparison, so no relation operator applies.
            return SqlRelationOperators.NotRelationOperator;
        }

        /// <inheritdoc/>
        protected override SqlOperator GetOperator()
        {
            return SqlOperator.Minus;
        }

        /// <inheritdoc/>
        protected override bool IsInvertMeaning()
        {
            return false;
        }

        /// <inheritdoc/>
        protected override Type GetResultType(Type parameterType)
        {
            // The result keeps the operand type, so subtracting two Int32 values reports Int32.
            return parameterType;
        }

        /// <inheritdoc/>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            // Bracketing each operand keeps the grouping, so a right operand "b - c" is written as
            // "(b - c)", not as a flattened "a - b - c".
            return SqlWriterHelper.SurroundWithBracket(sql);
        }

        #endregion
    }
}
