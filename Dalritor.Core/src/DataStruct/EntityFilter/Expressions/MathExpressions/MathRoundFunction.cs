/*
 * Expression node for rounding one numeric argument to a whole number. Its result is declared as
 * the model's integer type, while its one parameter takes any number. Both constructors, Clone and
 * Copy all build the node through the params-array constructor. Accept lets a visitor handle this
 * node by its own type.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    /// <summary>
    /// One numeric argument rounded to a whole number.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_MathRound")]
    [LocalizedDescription("ExpressionDescription_MathRound", true)]
    public class MathRoundFunction : MathOneParamFunction
    {
        /// <summary>
        /// Wraps the single argument in an array, so every instance takes the same path into the
        /// base class.
        /// </summary>
        public MathRoundFunction(Expression argument) : this(new[] {argument})
        {
        }

        public MathRoundFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext,
            IEntityManager entityManager)
        {
            // The result is integer for every argument type, whether the argument is whole or
            // fractional.
            return Editors.Expressions.ExpressionType.GetIntType(typeContext.Model);
        }

        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model);
        }

        public static string OperationCode => "round";

        public static string DisplayOperationCode => Dalritor.Common.Resource.Properties.Resources.Expressions_Round;

        public override object Clone()
        {
            // CloneArguments gives copies of the arguments for the clone, while Copy below takes
            // the arguments it is passed as they are.
            return new MathRoundFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new MathRoundFunction(args);
        }
    }
}
