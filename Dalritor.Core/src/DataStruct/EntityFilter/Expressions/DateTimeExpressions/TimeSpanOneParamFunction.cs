using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// выражение, получающее один тип данных из промежутка времени
    /// </summary>
    [LocalizedDescriptionList("ExpressionArg_TimeSpan1_1")]
    public abstract class TimeSpanOneParamFunction : FunctionExpression
    {
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The result is a float for every derived function, since Math.Truncate returns a
            // double.
            return ExpressionType.GetFloatType(typeContext.Model);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 0)
            {
                // The single parameter must be a time span; other indexes fall through to the base
                // class.
                return ExpressionType.GetTimeSpanType(typeContext.Model);
            }
            return base.GetParameterExpressionType(i, typeContext);
        }

        /// <summary>
        /// вычислить значение операции
        /// </summary>
        /// <param name="timeSpan">промежуток времени</param>
        public abstract object Evaluate(TimeSpan timeSpan);

        /// <summary>
        /// создаёт новый объект <see cref="TimeSpanOneParamFunction"/>
        /// </summary>
        /// <param name="arguments">аргументы</param>
        protected TimeSpanOneParamFunction(params Expression[] arguments) : base(arguments) { }

        /// <summary>
        /// количество аргументов
        /// </summary>
        protected override int ArgumentsCount
        {
            get
            {
                // One argument; TimeSpanValue reads index 0 and relies on this count.
                return 1;
            }
        }

        /// <summary>
        /// This is the time span argument that Evaluate receives once it has been computed.
        /// </summary>
        public Expression TimeSpanValue
        {
            get
            {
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
