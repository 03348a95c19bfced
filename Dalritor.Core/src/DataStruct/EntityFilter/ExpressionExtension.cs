using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    /// <summary>
    /// Класс расширения функциональности выражений(фильтр).
    /// </summary>
    public static class ExpressionExtension
    {
        /// <summary>
        /// Представляет выражение как пустой объект или пустое выражение.
        /// </summary>
        /// <param name="expression">Текущее выражение.</param>
        /// <returns>Признак, является ли выражение пустым объектом или выражеием.</returns>
        public static bool IsNullOrEmpty(this Expression expression)
        {
            return expression == null || expression.IsEmpty();
        }

        /// <summary>
        /// Проверяет два выражения на равенство, в том числе и константы.
        /// </summary>
        /// <param name="expression1">Первое выражение.</param>
        /// <param name="expression2">Второе выражение.</param>
        /// <param name="equalsConsts">Список разных констант.</param>
        /// <returns>Признак, являются ли выражения одинаковыми.</returns>
        public static bool EqualsWithConstantPrecision(this Expression expression1, Expression expression2,
                                                       ref List<Tuple<ConstantExpression, ConstantExpression>> equalsConsts)
        {
            if (expression1 == null) return false;
            if (expression2 == null) return false;
            var list1 = expression1.GetSubExpressions() ?? new List<Expression>();
            var list2 = expression2.GetSubExpressions() ?? new List<Expression>();
            // Leaves are compared by their text; for two constants the only hard mismatch is NULL
            // against non-NULL.
            if (!list1.Any() && !list2.Any())
            {
                if (expression1 is ConstantExpression && expression2 is ConstantExpression)
                {
                    if (expression1.ToString() == "NULL" && expression2.ToString() != "NULL" ||
                        expression1.ToString() != "NULL" && expression2.ToString() == "NULL") return false;
                    if (expression1.ToString() == expression2.ToString()) return true;
                    // Two constants that differ but are both non-NULL still count as equal; the
                    // pair is recorded so the caller can see which values differ, e.g. 5 vs 7 adds
                    // (5,7) and returns true.
                    if (equalsConsts == null) equalsConsts = new List<Tuple<ConstantExpression, ConstantExpression>>();
                    equalsConsts.Add(new Tuple<ConstantExpression, ConstantExpression>(expression1 as ConstantExpression, expression2 as ConstantExpression));
                    return true;
                }

                if (expression1.ToString() == expression2.ToString()) return true;
            }
            else if (list1.Count() == list2.Count())
            {
                // The node kind must match by class name; only then are the children compared
                // pairwise in order.
                if (expression1.GetType().Name != expression2.GetType().Name)
                    return false;

                var enumerator = list2.GetEnumerator();
                foreach (var exp1 in list1)
                {
                    enumerator.MoveNext();
                    var exp2 = enumerator.Current;
                    if (!EqualsWithConstantPrecision(exp1, exp2, ref equalsConsts))
                        return false;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Меняет имя поля в выражениях PropertyExpressionBase.
        /// </summary>
        /// <param name="expressions">Выражения.</param>
        /// <param name="oldFieldName">Старое имя поля.</param>
        /// <param name="newFieldName">Новое имя поля.</param>
        public static void ReplacePropertyExpressionsFieldNames(this IEnumerable<EntityPropertyExpression> expressions, String oldFieldName, String newFieldName)
        {
            foreach (var propExp in expressions)
            {
                // Matches the whole field or a dotted path below it, e.g. "A" renames "A.B" to
                // "X.B" but not "AB". Only the leading part is swapped, so "A.A" becomes "X.A".
                if (propExp.FieldName == oldFieldName || propExp.FieldName.StartsWith(oldFieldName + "."))
                    propExp.SetFieldName(newFieldName + propExp.FieldName.Substring(oldFieldName.Length));
            }
        }

        /// <summary>
        /// Собирает форматную строку (шаблон) из частей в заданном порядке.
        /// </summary>
        /// <param name="parts">Части шаблона: константы и свойства.</param>
        /// <returns>Функция шаблона с этими частями в качестве аргументов.</returns>
        public static PatternFunction AsPatternPresentation(this Expression[] parts)
        {
            return new PatternFunction(parts);
        }
    }
}
