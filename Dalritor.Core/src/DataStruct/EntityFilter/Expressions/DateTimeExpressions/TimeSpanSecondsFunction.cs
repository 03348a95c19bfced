using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// выражение, возвращающее для значения в промежутке времени количество целых секунд
    /// </summary>
    [LocalizedDisplayName("ExpressionName_TimeSpanSeconds")]
    [LocalizedDescription("ExpressionDescription_TimeSpanSeconds", true)]
    public class TimeSpanSecondsFunction : TimeSpanOneParamFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="TimeSpanSecondsFunction"/>
        /// </summary>
        public TimeSpanSecondsFunction(params Expression[] arguments) : base(arguments) { }

        /// <summary>
        /// создаёт новый объект <see cref="TimeSpanSecondsFunction"/>
        /// </summary>
        /// <param name="argument1">аргумент</param>
        public TimeSpanSecondsFunction(Expression argument1) : this(new Expression[] { argument1 })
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
                return "timeSpanSeconds";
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
                return RS.Expressions_TimeSpanSeconds;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="TimeSpanSecondsFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy does not share argument nodes with the
            // original.
            return new TimeSpanSecondsFunction(CloneArguments());
        }

        /// <summary>
        /// вычислить значение операции
        /// </summary>
        /// <param name="timeSpan">промежуток времени</param>
        /// <returns>значение операции</returns>
        public override object Evaluate(TimeSpan timeSpan)
        {
            // Fractions are dropped toward zero: 12.7 seconds gives 12 and -12.7 gives -12. The
            // value stays a double, which matches the float result type.
            return Math.Truncate(timeSpan.TotalSeconds);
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
            return new TimeSpanSecondsFunction(args);
        }
    }
}
