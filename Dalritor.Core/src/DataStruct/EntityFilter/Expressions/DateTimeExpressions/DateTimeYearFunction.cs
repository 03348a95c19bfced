using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using System;

using RS = Dalritor.Common.Resource.Properties.Resources;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions
{
    /// <summary>
    /// выражение, получающее год из заданной в выражении даты
    /// </summary>
    [LocalizedDisplayName("ExpressionName_DateYear")]
    [LocalizedDescription("ExpressionDescription_DateYear", true)]
    [LocalizedDescriptionList("ExpressionArg_DateYear_1")]
    public class DateTimeYearFunction : DateTimeOneParamFunction
    {
        /// <summary>
        /// создаёт новый объект <see cref="DateTimeYearFunction"/>
        /// </summary>
        /// <param name="argument">аргумент</param>
        public DateTimeYearFunction(Expression argument) : this(new Expression[] { argument }) { }


        /// <summary>
        /// создаёт новый объект <see cref="DateTimeYearFunction"/>
        /// </summary>
        public DateTimeYearFunction(params Expression[] arguments) : base(arguments) { }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The year comes back as an integer, so comparisons must use numbers, not dates.
            return ExpressionType.GetIntType(typeContext.Model);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 0)
            {
                // The argument must be a date; other indexes fall through to the base class.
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
                return "year";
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
                return RS.Expressions_Year;
            }
        }

        /// <summary>
        /// создаёт копию объекта <see cref="DateTimeYearFunction"/>
        /// </summary>
        /// <returns>копия объекта</returns>
        public override object Clone()
        {
            // The arguments are cloned so the copy does not share argument nodes with the
            // original.
            return new DateTimeYearFunction(CloneArguments());
        }

        /// <summary>
        /// посетитель операции
        /// </summary>
        /// <typeparam name="T">тип возвращаемого из операции-посетителя значения</typeparam>
        /// <param name="visitor">операция-посетитель</param>
        /// <returns>результат действия операции-посетителя</returns>
        public override T Accept<T>(Dalritor.Core.Expressions.IVisitor<T> visitor)
        {
            // Dispatches to the overload for this concrete type, so visitors can tell year from
            // month.
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            // Copy wraps the given arguments without cloning them.
            return new DateTimeYearFunction(args);
        }
    }
}
