using System;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    /// <summary>
    /// Сложение
    /// </summary>
    [Common.Attributes.LocalizedDisplayName("ExpressionName_MultyAdd")]
    [Common.Attributes.LocalizedDescription("ExpressionDescription_MultyAdd", true)]
    public class AddOpExpression : OperationExpression
    {
        internal AddOpExpression()
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="value1"></param>
        /// <param name="value2"></param>
        public AddOpExpression(Expression value1, Expression value2)
            : base(value1, value2)
        {
        }

        /// <summary>
        /// Uses only values[0] and values[1]. An array shorter than two throws
        /// IndexOutOfRangeException. Copy passes its args straight here.
        /// </summary>
        private AddOpExpression(params Expression[] values)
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
            // The result may be a number or a string.
            return ExpressionType.GetNumberType(typeContext.Model) | ExpressionType.GetStringType(typeContext.Model);
        }

        /// <summary>
        /// Возвращает код типа параметра i
        /// </summary>
        /// <param name="i"></param>
        /// <param name="typeContext"></param>
        /// <returns></returns>
        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            // Each operand may likewise be a number or a string, whatever index i is asked for.
            return ExpressionType.GetNumberType(typeContext.Model) | ExpressionType.GetStringType(typeContext.Model);
        }

        /// <summary>
        /// Код операции
        /// </summary>
        public static String OperationCode { get { return "+"; } }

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
            // Deep copy: both operands are cloned, so the new node shares no subtree with this
            // one.
            return new AddOpExpression((Expression) Value1.Clone(), (Expression) Value2.Clone());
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
            ConstantExpression val1 = Value1 as ConstantExpression;
            // Only two constant operands are folded. Anything else goes to the base optimization.
            if (val1 == null || !(Value2 is ConstantExpression))
                return base.Optimize(context);

            object v1 = val1.Value;
            object v2 = ((ConstantExpression)Value2).Value;

            // Text is tested before numbers, so "1" + 2 folds to "12", not 3.
            if (v1 is string || v2 is string)
            {
                // A null operand becomes an empty string and any other value uses ToString. So
                // null + "x" gives "x" and "a" + 5 gives "a5".
                string s1 = v1 as string ?? (v1 != null ? v1.ToString() : null) ?? String.Empty;
                string s2 = v2 as string ?? (v2 != null ? v2.ToString() : null) ?? String.Empty;
                return new ConstantExpression(s1 + s2);
            }

            // This test runs before the decimal one, so a double with a decimal yields a double. A
            // null on the other side converts to 0.
            if (v1 is double || v2 is double)
                return new ConstantExpression(Convert.ToDouble(v1) + Convert.ToDouble(v2));

            if (v1 is decimal || v2 is decimal)
                return new ConstantExpression(Convert.ToDecimal(v1) + Convert.ToDecimal(v2));

            // Two ints stay int here, unlike division, which turns them into decimal.
            if (v1 is int && v2 is int)
                return new ConstantExpression(Convert.ToInt32(v1) + Convert.ToInt32(v2));

            // Constant pairs of any other types are not folded.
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
            return new AddOpExpression(args);
        }
    }
}
