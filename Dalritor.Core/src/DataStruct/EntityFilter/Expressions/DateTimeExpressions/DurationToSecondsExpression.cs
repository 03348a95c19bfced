using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// Изменяет значение размерности времени в секундах
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DurationToSeconds")]
    [LocalizedDescription("ExpressionDescription_DurationToSeconds", true)]
    [LocalizedDescriptionList("ExpressionArg_DurationToSeconds_1")]
    public class DurationToSecondsExpression : DateTimeOneParamFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="DurationToSecondsExpression"/>
        /// </summary>
        /// <param name="argument1">аргумент 1</param>
        public DurationToSecondsExpression(Expression argument1) 
            : this(new Expression[] { argument1 }) { }
        
        /// <summary>
        /// создаёт новый объект <see cref="DurationToSecondsExpression"/>
        /// </summary>
        public DurationToSecondsExpression(params Expression[] arguments) : base(arguments) { }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The seconds come back as a float, so a fractional duration keeps its fractional part
            // in the result type.
            return ExpressionType.GetFloatType(typeContext.Model);
        }
        
        /// <summary>
        /// вернуть тип выражения для переданного параметра
        /// </summary>
        /// <param name="i">номер параметра</param>
        /// <returns>тип выражения</returns>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 0)
            {
                // The parameter is a duration type, not a time span; the TimeSpan functions take a
                // different parameter type.
                return ExpressionType.GetDurationType(typeContext.Model);
            }
            
            // Indexes other than 0 fall through to the base class.
            return base.GetParameterExpressionType(i, typeContext);
        }

        /// <summary>
        /// аргумент
        /// </summary>
        public Expression Duration
        {
            get
            {
                // This is the single argument at index 0, guaranteed by the one-argument count of
                // the base class.
                return Arguments[0];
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
                return "durationToSeconds";
            }
        }

        /// <summary>
        /// отображаемое имя бинарной операции
        /// </summary>
        public static String DisplayOperationCode
        {
            get
            {
                return RS.Expressions_DurationToSeconds;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="DurationToSecondsExpression"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy does not share argument nodes with the
            // original.
            return new DurationToSecondsExpression(CloneArguments());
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
            return new DurationToSecondsExpression(args);
        }
    }
}
