/*
 * Formatters for relational filter expressions, each tagged with EntityFilterExpression naming the
 * expression type it turns into SQL. The between, IN, not-null and null-coalescing formatters
 * implement ISqlCalculationFormatter directly. They translate their operands through the shared
 * ICalculationToSql translator, stop with null and isCorrect false at a failed translation, and
 * build SQL objects such as SqlBetweenOperation or SqlCondition. The comparison formatters derive
 * from BinaryOpFormatter and only return the relation operator, a bool result type, bracketed
 * arguments and an inversion flag. Several paths fall back to constant conditions such as 1 = 0
 * that never hold.
 */
using System;
using System.Linq.Expressions;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.RelationExpressions
{
    [EntityFilterExpression(typeof(BetweenOpExpression))]
    class BetweenFormatter: ISqlCalculationFormatter
    {
        /// <summary>
        /// Builds value BETWEEN lower AND upper for a BetweenOpExpression, reporting a bool result.
        /// </summary>
        public SqlStatement Format(Expression expression, CalculationFormatterContext context,
            ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType,
            bool convertToString = false)
        {
            var expr = expression as BetweenOpExpression;
            resultType = typeof(bool);
            AssertHelper.AssertNotNull(expression, "expression");
            if (expr == null)
            {
                isCorrect = false;
                return null;
            }

            // The bounds are translated before the tested value, in the order ValueFrom, ValueTo,
            // Value. The first failure returns null, leaving isCorrect false from that call.
            Type temp;
            SqlStatement valueFrom = calculationToSql.ExpressionToSql(expr.ValueFrom, context, out isCorrect, out temp);
            if (!isCorrect)
            {
                return null;
            }

            SqlStatement valueTo = calculationToSql.ExpressionToSql(expr.ValueTo, context, out isCorrect, out temp);
            if (!isCorrect)
            {
                return null;
            }

            SqlStatement value = calculationToSql.ExpressionToSql(expr.Value, context, out isCorrect, out temp);
            if (!isCorrect)
            {
                return null;
            }

            // для дат пустая верхняя граница заменяется текущей датой
            if (expr.Value is Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.ConstantExpression && ((Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.ConstantExpression)expr.Value).Value is DateTime)
            {
                // Only a constant DateTime as the tested value takes this path. The upper bound is
                // wrapped in SqlIsNullFunction with the current UTC date as fallback, so a range
                // with a start but a null end is checked up to now. OperandA to OperandC hold
                // value, lower and upper bound in that order.
                return new SqlBetweenOperation()
                {
                    OperandA = value,
                    OperandB = valueFrom,
                    OperandC = new SqlIsNullFunction(valueTo, new SqlGetUtcDateFunction()),
                    SurroundWithBrackets = true
                };
            }
            else
            {
                // Every other tested value, including a date column or computed date, keeps the
                // upper bound exactly as translated.
                return new SqlBetweenOperation()
                {
                    OperandA = value,
                    OperandB = valueFrom,
                    OperandC = valueTo,
                    SurroundWithBrackets = true
                };
            }
        }
    }

    /// <summary>
    /// Класс для представления равенства в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof (EqualOpExpression))]
    class EqualOpFormatter : BinaryOpFormatter
    {
        /// <summary>
        /// Строковое представление операции.
        /// </summary>
        protected virtual string GetOperationString()
        {
            return "=";
        }

        /// <summary>
        /// Получение операции присоединения.
        /// </summary>
        protected override SqlRelationOperators GetOperation()
        {
            // Equal relation for BinaryOpFormatter; with IsInvertMeaning returning false the
            // comparison stays a plain equality.
            return SqlRelationOperators.Equal;
        }

        /// <summary>
        /// Получение типа функции по типу проверяемой переменной.
        /// </summary>
        protected override Type GetResultType(Type parameterType)
        {
            // The outcome of a comparison is a condition, so bool is reported whatever type the
            // compared parameter has.
            return typeof (bool);
        }

        /// <summary>
        /// Подготовка выражения к обернутому состоянию.
        /// </summary>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            // Every argument is passed through SqlWriterHelper.SurroundWithBracket before it is
            // placed beside the operator.
            return SqlWriterHelper.SurroundWithBracket(sql);
        }

        /// <summary>
        /// Получение операции оператора.
        /// </summary>
        protected override SqlOperator GetOperator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Инвертирование значения функции.
        /// </summary>
        protected override bool IsInvertMeaning()
        {
            return false;
        }
    }

    /// <summary>
    /// Класс для представления списка включения в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof(InListFunction))]
    class InListFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// Форматирование выражения списка включения в объекты SQLita.
        /// </summary>
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            // expression is expected to be an InListFunction. Standard is translated first, so a
            // Standard that fails to translate fails the whole call even when the list is empty.
            var expr = expression as InListFunction;
            resultType = typeof (bool);
            Type temp;
            SqlStatement first = calculationToSql.ExpressionToSql(expr.Standard, context, out isCorrect, out temp);
            if (!isCorrect)
            {
                return null;
            }
            // An empty list yields 1 = 0, a condition that never holds, instead of an IN with no
            // items.
            if (expr.Values.Operands.Length == 0)
            {
                return SqlCondition.Equals(new SqlConstant(1), new SqlConstant(0));
            }
            // A constant null Standard also yields 1 = 0, since in SQL a NULL value never matches
            // through IN.
            if (first is SqlConstant && (first as SqlConstant).Value == null)
            {
                return SqlCondition.Equals(new SqlConstant(1), new SqlConstant(0));
            }
            var sql = new SqlConstantArray();
            // Items are translated in list order. A constant null item turns the whole filter into
            // 1 = 0, and any item that does not translate to a SqlConstant makes the cast below
            // throw InvalidCastException.
            foreach (Expression oper in expr.Values.Operands)
            {
                SqlStatement value = calculationToSql.ExpressionToSql(oper, context, out isCorrect, out temp);
                if (!isCorrect)
                {
                    return null;
                }
                if (value is SqlConstant && (value as SqlConstant).Value == null)
                {
                    return SqlCondition.Equals(new SqlConstant(1), new SqlConstant(0));
                }
                sql.Constants.Add((SqlConstant)value);
            }
            // For Standard Status and items 1 and 2 this builds Status IN (1, 2), with the
            // constant array surrounded by brackets.
            return new SqlCondition
                       {
                           OperandA = first,
                           Operator = SqlRelationOperators.In,
                           OperandB = SqlWriterHelper.SurroundWithBracket(sql)
                       };
        }
    }

    /// <summary>
    /// Класс для представления списка включения в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof(InExpression))]
    class InOpFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// Форматирование выражения списка включения в объекты SQLita.
        /// </summary>
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            // Same flow as InListFormatter, but it reads Value and the InValues array; expression
            // is expected to be an InExpression.
            var expr = expression as InExpression;
            resultType = typeof (bool);
            Type temp;
            SqlStatement first = calculationToSql.ExpressionToSql(expr.Value, context, out isCorrect, out temp);
            if (!isCorrect)
            {
                return null;
            }

            // An empty InValues array, a constant null Value, or a constant null item each yield
            // the never-true condition 1 = 0.
            if (expr.InValues.Length == 0)
            {
                return SqlCondition.Equals(new SqlConstant(1), new SqlConstant(0));
            }
            if (first is SqlConstant && (first as SqlConstant).Value == null)
            {
                return SqlCondition.Equals(new SqlConstant(1), new SqlConstant(0));
            }

            var sql = new SqlConstantArray();
            foreach (var oper in expr.InValues)
            {
                SqlStatement value = calculationToSql.ExpressionToSql(oper, context, out isCorrect, out temp);
                if (!isCorrect)
                {
                    return null;
                }
                if (value is SqlConstant && (value as SqlConstant).Value == null)
                {
                    return SqlCondition.Equals(new SqlConstant(1), new SqlConstant(0));
                }
                
                sql.Constants.Add(value as SqlConstant);
            }
            // Value IN (items), with the constant array in brackets, the same shape
            // InListFormatter produces.
            return new SqlCondition
                       {
                           OperandA = first,
                           Operator = SqlRelationOperators.In,
                           OperandB = SqlWriterHelper.SurroundWithBracket(sql)
                       };
        }
    }

    /// <summary>
    /// Класс для представления меньше в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof (LessOpExpression))]
    class LessOpFormatter : BinaryOpFormatter
    {
        /// <summary>
        /// Строковое представление операции.
        /// </summary>
        protected virtual string GetOperationString()
        {
            return "<";
        }

        /// <summary>
        /// Получение операции присоединения.
        /// </summary>
        protected override SqlRelationOperators GetOperation()
        {
            // LessThan relation, bool result, bracketed arguments and no inversion.
            return SqlRelationOperators.LessThan;
        }

        /// <summary>
        /// Получение типа функции по типу проверяемой переменной.
        /// </summary>
        protected override Type GetResultType(Type parameterType)
        {
            return typeof (bool);
        }

        /// <summary>
        /// Подготовка выражения к обернутому состоянию.
        /// </summary>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            return SqlWriterHelper.SurroundWithBracket(sql);
        }

        /// <summary>
        /// Получение операции оператора.
        /// </summary>
        protected override SqlOperator GetOperator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Инвертирование значения функции.
        /// </summary>
        protected override bool IsInvertMeaning()
        {
            return false;
        }
    }

    /// <summary>
    /// Класс для представления меньше или равно в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof(LessOrEqualOpExpression))]
    class LessOrEqualOpFormatter : BinaryOpFormatter
    {
        /// <summary>
        /// Строковое представление операции.
        /// </summary>
        protected virtual string GetOperationString()
        {
            return "<=";
        }

        /// <summary>
        /// Получение операции присоединения.
        /// </summary>
        protected override SqlRelationOperators GetOperation()
        {
            // LessThanOrEqual relation, otherwise configured like LessOpFormatter.
            return SqlRelationOperators.LessThanOrEqual;
        }

        /// <summary>
        /// Получение типа функции по типу проверяемой переменной.
        /// </summary>
        protected override Type GetResultType(Type parameterType)
        {
            return typeof(bool);
        }

        /// <summary>
        /// Подготовка выражения к обернутому состоянию.
        /// </summary>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            return SqlWriterHelper.SurroundWithBracket(sql);
        }

        /// <summary>
        /// Получение операции оператора.
        /// </summary>
        protected override SqlOperator GetOperator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Инвертирование значения функции.
        /// </summary>
        protected override bool IsInvertMeaning()
        {
            return false;
        }
    }

    /// <summary>
    /// Класс для представления больше в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof (MoreOpExpression))]
    class MoreOpFormatter : BinaryOpFormatter
    {
        /// <summary>
        /// Строковое представление операции.
        /// </summary>
        protected virtual string GetOperationString()
        {
            return ">";
        }

        /// <summary>
        /// Получение операции присоединения.
        /// </summary>
        protected override SqlRelationOperators GetOperation()
        {
            // GreaterThan relation, bool result, bracketed arguments and no inversion.
            return SqlRelationOperators.GreaterThan;
        }

        /// <summary>
        /// Получение типа функции по типу проверяемой переменной.
        /// </summary>
        protected override Type GetResultType(Type parameterType)
        {
            return typeof (bool);
        }

        /// <summary>
        /// Подготовка выражения к обернутому состоянию.
        /// </summary>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            return SqlWriterHelper.SurroundWithBracket(sql);
        }

        /// <summary>
        /// Получение операции оператора.
        /// </summary>
        protected override SqlOperator GetOperator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Инвертирование значения функции.
        /// </summary>
        protected override bool IsInvertMeaning()
        {
            return false;
        }
    }

    /// <summary>
    /// Класс для представления больше или равно в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof(MoreOrEqualOpExpression))]
    class MoreOrEqualOpFormatter : BinaryOpFormatter
    {
        /// <summary>
        /// Строковое представление операции.
        /// </summary>
        protected virtual string GetOperationString()
        {
            return ">=";
        }

        /// <summary>
        /// Получение операции присоединения.
        /// </summary>
        protected override SqlRelationOperators GetOperation()
        {
            // GreaterThanOrEqual relation, otherwise configured like MoreOpFormatter.
            return SqlRelationOperators.GreaterThanOrEqual;
        }

        /// <summary>
        /// Получение типа функции по типу проверяемой переменной.
        /// </summary>
        protected override Type GetResultType(Type parameterType)
        {
            return typeof(bool);
        }

        /// <summary>
        /// Подготовка выражения к обернутому состоянию.
        /// </summary>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            return SqlWriterHelper.SurroundWithBracket(sql);
        }

        /// <summary>
        /// Получение операции оператора.
        /// </summary>
        protected override SqlOperator GetOperator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Инвертирование значения функции.
        /// </summary>
        protected override bool IsInvertMeaning()
        {
            return false;
        }
    }

    /// <summary>
    /// Класс для представления не равно в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof(NotEqualOpExpression))]
    class NotEqualOpFormatter : BinaryOpFormatter
    {
        /// <summary>
        /// Строковое представление операции.
        /// </summary>
        protected virtual string GetOperationString()
        {
            return "<>";
        }

        /// <summary>
        /// Получение операции присоединения.
        /// </summary>
        protected override SqlRelationOperators GetOperation()
        {
            // Returns Equal rather than a separate not-equal operator. Paired with IsInvertMeaning
            // returning true below, the negation is expressed through inversion of an equality.
            return SqlRelationOperators.Equal;
        }

        /// <summary>
        /// Получение типа функции по типу проверяемой переменной.
        /// </summary>
        protected override Type GetResultType(Type parameterType)
        {
            return typeof(bool);
        }

        /// <summary>
        /// Подготовка выражения к обернутому состоянию.
        /// </summary>
        protected override SqlStatement PrepareArgument(SqlStatement sql, Type parameterType)
        {
            return SqlWriterHelper.SurroundWithBracket(sql);
        }

        /// <summary>
        /// Получение операции оператора.
        /// </summary>
        protected override SqlOperator GetOperator()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Инвертирование значения функции.
        /// </summary>
        protected override bool IsInvertMeaning()
        {
            // Keep this true while GetOperation returns Equal; the two together describe
            // not-equal, and changing only one of them turns the filter into a plain equality.
            return true;
        }
    }

    /// <summary>
    /// Класс для представления проверки на null в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof(NotNullFunction))]
    class NotNullFuncFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// Форматирование выражения проверки на null в объекты SQLita.
        /// </summary>
        public SqlStatement Format(Expression expression, CalculationFormatterContext retriever, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            // The direct cast throws InvalidCastException for any other expression type. Field,
            // Const and Arguments[0] are tried in that order, and the first one that is set
            // decides the result.
            resultType = typeof (bool);
            Type temp;
            NotNullFunction expr = (NotNullFunction)expression;
            if (expr.Field != null)
            {
                SqlStatement sql = calculationToSql.ExpressionToSql(expr.Field, retriever, out isCorrect, out temp);
                if (!isCorrect)
                {
                    return null;
                }
                // A field that translates to null yields 1 = 2, a condition that never holds, so a
                // field without SQL never passes as non-null.
                if (sql == null)
                {
                        return new SqlCondition
                        {
                            OperandA = new SqlConstant(1),
                            OperandB = new SqlConstant(2),
                            Operator = SqlRelationOperators.Equal
                        };
                }
                // A subquery is limited to one row with Top = 1 so its result can be tested as a
                // single value.
                if (sql is SqlSelectQuery)
                {
                    (sql as SqlSelectQuery).Top = 1;
                }
                // The check is an IS comparison against a null constant with InvertMeaning set,
                // rather than a dedicated not-null operator.
                return new SqlCondition(sql, SqlRelationOperators.Is, new SqlConstant(null), false) {InvertMeaning = true}
                        ;
            }
            // Const follows the same path as Field, but a null translation result is not turned
            // into 1 = 2 here.
            if (expr.Const != null)
            {
                SqlStatement sql = calculationToSql.ExpressionToSql(expr.Const, retriever, out isCorrect, out temp);
                if (!isCorrect)
                {
                    return null;
                }
                if (sql is SqlSelectQuery)
                {
                    (sql as SqlSelectQuery).Top = 1;
                }
                return new SqlCondition(sql, SqlRelationOperators.Is, new SqlConstant(null), false)
                           {InvertMeaning = true}
                    ;
            }
            // The first argument is used only when neither Field nor Const is set. It becomes a
            // SqlNotNullFunction over the bracketed value rather than an IS comparison.
            if (expr.Arguments[0] != null)
            {
                SqlStatement value = calculationToSql.ExpressionToSql(expr.Arguments[0], retriever, out isCorrect, out temp);
                if (!isCorrect)
                {
                    return null;
                }
                return new SqlNotNullFunction
                           {
                               InnerSql = SqlWriterHelper.SurroundWithBracket(value)
                           }
                    ;
            }
            // With nothing to test, the formatter reports failure.
            isCorrect = false;
            return null;
        }
    }


    /// <summary>
    /// Класс для представления получения значения или, если null, то значения по умолчанию в SQLita.
    /// </summary>
    [EntityFilterExpression(typeof(NullCoalescingFunction))]
    class NullCoalescingFunctionFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// Форматирование выражения получения значения или, если null, то значения по умолчанию в объекты SQLita.
        /// </summary>
        public SqlStatement Format(Expression expression, CalculationFormatterContext context,
            ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            // expression is expected to be a NullCoalescingFunction. DefaultValue is translated
            // before BaseExpression, so resultType ends up as the base expression's type.
            var expr = expression as NullCoalescingFunction;
            SqlStatement second = calculationToSql.ExpressionToSql(expr.DefaultValue, context, out isCorrect, out resultType);
            if (!isCorrect)
            {
                return null;
            }
            SqlStatement first = calculationToSql.ExpressionToSql(expr.BaseExpression, context, out isCorrect, out resultType);
            if (!isCorrect)
            {
                return null;
            }
            // A bool base is returned unchanged, without any fallback to the default.
            if (resultType == typeof (bool))
            {
                return first;
            }
            // For a constant base the choice is made while formatting: a non-null constant returns
            // the base, a null constant returns the default, and no ISNULL is emitted.
            if (expr.BaseExpression is Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.ConstantExpression)
            {
                if (((Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.ConstantExpression) expr.BaseExpression).Value != null)
                {
                    return first;
                }
                return second;
            }
            // Both sides are rendered with the context adapter and compared as text. A base that
            // writes exactly like the never-true condition 1 = 0 is returned without wrapping.
            if (first.Write(context.Adapter) == SqlCondition.Equals(new SqlConstant(1), new SqlConstant(0)).Write(context.Adapter))
            {
                return first ;
            }
            // In all other cases the base is wrapped with the default as fallback; for base Price
            // and default 0 this is SqlIsNullFunction(Price, 0).
            return new SqlIsNullFunction(first, second) ;
        }
    }
}
