using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// выражение, возвращающее для значения в промежутке времени количество целых минут
    /// </summary>
    [LocalizedDisplayName("ExpressionName_TimeSpanMinutes")]
    [LocalizedDescription("ExpressionDescription_TimeSpanMinutes", true)]
    public class TimeSpanMinutesFunction : TimeSpanOneParamFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="TimeSpanMinutesFunction"/>
        /// </summary>
        public TimeSpanMinutesFunction(params Expression[] arguments) : base(arguments) { }

        /// <summary>
        /// создаёт новый объект <see cref="TimeSpanMinutesFunction"/>
        /// </summary>
        /// <param name="argument1">аргумент</param>
        public TimeSpanMinutesFunction(Expression argument1) : this(new Expression[] { argument1 })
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
                return "timeSpanMinutes";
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
                return RS.Expressions_TimeSpanMinutes;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="TimeSpanMinutesFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy does not share argument nodes with the
            // original.
            return new TimeSpanMinutesFunction(CloneArguments());
        }

        /// <summary>
        /// вычислить значение операции
        /// </summary>
        /// <param name="timeSpan">промежуток времени</param>
        /// <returns>значение операции</returns>
        public override object Evaluate(TimeSpan timeSpan)
        {
            // The result is whole minutes expressed in seconds. Example: 90.9 minutes gives 90 ×
            // 60 = 5400. Negative spans truncate toward zero.
            return Math.Truncate(timeSpan.TotalMinutes) * (/*секунд в минуте*/60);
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
            return new TimeSpanMinutesFunction(args);
        }
    }
}
