/*
 * Reports the type of a property path given as its single argument, wrapped by DataEntityType, and
 * serializes as GetPropertyType(argument) through the base class's reflection on its static codes.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions
{
    /// <summary>
    /// With ArgumentsCount set to 1, an empty argument list is padded with one NullFunction, which
    /// makes Field null.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_PropertyType")]
    [LocalizedDescription("ExpressionDescription_PropertyType", useResourcePrefix: true)]
    [LocalizedDescriptionList("ExpressionArg_PropertyType_1")]
    public class PropertyTypeFunction : FunctionExpression
    {
        public PropertyTypeFunction(params Expression[] arguments) : base(arguments)
        {
        }

        /// <summary>
        /// Overload resolution picks the EntityPropertyExpression constructor instead when the
        /// argument's static type is a property expression.
        /// </summary>
        public PropertyTypeFunction(Expression argument) : this(new[] {argument})
        {
        }

        /// <summary>
        /// Accepts a property path; other expressions go through the general constructors, and
        /// Field is then null.
        /// </summary>
        public PropertyTypeFunction(EntityPropertyExpression field) : this(new Expression[] {field})
        {
        }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager) =>
            ExpressionType.DataEntityType(Field.GetExpressionType(typeContext, entityManager));

        /// <summary>
        /// Read by reflection in the base ToString, so it has to stay static and keep this name.
        /// </summary>
        public static string OperationCode => "GetPropertyType";

        public static string DisplayOperationCode => Resources.Expressions_GetPropertyType;

        /// <summary>
        /// Returns null when the argument is not a property expression; GetExpressionType then
        /// throws.
        /// </summary>
        public EntityPropertyExpression Field => Arguments[0] as EntityPropertyExpression;

        protected override int ArgumentsCount => 1;

        public override object Clone() => new PropertyTypeFunction(Arguments[0]);
        public override T Accept<T>(IVisitor<T> visitor) => visitor.Visit(this);
        /// <summary>
        /// The base Optimize passes the optimized arguments here in their original order.
        /// </summary>
        public override Expression Copy(params Expression[] args) => new PropertyTypeFunction(args);
    }
}
