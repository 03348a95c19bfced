/*
 * Represents a two-operand boolean test over string operands, named as a parent code and a child
 * code, as a node of an entity filter tree. The class declares typing, operator codes, copying and
 * visitor dispatch but holds no evaluation logic of its own; visitors reached through Accept
 * receive it.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions
{
    [LocalizedDisplayName("ExpressionName_OktmoIncludes")]
    [LocalizedDescription("ExpressionDescription_OktmoIncludes", true)]
    [LocalizedDescriptionList("ExpressionArg_OktmoIncludes_1","ExpressionArg_OktmoIncludes_2")]
    public class OktmoIncludesExpression : OperationExpression
    {
        public OktmoIncludesExpression(Expression parentOktmo, Expression childOktmo)
            : base(parentOktmo, childOktmo)
        { }

        /// <summary>
        /// Used by Copy. It takes args[0] as the parent and args[1] as the child, and it throws
        /// when fewer than two are passed.
        /// </summary>
        private OktmoIncludesExpression(params Expression[] values)
            : base(values[0], values[1])
        { }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.BOOLEAN_TYPE));
        }

        /// <summary>
        /// Ignores i, because both operands are expected to be strings.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.EntityType(typeContext.Model.GetEntityType(CustomModel.ValueEntityType.STRING_TYPE));
        }

        public static string OperationCode
        {
            // This stable code differs from DisplayOperationCode, which comes from localized
            // resources.
            get { return "OktmoIncludes"; }
        }

        public static string DisplayOperationCode
        {
            get { return Resources.Expressions_OktmoIncludes; }
        }

        public override object Clone()
        {
            // Builds a new node from each operand's Clone result rather than reusing the operand
            // objects.
            return new OktmoIncludesExpression((Expression) Value1.Clone(), (Expression) Value2.Clone());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new OktmoIncludesExpression(args);
        }
    }
}
