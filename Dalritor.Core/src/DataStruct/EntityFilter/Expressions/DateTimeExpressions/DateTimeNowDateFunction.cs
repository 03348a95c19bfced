using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// текущая дата
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateNowDate")]
    [LocalizedDescription("ExpressionDescription_DateNowDate", true)]
    public class DateTimeNowDateFunction : FunctionExpression
    {
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeNowDateFunction"/>
        /// </summary>
        public DateTimeNowDateFunction() : this(new Expression[0]) { }

        /// <summary>
        /// создаёт новый объект <see cref="DateTimeNowDateFunction"/>
        /// </summary>
        public DateTimeNowDateFunction(params Expression[] arguments) : base(arguments) { }

        /// <summary>
        /// вернуть тип выражения
        /// </summary>
        /// <returns>тип выражения</returns>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The result type is a date even though the value comes from the current moment, so
            // callers can compare it with date fields without converting.
            return ExpressionType.GetDateType(typeContext.Model);
        }

        /// <summary>
        /// код операции
        /// </summary>
        public static String OperationCode
        {
            get
            {
                // The code is the key the expression parser and serializer use for this function;
                // changing it breaks stored expressions that use "nowDate".
                return "nowDate";
            }
        }

        /// <summary>
        /// отображаемое имя бинарной операции
        /// </summary>
        public static String DisplayOperationCode
        {
            get
            {
                return RS.Expressions_CurrentDate;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="DateTimeNowDateFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // No arguments are copied because ArgumentsCount is zero, so there is nothing to carry
            // over.
            return new DateTimeNowDateFunction();
        }

        /// <summary>
        /// количество аргументов
        /// </summary>
        protected override int ArgumentsCount
        {
            get
            {
                // Zero arguments: the function reads the current date itself, and an argument
                // passed in would not match the declared count.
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
        /// Copy wraps whatever arguments it is given, unlike Clone, which always builds an empty
        /// instance.
        /// </summary>
        public override Expression Copy(params Expression[] args)
        {
            return new DateTimeNowDateFunction(args);
        }
    }
}
