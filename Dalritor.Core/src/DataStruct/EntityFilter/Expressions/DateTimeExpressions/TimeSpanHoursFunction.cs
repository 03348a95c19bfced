using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// выражение, возвращающее для значения в промежутке времени количество целых часов
    /// </summary>
    [LocalizedDisplayName("ExpressionName_TimeSpanHours")]
    [LocalizedDescription("ExpressionDescription_TimeSpanHours", true)]
    public class TimeSpanHoursFunction : TimeSpanOneParamFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="TimeSpanHoursFunction"/>
        /// </summary>
        public TimeSpanHoursFunction(params Expression[] arguments) : base(arguments) { }

        /// <summary>
        /// создаёт новый объект <see cref="TimeSpanHoursFunction"/>
        /// </summary>
        /// <param name="argument1">аргумент</param>
        public TimeSpanHoursFunction(Expression argument1) : this(new Expression[] { argument1 })
        {
        }

        /// <summary>
        /// код операции
        /// </summary>
        public static String OperationCode
        {
            get
            {
                // This is the key in stored expressions, so it must not change.
                return "timeSpanHours";
            }
        }

        /// <summary>
        /// отображаемое имя бинарной операции
        /// </summary>
        public static String DisplayOperationCode
        {
            get
            {
                // This is the name shown to the user; it is resolved from resources for the
                // current culture.
                return RS.Expressions_TimeSpanHours;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="TimeSpanHoursFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy does not share argument nodes with the
            // original.
            return new TimeSpanHoursFunction(CloneArguments());
        }

        /// <summary>
        /// вычислить значение операции
        /// </summary>
        /// <param name="timeSpan">промежуток времени</param>
        /// <returns>значение операции</returns>
        public override object Evaluate(TimeSpan timeSpan)
        {
            // The result is whole hours expressed in seconds. Example: 2.5 hours gives 2 × 3600 =
            // 7200. Negative spans truncate toward zero.
            return Math.Truncate(timeSpan.TotalHours) * (/*минут в часе*/60) * (/*секунд в минуте*/60);
        }

        /// <summary>
        /// посетитель операции
        /// </summary>
        /// <typeparam name="T">тип возвращаемого из операции-посетителя значения</typeparam>
        /// <param name="visitor">операция-посетитель</param>
        /// <returns>результат действия операции-посетителя</returns>
        public override T Accept<T>(Dalritor.Core.Expressions.IVisitor<T> visitor)
        {
            // Dispatches to the overload for this concrete type.
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            // Copy wraps the given arguments without cloning them.
            return new TimeSpanHoursFunction(args);
        }
    }
}
