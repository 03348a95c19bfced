/*
 * Computes the entities that two arrays have in common and returns them as a new list array. The
 * result is typed like the first argument. EvaluateIntersection receives an intersection computed
 * elsewhere and wraps it in a ListArrayType of the given entity type. Optimize returns
 * NullFunction when either side is a NullFunction. When both sides are constants, it computes the
 * intersection up front and returns a constant.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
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
    [LocalizedDisplayName("ExpressionName_ArrayIntersectExtract")]
    [LocalizedDescription("ExpressionDescription_ArrayIntersectExtract", true)]
    public class ArrayIntersectExtractFunction : ArrayIntersectFunction
    {
        public ArrayIntersectExtractFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public ArrayIntersectExtractFunction(Expression array1, Expression array2)
            : this(new [] {array1, array2})
        {
        }

        #region Overrides of DefinedFunctionExpression

        /// <summary>
        /// The result has the same type as the first array, which lets the output be used wherever
        /// Array1 fits.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return Array1.GetExpressionType(typeContext, entityManager);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.ArrayEntityType(ExpressionType.AnyType());
        }

        public new static string OperationCode
        {
            get { return "ArrayIntersectExtract"; }
        }

        public new static string DisplayOperationCode
        {
            get { return Resources.Expressions_ArrayIntersectExtract; }
        }

        #endregion

        #region Overrides of Expression

        public override object Clone()
        {
            return new ArrayIntersectExtractFunction(CloneArguments());
        }

        /// <summary>
        /// A null intersection stays null rather than becoming an empty list. An empty sequence
        /// gives an empty list.
        /// </summary>
        public override object EvaluateIntersection(IEnumerable<IEntity> intersection, EntityType entityType)
        {
            if (intersection == null)
                return null;
            var retVal = new ListArrayType<IEntity>(entityType);
            retVal.AddRange(intersection);
            return retVal;
        }

        /// <summary>
        /// A null operand makes the whole result NullFunction, unlike the boolean and count
        /// variants, which fold to false and 0.
        /// </summary>
        public override Expression Optimize(EntityTypeContext context)
        {
            if (Array2 is NullFunction || Array1 is NullFunction)
                return new NullFunction();
            if (Array1 is ConstantExpression && Array2 is ConstantExpression)
            {
                var a1 = Array1 as ConstantExpression;
                var arrayConstant1 = a1.Value as IArrayType<IEntity>;
                var arrayConstant2 = ((ConstantExpression)Array2).Value as IArrayType<IEntity>;
                // Both arrays go through HashSets, so duplicates are dropped and matching uses
                // IEntity equality. For example, {A,B,B,C} against {B,C,D} gives {B,C}, in the
                // order the first set enumerates.
                var inter1 = new HashSet<IEntity>(arrayConstant1);
                var inter2 = new HashSet<IEntity>(arrayConstant2);
                // The result list takes its entity type from the first array.
                var retVal = new ListArrayType<IEntity>(arrayConstant1.EntityType);
                retVal.AddRange(inter1.Where(inter2.Contains));
                return new ConstantExpression(retVal);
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
            return new ArrayIntersectExtractFunction(args);
        }

        #endregion
    }
}
