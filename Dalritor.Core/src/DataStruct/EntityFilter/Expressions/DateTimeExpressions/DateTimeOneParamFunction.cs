using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// класс функций с одним аргументом (типа дата/время)
    /// </summary>
    public abstract class DateTimeOneParamFunction : MathFunction
    {
        /// <summary>
        /// Derived functions must still supply exactly one argument; ArgumentsCount declares that.
        /// </summary>
        public DateTimeOneParamFunction(params Expression[] arguments) : base(arguments) { }

        /// <summary>
        /// количество аргументов
        /// </summary>
        protected override int ArgumentsCount
        {
            get
            {
                // One argument; the DateTime property reads index 0 and relies on this count.
                return 1;
            }
        }

        /// <summary>
        /// выражение данной функции
        /// </summary>
        public Expression DateTime
        {
            get
            {
                // This assumes the argument list holds at least one element.
                return Arguments[0];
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
            // This is the fallback dispatch for derived types that do not override Accept.
            return visitor.Visit(this);
        }
    }
}
