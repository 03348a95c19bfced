using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// последняя дата в квартале для переданной в выражения даты
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateLastDateOfQuarter")]
    [LocalizedDescription("ExpressionDescription_DateLastDateOfQuarter", true)]
    [LocalizedDescriptionList("ExpressionArg_DateBaseDateOfInterval_1")]
    public class DateTimeLastDateOfQuarterFunction : DateTimeBaseDateOfIntervalFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeLastDateOfQuarterFunction"/>
        /// </summary>
        /// <param name="argument">аргумент</param>
        public DateTimeLastDateOfQuarterFunction(Expression argument) : this(new Expression[] { argument }) { }


        /// <summary>
        /// создаёт новый объект <see cref="DateTimeLastDateOfQuarterFunction"/>
        /// </summary>
        public DateTimeLastDateOfQuarterFunction(params Expression[] arguments) : base(arguments) { }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The result is a date-time at the last second of the quarter's final month.
            return ExpressionType.GetDateType(typeContext.Model);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 0)
            {
                // Only the first parameter is a date; other indexes fall through to the base
                // class.
                return ExpressionType.GetDateType(typeContext.Model);
            }
            return base.GetParameterExpressionType(i, typeContext);
        }

        /// <summary>
        /// код операции
        /// </summary>
        public static String OperationCode
        {
            get
            {
                // This is the key in stored expressions, so it must not change.
                return "LastDateOfQuarter";
            }
        }

        /// <summary>
        /// отображаемое имя бинарной операции
        /// </summary>
        public static String DisplayOperationCode
        {
            get
            {
                return RS.Expressions_LastDateOfQuarter;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="DateTimeLastDateOfQuarterFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy shares no argument nodes with the original.
            return new DateTimeLastDateOfQuarterFunction(CloneArguments());
        }

        /// <summary>
        /// вычисляет выражение для указанной даты
        /// </summary>
        /// <param name="date">дата, для которой вычисляется выражение</param>
        /// <returns>вычисленное значение выражения</returns>
        public override System.DateTime EvaluateDate(System.DateTime date)
        {
            // Integer division maps a month to the last month of its quarter. Month 5: (4/3)*3+3 =
            // 6. Month 1 gives 3 and month 12 gives 12, so the result always stays within 3..12.
            int month = ((date.Month - 1) / 3) * 3 + 3;
            // DaysInMonth gives 30 for June and 31 for March; the time is 23:59:59 so the last day
            // is fully included.
            return new System.DateTime(date.Year, month, System.DateTime.DaysInMonth(date.Year, month), 23, 59, 59);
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
            return new DateTimeLastDateOfQuarterFunction(args);
        }
    }
}
