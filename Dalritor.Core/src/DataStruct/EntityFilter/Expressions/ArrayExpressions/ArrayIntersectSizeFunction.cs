/*
 * Counts the distinct entities that two arrays have in common and returns an integer.
 * EvaluateIntersection counts a computed intersection and returns 0 when it is null. Optimize
 * folds to 0 when either side is a NullFunction. When both sides are constants, it computes the
 * count up front.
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
    [LocalizedDisplayName("ExpressionName_ArrayIntersectSize")]
    [LocalizedDescription("ExpressionDescription_ArrayIntersectSize", true)]
    public class ArrayIntersectSizeFunction : ArrayIntersectFunction
    {
        public ArrayIntersectSizeFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public ArrayIntersectSizeFunction(Expression array1, Expression array2)
            : this(new [] {array1, array2})
        {
        }

        #region Overrides of DefinedFunctionExpression

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetIntType(typeContext.Model);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.ArrayEntityType(ExpressionType.AnyType());
        }

        public new static string OperationCode
        {
            get { return "ArrayIntersectSize"; }
        }

        public new static string DisplayOperationCode
        {
            get { return Resources.Expressions_ArrayIntersectSize; }
        }

        #endregion

        #region Overrides of Expression

        public override object Clone()
        {
            return new ArrayIntersectSizeFunction(CloneArguments());
        }

        public override object EvaluateIntersection(IEnumerable<IEntity> intersection, EntityType entityType)
        {
            // Count enumerates the whole sequence. Whether duplicates are counted depends on how
            // the caller built the intersection.
            return intersection != null ? intersection.Count() : 0;
        }

        public override Expression Optimize(EntityTypeContext context)
        {
            // A NullFunction on either side shares nothing, so the count folds to 0.
            if (Array2 is NullFunction || Array1 is NullFunction)
                return new ConstantExpression(0);
            if (Array1 is ConstantExpression && Array2 is ConstantExpression)
            {
                var arrayConstant1 = ((ConstantExpression) Array1).Value as IArrayType<IEntity>;
                var arrayConstant2 = ((ConstantExpression) Array2).Value as IArrayType<IEntity>;
                // Both the sets and Intersect drop duplicates, so only distinct shared entities
                // are counted. For example, {A,B,B} against {B,C} gives 1.
                var inter1 = new HashSet<IEntity>(arrayConstant1);
                var inter2 = new HashSet<IEntity>(arrayConstant2);
                return new ConstantExpression(inter1.Intersect(inter2).Count());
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
            return new ArrayIntersectSizeFunction(args);
        }

        #endregion
    }
}
