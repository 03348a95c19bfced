using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// Returns 31 December of the argument's year at 23:59:59, so every moment of that year except
    /// fractions of the final second compares as not later.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateLastDateOfYear")]
    [LocalizedDescription("ExpressionDescription_DateLastDateOfYear", true)]
    [LocalizedDescriptionList("ExpressionArg_DateBaseDateOfInterval_1")]
    public class DateTimeLastDateOfYearFunction : DateTimeBaseDateOfIntervalFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeLastDateOfYearFunction"/>
        /// </summary>
        /// <param name="argument">аргумент</param>
        public DateTimeLastDateOfYearFunction(Expression argument) : this(new Expression[] { argument }) { }
        
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeLastDateOfYearFunction"/>
        /// </summary>
        public DateTimeLastDateOfYearFunction(params Expression[] arguments) : base(arguments) { }
        
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The result is a date-time at the last second of the year.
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
                return "LastDateOfYear";
            }
        }

        /// <summary>
        /// отображаемое имя бинарной операции
        /// </summary>
        public static String DisplayOperationCode
        {
            get
            {
                return RS.Expressions_LastDateOfYear;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="DateTimeLastDateOfYearFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy shares no argument nodes with the original.
            return new DateTimeLastDateOfYearFunction(CloneArguments());
        }
        
        /// <summary>
        /// вычисляет выражение для указанной даты
        /// </summary>
        /// <param name="date">дата, для которой вычисляется выражение</param>
        /// <returns>вычисленное значение выражения</returns>
        public override System.DateTime EvaluateDate(System.DateTime date)
        {
            // December always has 31 days, so no DaysInMonth call is needed. Example: 2023-06-15
            // gives 2023-12-31 23:59:59.
            return new System.DateTime(date.Year, 12, 31, 23, 59, 59);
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
            return new DateTimeLastDateOfYearFunction(args);
        }
    }
}
