using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// класс функций с двумя аргументами (типа дата/время)
    /// </summary>
    public abstract class DateTimeTwoParamsFunction : FunctionExpression
    {
        /// <summary>
        /// Subclasses read their two arguments by index 0 and 1, which depends on the count below.
        /// </summary>
        public DateTimeTwoParamsFunction(params Expression[] arguments) : base(arguments) { }

        /// <summary>
        /// количество аргументов
        /// </summary>
        protected override int ArgumentsCount
        {
            get
            {
                // Two arguments: index 0 is the start and index 1 is the end in the derived
                // functions.
                return 2;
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
