/*
 * Represents a pattern-match test between two string operands as a boolean node of an entity
 * filter tree. It has the same typing, code, copy and visitor members as the other string
 * operations. It also publishes two .NET regular expression fragments, one for a repeated
 * character position and one for a single position.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions
{
    [LocalizedDisplayName("ExpressionName_Like")]
    [LocalizedDescription("ExpressionDescription_Like", true)]
    [LocalizedDescriptionList("ExpressionArg_Like_1","ExpressionArg_Like_2")]
    public class StringLikeExpression : OperationExpression
    {
        /// <summary>
        /// Matches zero or more characters, each of which is a word character or whitespace. For
        /// example, it matches the whole of "ab c" but stops before a hyphen.
        /// </summary>
        public const string REG_EX_ANY = "(\\w|\\s){0,}";
        /// <summary>
        /// Matches exactly one word or whitespace character, so a position built from it consumes
        /// one letter, digit, underscore or whitespace character.
        /// </summary>
        public const string REG_EX_ONE = "(\\w|\\s){1}";

        public StringLikeExpression(Expression value1, Expression value2)
            : base(value1, value2)
        { }

        /// <summary>
        /// Used by Copy with the operand array; entries past the second are dropped.
        /// </summary>
        private StringLikeExpression(params Expression[] values)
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
            get { return "Like"; }
        }

        public static string DisplayOperationCode
        {
            get { return Resources.Expressions_Like; }
        }

        public override object Clone()
        {
            return new StringLikeExpression((Expression)Value1.Clone(), (Expression)Value2.Clone());
        }
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new StringLikeExpression(args);
        }
    }
}
