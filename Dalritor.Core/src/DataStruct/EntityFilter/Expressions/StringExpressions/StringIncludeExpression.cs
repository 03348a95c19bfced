/*
 * Represents a substring-inclusion test between two string operands as a boolean node of an entity
 * filter tree. It supplies its result type, the expected type of each operand, its operator codes,
 * and its copying and visitor hooks.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
    [LocalizedDisplayName("ExpressionName_Contains")]
    [LocalizedDescription("ExpressionDescription_Contains", true)]
    [LocalizedDescriptionList("ExpressionArg_Contains_1","ExpressionArg_Contains_2")]
    public class StringIncludeExpression : OperationExpression
    {
        public StringIncludeExpression(Expression value1, Expression value2) : base(value1, value2)
        {
        }

        /// <summary>
        /// Backs Copy. Only values[0] and values[1] are read, and a shorter array throws.
        /// </summary>
        private StringIncludeExpression(params Expression[] values)
            : base(values[0], values[1])
        { }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.BOOLEAN_TYPE));
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
        }

        public static string OperationCode
        {
            // The code is "Include", while the display text and the attributes use the Contains
            // resource keys, so the stored code and the displayed name differ.
            get { return "Include"; }
        }

        public static string DisplayOperationCode
        {
            get { return Resources.Expressions_Contains; }
        }

        public override object Clone()
        {
            // Each operand is replaced by its Clone result, cast back to Expression.
            return new StringIncludeExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
        }
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new StringIncludeExpression(args);
        }
    }
}
