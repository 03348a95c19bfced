/*
 * Represents an n-ary multiplication node whose operands and result use the model's number type.
 * It supplies the system op code, the display op code and the SQL operator * to the
 * MultyExpression base. Optimize is not overridden here, so it behaves as MultyExpression defines
 * it.
 */
using System.Linq;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions
{
    [LocalizedDisplayName("ExpressionName_MultyMul")]
    [LocalizedDescription("ExpressionDescription_MultyMul", true)]
	public class MultyMulExpression : MultyExpression
	{
		/// <summary>
		/// Operands are handed to the base unchanged, and no count check is made here.
		/// </summary>
		public MultyMulExpression(params Expression[] operands) : base(operands) {}

        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model);
		}

        public override Editors.Expressions.ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
            return Editors.Expressions.ExpressionType.GetNumberType(typeContext.Model);
		}

		public static string DisplayOperationCode => "*";

        public static string OperationCode => "MultyMulOp";

        public override string SystemOpCode => OperationCode;

        protected internal override string DisplayOpCode => DisplayOperationCode;

        protected internal override string SqlOpCode => "*";

        /// <summary>
        /// Clone deep-copies every operand in order, while Copy below adopts the passed expressions
        /// without copying them.
        /// </summary>
        public override object Clone()
		{
			return new MultyMulExpression(
			    OperandList
			        .Select(operand => (Expression)operand.Clone())
			        .ToArray());
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

        public override Expression Copy(params Expression[] args)
        {
            return new MultyMulExpression(args);
        }
    }
}
