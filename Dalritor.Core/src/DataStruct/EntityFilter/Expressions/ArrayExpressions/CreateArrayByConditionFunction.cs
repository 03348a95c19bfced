/*
 * Function node for an array of all records of a named entity type that satisfy a boolean
 * condition. It takes exactly two arguments, the type name and the condition. The result is typed
 * as an array of the type found in the model under the first argument's text, and the condition is
 * checked as boolean. Clone clones the arguments, while Copy wraps the given ones as they are.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions
{
    /// <summary>
    /// An array of the records of an entity type that meet the condition.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_ArrayCreateByCondition")]
    [LocalizedDescription("ExpressionDescription_ArrayCreateByCondition", true)]
    [LocalizedDescriptionList("ExpressionArg_ArrayCreateByCondition_1", "ExpressionArg_ArrayCreateByCondition_2")]
    public class CreateArrayByConditionFunction : FunctionExpression
    {
        public CreateArrayByConditionFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public CreateArrayByConditionFunction(Expression type, Expression condition) : this(new[] { type, condition })
        {
        }

        protected override int ArgumentsCount => 2;

        /// <summary>
        /// Null when the first argument is not a type-name node; GetExpressionType then looks up an
        /// empty name.
        /// </summary>
        public AggregateTypeArgumentExpression Type => Arguments[0] as AggregateTypeArgumentExpression;

        /// <summary>
        /// The condition on the records, read against the record type.
        /// </summary>
        public Expression Condition => Arguments[1];

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // A missing or unknown type name still yields an array type, with element type Any.
            // For example, "Invoice" with no such type in the model gives an array of any type.
            var type = typeContext.Model.GetEntityType(Type?.Argument ?? string.Empty);
            return ExpressionType.ArrayEntityType(type == null ? ExpressionType.AnyType() : ExpressionType.EntityType(type));
        }

        /// <summary>
        /// Only the condition, index 1, is typed here; index 0 falls to the base rule.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 1)
            {
                return ExpressionType.GetBooleanType(typeContext.Model);
            }
            return base.GetParameterExpressionType(i, typeContext);
        }

        public static string OperationCode => "CreateArrayByCondition";

        public static string DisplayOperationCode => CommonResource.Properties.Resources.Expressions_CreateArrayByCondition;

        public override object Clone()
        {
            return new CreateArrayByConditionFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new CreateArrayByConditionFunction(args);
        }
    }
}
