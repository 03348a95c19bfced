/*
 * Tests whether two entity arrays share at least one entity and returns a boolean.
 * EvaluateIntersection turns a computed intersection into true only when it is non-null and has at
 * least one element. Optimize folds to false when either side is a NullFunction. When both sides
 * are constants, it computes the answer up front.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions
{
    [LocalizedDisplayName("ExpressionName_ArrayIntersectNotEmpty")]
    [LocalizedDescription("ExpressionDescription_ArrayIntersectNotEmpty", true)]
    public class ArrayIntersectNotEmptyFunction : ArrayIntersectFunction
    {
        public ArrayIntersectNotEmptyFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public ArrayIntersectNotEmptyFunction(Expression array1, Expression array2)
            : this(new [] {array1, array2})
        {
        }

        #region Overrides of DefinedFunctionExpression

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetBooleanType(typeContext.Model);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.ArrayEntityType(ExpressionType.AnyType());
        }

        public new static string OperationCode
        {
            get { return "ArrayIntersectNotEmpty"; }
        }

        public new static string DisplayOperationCode
        {
            get { return Resources.Expressions_ArrayIntersectNotEmpty; }
        }

        #endregion

        #region Overrides of Expression

        public override object Clone()
        {
            return new ArrayIntersectNotEmptyFunction(CloneArguments());
        }

        public override object EvaluateIntersection(IEnumerable<IEntity> intersection, EntityType entityType)
        {
            // Any stops at the first element, so the intersection is never fully enumerated here.
            return intersection != null && intersection.Any();
        }

        public override Expression Optimize(EntityTypeContext context)
        {
            // Either array being a NullFunction makes an overlap impossible, so the result is
            // false.
            if (Array2 is NullFunction || Array1 is NullFunction)
                return new ConstantExpression(false);
            if (Array1 is ConstantExpression && Array2 is ConstantExpression)
            {
                var arrayConstant1 = ((ConstantExpression) Array1).Value as IArrayType<IEntity>;
                var arrayConstant2 = ((ConstantExpression) Array2).Value as IArrayType<IEntity>;
                // The HashSets drop duplicates, and Any with Contains stops at the first shared
                // entity. For example, {A,B} against {C,B} gives true, and {A} against {C} gives
                // false.
                var inter1 = new HashSet<IEntity>(arrayConstant1);
                var inter2 = new HashSet<IEntity>(arrayConstant2);
                return new ConstantExpression(inter1.Any(inter2.Contains));
            }
            return base.Optimize(context);
        }

        #endregion

        #region Overrides of ComplexExpression

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new ArrayIntersectNotEmptyFunction(args);
        }

        #endregion
    }
}
