using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// Количество лет (календарных, без учета данных месяца и дня) между указанными датами
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateYearsCount")]
    [LocalizedDescription("ExpressionDescription_DateYearsCount", true)]
    [LocalizedDescriptionList("ExpressionArg_DateYearsCount_1", "ExpressionArg_DateYearsCount_2")]
    public class DateTimeYearsCountFunction : DateTimeTwoParamsFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeYearsCountFunction"/>
        /// </summary>
        /// <param name="argument1">аргумент 1</param>
        /// <param name="argument2">аргумент 2</param>
        public DateTimeYearsCountFunction(Expression argument1, Expression argument2) : this(new Expression[] { argument1, argument2 }) { }
        
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeYearsCountFunction"/>
        /// </summary>
        public DateTimeYearsCountFunction(params Expression[] arguments) : base(arguments) { }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The result is an integer number of calendar years; "dateYearsCountSpan" gives the
            // same measure as a time span.
            return ExpressionType.GetIntType(typeContext.Model);
        }
        
        /// <summary>
        /// вернуть тип выражения для переданного параметра
        /// </summary>
        /// <param name="i">номер параметра</param>
        /// <returns>тип выражения</returns>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            // Both parameters are dates; the order is from, then to.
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
        /// код операции
        /// </summary>
        public static String OperationCode
        {
            get
            {
                // This is the key in stored expressions, distinct from "dateYearsCountSpan".
                return "dateYearsCount";
            }
        }

        /// <summary>
        /// отображаемое имя бинарной операции
        /// </summary>
        public static String DisplayOperationCode
        {
            get
            {
                return RS.Expressions_TimeSpanYears;
            }
        }

        /// <summary>
        /// первый аргумент операции
        /// </summary>
        public Expression FromDate
        {
            get
            {
                // This is the start date, taken from argument index 0.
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
                // This is the end date, taken from argument index 1.
                return Arguments[1];
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="DateTimeYearsCountFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy does not share argument nodes with the
            // original.
            return new DateTimeYearsCountFunction(CloneArguments());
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
            return new DateTimeYearsCountFunction(args);
        }
    }
}
