using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// текущая дата и время
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateNow")]
    [LocalizedDescription("ExpressionDescription_DateNow", true)]
    public class DateTimeNowFunction : FunctionExpression
    {
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeNowFunction"/>
        /// </summary>
        public DateTimeNowFunction() : this(new Expression[0]) { }

        /// <summary>
        /// создаёт новый объект <see cref="DateTimeNowFunction"/>
        /// </summary>
        public DateTimeNowFunction(params Expression[] arguments) : base(arguments) { }

        /// <summary>
        /// вернуть тип выражения
        /// </summary>
        /// <returns>тип выражения</returns>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // This is typed as a date like "nowDate"; the two functions differ by their operation
            // codes, not by result type.
            return ExpressionType.GetDateType(typeContext.Model);
        }

        /// <summary>
        /// код операции
        /// </summary>
        public static String OperationCode
        {
            get
            {
                // This is the key stored in serialized expressions; "now" and "nowDate" must stay
                // distinct.
                return "now";
            }
        }

        /// <summary>
        /// отображаемое имя бинарной операции
        /// </summary>
        public static String DisplayOperationCode
        {
            get
            {
                return RS.Expressions_CurrentDateAndTime;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="DateTimeNowFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // Clone passes no arguments because this function declares none.
            return new DateTimeNowFunction();
        }

        /// <summary>
        /// количество аргументов
        /// </summary>
        protected override int ArgumentsCount
        {
            get
            {
                // No arguments; the value is taken at evaluation time, so two evaluations can give
                // different results.
                return 0;
            }
        }

        /// <summary>
        /// посетитель операции
        /// </summary>
        /// <typeparam name="T">тип возвращаемого из операции-посетителя значения</typeparam>
        /// <param name="visitor">операция-посетитель</param>
        /// <returns>результат действия операции-посетителя</returns>
        public override T Accept<T>(Dalritor.Core.Expressions.IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Copy keeps the given arguments as is, while Clone always builds an empty instance.
        /// </summary>
        public override Expression Copy(params Expression[] args)
        {
            return new DateTimeNowFunction(args);
        }
    }
}
