/*
 * Represents a logical AND over any number of operands. The whole expression and each operand
 * position are typed as boolean. Rendering goes through the MultyExpression base, using the
 * localized display word, the code MultyAndOp and SQL AND. Its own Optimize first optimizes each
 * operand and then folds boolean constants: any false makes the result false, true constants are
 * dropped, and the tree collapses when one or no operand remains.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using System;
using System.Data.Entity.Core.EntityClient;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;


namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions
{
    /// <summary>
    /// Выражения: 
    /// И
    /// </summary>
    [LocalizedDisplayName("ExpressionName_MultyAnd")]
    [LocalizedDescription("ExpressionDescription_MultyAnd", true)]
    public class MultyAndExpression : MultyExpression
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="operands"></param>
        public MultyAndExpression(params Expression[] operands)
            : base(operands)
        {
        }

        /// <summary>
        /// Отображаемый код операции
        /// </summary>
        public static string DisplayOperationCode
        {
            // Localized word placed between operands by the base GetDisplayString, so the display
            // text follows the resource culture.
            get { return Resources.Expressions_And; }
        }

        /// <summary>
        /// Системный код операции
        /// </summary>
        public static string OperationCode
        {
            // Fixed name written first by the base ToString, e.g. MultyAndOp( a, b ).
            get { return "MultyAndOp"; }
        }

        /// <summary>
        /// Системный код операции
        /// </summary>
        public override string SystemOpCode
        {
            // Routes the base class's abstract system code to the static OperationCode, so both
            // give the same text.
            get { return OperationCode; }
        }

        /// <summary>
        /// Отображаемый код операции
        /// </summary>
        protected internal override string DisplayOpCode
        {
            get { return DisplayOperationCode; }
        }

        /// <summary>
        /// Оптимизация выражения
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override Expression Optimize(EntityTypeContext context)
        {
            // Operands are optimized first so that sub-expressions which reduce to true or false
            // constants can be folded at this level.
            MultyAndExpression optimizedMultyAnd = new MultyAndExpression(OperandList.Select(it => it.Optimize(context)).ToArray());
            // One false constant decides the conjunction, so the remaining operands are discarded:
            // AND(x, false) becomes the constant false.
            if (optimizedMultyAnd.OperandList.OfType<ConstantExpression>().Where(constExpr => constExpr.Value is bool).Any(constExpr => (!(bool)constExpr.Value)))
            {
                return new ConstantExpression(false);
            }

            // Every boolean constant left at this point is true and adds nothing, so all of them
            // are removed. Non-constant operands are kept because the null-conditional gives null,
            // which is not bool; non-boolean constants are kept too.
            Expression[] filteredOperandList =
                optimizedMultyAnd.OperandList.Where(expr => !((expr as ConstantExpression)?.Value is bool)).ToArray();

            // Optimize keeps the operand count, so a shorter filtered list means at least one true
            // constant was dropped. AND(x, true, y) becomes AND(x, y), AND(x, true) becomes x, and
            // AND(true, true) becomes the constant true.
            if (filteredOperandList.Length < OperandList.Count)
            {
                if (filteredOperandList.OnlyOne())
                {
                    return filteredOperandList.First();
                }
                if (!filteredOperandList.Any())
                {
                    return new ConstantExpression(true);
                }
                return new MultyAndExpression(filteredOperandList);
            }
            // When no constants were dropped, a one-operand AND is replaced by that operand, taken
            // from this instance's own list.
            if (optimizedMultyAnd.OperandList.Count == 1)
            {
                return OperandList.First();
            }
            return optimizedMultyAnd;
        }

        /// <summary>
        /// Sql-код операции
        /// </summary>
        protected internal override string SqlOpCode
        {
            get
            {
                // Keyword placed between operands when SQL text is produced from SqlOpCode.
                return "AND";
            }
        }

        /// <summary>
        /// Определяет и возвращает тип выражения
        /// </summary>
        /// <param name="typeContext"></param>
        /// <param name="entityManager"></param>
        /// <returns></returns>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetBooleanType(typeContext.Model);
        }

        /// <summary>
        /// Тип операндов
        /// </summary>
        /// <param name="i"></param>
        /// <param name="typeContext"></param>
        /// <returns></returns>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            // Every operand position expects a boolean, whatever index i is passed.
            return ExpressionType.GetBooleanType(typeContext.Model);
        }

        /// <summary>
        /// Клонирование
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Each operand is cloned into the new list instead of the existing operand objects
            // being reused.
            return new MultyAndExpression(OperandList.Select(operand => (Expression)operand.Clone()).ToArray());
        }

        /// <summary>
        /// Вызов парсера
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            // Dispatches to the visitor's MultyAndExpression overload rather than the base
            // MultyExpression one.
            return visitor.Visit(this);
        }

        /// <summary>
        /// Копирование
        /// </summary>
        /// <returns></returns>
        public override Expression Copy(params Expression[] args) { return new MultyAndExpression(args); }
    }
}
