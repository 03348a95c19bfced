/*
 * Expression node for the sign of one numeric argument. The node declares an integer result over a
 * numeric parameter. Construction, cloning and copying all end in the params-array constructor,
 * and Accept lets a visitor handle the node by its own type.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions
{
    /// <summary>
    /// Sign of one numeric argument: -1, 0 or 1.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_MathSign")]
    [LocalizedDescription("ExpressionDescription_MathSign", true)]
    public class MathSignFunction : MathOneParamFunction
    {
        /// <summary>
        /// Puts the single argument into an array for the params constructor.
        /// </summary>
        public MathSignFunction(Expression argument) : this(new[] {argument})
        {
        }

        public MathSignFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext,
            IEntityManager entityManager)
        {
            // Declared integer for any numeric input, since the result is one of -1, 0 or 1.
            return Editors.Expressions.ExpressionType.GetIntType(typeContext.Model);
        }

        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model);
        }

        public static string OperationCode => "sign";

        public static string DisplayOperationCode => Dalritor.Common.Resource.Properties.Resources.Expressions_Sign;

        public override object Clone()
        {
            return new MathSignFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            // Builds a new node of the same kind over the given arguments and leaves this node
            // unchanged.
            return new MathSignFunction(args);
        }
    }
}
