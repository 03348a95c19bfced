/*
 * Represents a case-insensitive substring test between two string operands as a boolean node of an
 * entity filter tree. Besides the usual operand constructors, it can be built directly from a
 * runtime property and a literal, which pairs a property reference with a string constant. The
 * node's type is boolean and every parameter is typed as string. Copy, Clone and Accept follow the
 * same pattern as the other operation nodes.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
    [LocalizedDisplayName("ExpressionName_ContainsIC")]
    [LocalizedDescription("ExpressionDescription_ContainsIC", true)]
    [LocalizedDescriptionList("ExpressionArg_ContainsIC_1", "ExpressionArg_ContainsIC_2")]
    public class StringContainsIgnoreCaseExpression : OperationExpression
    {
        /// <summary>
        /// Unlike the matching constructor in the sibling node classes, this params constructor is
        /// public. With exactly two Expression arguments, C# picks the non-params overload below
        /// instead, and an array with fewer than two entries throws.
        /// </summary>
        public StringContainsIgnoreCaseExpression(params Expression[] args)
            : base(args[0], args[1])
        { }

        public StringContainsIgnoreCaseExpression(Expression value1, Expression value2)
            : base(value1, value2)
        { }


        /// <summary>
        /// Expands to the two-argument constructor with a by-name property reference and a string
        /// constant. A null property throws when Name is read.
        /// </summary>
        public StringContainsIgnoreCaseExpression(IRuntimePropertyInfo property, string value) : this(
            Expression.EntityProperty(property.Name),
            Expression.Constant(value))
        {
        }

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
            get { return "ContainsIgnoreCase"; }
        }

        public static string DisplayOperationCode
        {
            get { return Resources.Expressions_ContainsIgnoreCase; }
        }

        public override object Clone()
        {
            return new StringContainsIgnoreCaseExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new StringContainsIgnoreCaseExpression(args);
        }
    }
}
