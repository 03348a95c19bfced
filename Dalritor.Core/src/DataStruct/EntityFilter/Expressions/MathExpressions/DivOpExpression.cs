using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    /// <summary>
    /// Деление
    /// </summary>
    [Common.Attributes.LocalizedDisplayName("ExpressionName_Div")]
    [Common.Attributes.LocalizedDescription("ExpressionDescription_Div", true)]
    public class DivOpExpression : OperationExpression
    {
        internal DivOpExpression()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        public DivOpExpression(Expression value1, Expression value2)
            : base(value1,value2)
        {
        }

        /// <summary>
        /// Takes only values[0] and values[1] and ignores any further entries. An array shorter
        /// than two throws IndexOutOfRangeException. Copy passes its args straight here.
        /// </summary>
        private DivOpExpression(params Expression[] values)
            : this(values[0], values[1])
        {
        }

        #region Exp members

        /// <summary>
        /// Возвращает код типа результирующей функции
        /// </summary>
        /// <param name="typeContext"></param>
        /// <param name="entityManager"></param>
        /// <returns></returns>
        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // Division always yields a number, whatever the operand types are.
            return ExpressionType.GetNumberType(typeContext.Model);
        }

        /// <summary>
        /// Возвращает код типа параметра i
        /// </summary>
        /// <param name="i"></param>
        /// <param name="typeContext"></param>
        /// <returns></returns>
        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            // Every operand must be a number, whichever index i is asked for.
            return ExpressionType.GetNumberType(typeContext.Model);
        }

        /// <summary>
        /// Код операции
        /// </summary>
        public static String OperationCode { get { return "/"; } }

        /// <summary>
        /// Код операции для отображения в редакторе.
        /// </summary>
        public static String DisplayOperationCode { get { return OperationCode; } }

        #endregion

        #region ICloneable members

        /// <summary>
        /// Создает копию выражения, не являющуюся подвыражением другого выражения
        /// </summary>
        /// <returns>Копию текущего выражения</returns>
        public override object Clone()
        {
            // Both operands are cloned as well, so the copy shares no subexpression with this
            // node.
            return new DivOpExpression((Expression) Value1.Clone(), (Expression) Value2.Clone());
        }

        #endregion

        #region Operation Expression

        /// <summary>
        /// Осуществляет оптимизацию подвыражения
        /// </summary>
        /// <param name="context">Контекст выполнения оптимизации</param>
        /// <returns>Оптимизированное подвыражение</returns>
        public override Expression Optimize(EntityTypeContext context)
        {
            // Folding happens only when both operands are constants. Any other shape goes to the
            // base optimization.
            ConstantExpression val1 = Value1 as ConstantExpression;
            if (val1 != null && Value2 is ConstantExpression)
            {
                object v1 = val1.Value;
                object v2 = ((ConstantExpression)Value2).Value;

                // A zero divisor throws at optimization time instead of folding. Double.Epsilon is
                // the smallest positive double, so the double test catches only an exact zero.
                decimal dVal = v2 is decimal ? (decimal) v2 : default(decimal);
                if ((v2 is decimal && dVal == decimal.Zero)
                    || (v2 is double && Math.Abs((double) v2) < Double.Epsilon)
                    || (v2 is Int32 && (int)v2 == 0))
                    throw new DivideByZeroException();

                // The order of these tests sets the result type. Any double operand gives a
                // double, so 1.5m / 2.0 folds to 0.75 as a double. Otherwise any decimal operand
                // gives a decimal.
                if (v1 is double || v2 is double)
                    return new ConstantExpression(Convert.ToDouble(v1) / Convert.ToDouble(v2));

                if (v1 is decimal || v2 is decimal)
                    return new ConstantExpression(Convert.ToDecimal(v1) / Convert.ToDecimal(v2));

                // Two ints divide as decimal, so 7 / 2 folds to 3.5m rather than 3.
                if (v1 is int && v2 is int)
                    return new ConstantExpression(Convert.ToDecimal(Convert.ToInt32(v1)) / Convert.ToInt32(v2));
            }
            // Constant pairs of any other types are left unfolded.
            return base.Optimize(context);
        }

        #endregion

        #region IVisitableEntity Members

        /// <summary>
        /// Выполняет посещение обработчиком visitor
        /// </summary>
        /// <typeparam name="T">Тип возвращаемого результата</typeparam>
        /// <param name="visitor">Объект, выполняющий обработку посещения</param>
        /// <returns>Результат посещения объекта обработчиком</returns>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
        #endregion

        /// <summary>
        /// Копирует объект
        /// </summary>
        /// <param name="args">Параметры</param>
        /// <returns></returns>
        public override Expression Copy(params Expression[] args)
        {
            // args must hold at least two operands.
            return new DivOpExpression(args);
        }
    }
}
