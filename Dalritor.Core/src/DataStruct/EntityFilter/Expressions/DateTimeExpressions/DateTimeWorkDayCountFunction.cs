using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// количество рабочих дней за указанный промежуток времени
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateWorkDayCount")]
    [LocalizedDescription("ExpressionDescription_DateWorkDayCount", true)]
    [LocalizedDescriptionList("ExpressionArg_DateWorkDayCount_1", "ExpressionArg_DateWorkDayCount_2")]
    public class DateTimeWorkdayCountFunction : DateTimeTwoParamsFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeWorkdayCountFunction"/>
        /// </summary>
        /// <param name="argument1">аргумент 1</param>
        /// <param name="argument2">аргумент 2</param>
        public DateTimeWorkdayCountFunction(Expression argument1, Expression argument2) : this(new Expression[] { argument1, argument2 }) { }


        /// <summary>
        /// создаёт новый объект <see cref="DateTimeWorkdayCountFunction"/>
        /// </summary>
        public DateTimeWorkdayCountFunction(params Expression[] arguments) : base(arguments) { }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The result is an integer count of days, unlike "workDayCountSpan", which returns a
            // time span for the same two dates.
            return ExpressionType.GetIntType(typeContext.Model);
        }

        /// <summary>
        /// вернуть тип выражения для переданного параметра
        /// </summary>
        /// <param name="i">номер параметра</param>
        /// <returns>тип выражения</returns>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            // Both parameters are dates; argument order is start, then end.
            if (i == 0)
            {
                return ExpressionType.GetDateType(typeContext.Model);
            }
            else if (i == 1)
            {
                return ExpressionType.GetDateType(typeContext.Model);
            }

            // Indexes outside 0..1 fall through to the base class.
            return base.GetParameterExpressionType(i, typeContext);
        }

        /// <summary>
        /// первый аргумент операции
        /// </summary>
        public Expression FromDate
        {
            get
            {
                // This is the start of the period, taken from argument index 0.
                return Arguments[0];
            }
        }

        /// <summary>
        /// второй аргумент операции
        /// </summary>
        public Expression ToDate
        {
            get
            {
                // This is the end of the period, taken from argument index 1.
                return Arguments[1];
            }
        }

        /// <summary>
        /// код операции
        /// </summary>
        public static String OperationCode
        {
            get
            {
                // This is the key in stored expressions, so it must not change.
                return "workDayCount";
            }
        }

        /// <summary>
        /// отображаемое имя бинарной операции
        /// </summary>
        public static String DisplayOperationCode
        {
            get
            {
                return RS.Expressions_WorkDayCount;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="DateTimeWorkdayCountFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy does not share argument nodes with the
            // original.
            return new DateTimeWorkdayCountFunction(CloneArguments());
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

        public override Expression Copy(params Expression[] args)
        {
            // Copy wraps the given arguments without cloning them.
            return new DateTimeWorkdayCountFunction(args);
        }
    }
}
