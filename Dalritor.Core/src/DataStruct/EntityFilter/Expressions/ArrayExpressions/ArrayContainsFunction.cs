/*
 * Provides a two-argument boolean filter function that tests whether an array of entities contains
 * a given value. Argument 0 is the array and argument 1 is the value; Property and Value read
 * those positions. Optimize turns the call into a boolean constant when the answer is known
 * without an entity. That happens when the array is a constant, or when the array is a
 * NullFunction. Every other case is passed to the base optimizer.
 */
using System;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions
{
    [LocalizedDisplayName("ExpressionName_ArrayContains")]
    [LocalizedDescription("ExpressionDescription_ArrayContains", true)]
    [LocalizedDescriptionList("ExpressionArg_ArrayContains_1", "ExpressionArg_ArrayContains_2")]
    public class ArrayContainsFunction : FunctionExpression
    {
        /// <summary>
        /// Clone and Copy both rebuild through this constructor, so the argument order must stay
        /// array first and value second.
        /// </summary>
        public ArrayContainsFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public ArrayContainsFunction(Expression argument1, Expression argument2)
            : this(new[] { argument1, argument2 })
        {
        }

        public ArrayContainsFunction(EntityPropertyExpression property, ConstantExpression value)
            : this(new Expression[] { property, value })
        {
        }

        public ArrayContainsFunction(EntityPropertyExpression property, EntityPropertyExpression value)
            : this(new Expression[] { property, value })
        {
        }

        #region Overrides of DefinedFunctionExpression

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext,
                                                         IEntityManager entityManager)
        {
            return ExpressionType.GetBooleanType(typeContext.Model);
        }

        /// <summary>
        /// Only position 0 is forced to be an array of any entity type. Other positions keep the
        /// typing the base class gives.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 0)
                return ExpressionType.ArrayEntityType(ExpressionType.AnyType());
            return base.GetParameterExpressionType(i, typeContext);
        }

        public static string OperationCode
        {
            get { return "ArrayContains"; }
        }

        public static string DisplayOperationCode
        {
            get { return Resources.Expressions_ArrayContains; }
        }

        public Expression Property
        {
            get { return Arguments[0]; }
        }

        public Expression Value
        {
            get { return Arguments[1]; }
        }

        #endregion

        #region Overrides of Expression

        public override object Clone()
        {
            return new ArrayContainsFunction(CloneArguments());
        }

        /// <summary>
        /// Optimize only folds when the array argument is a constant IArrayType&lt;IEntity&gt; or a
        /// NullFunction. A non-constant array, or a constant value of another kind, falls through
        /// to base.Optimize.
        /// </summary>
        public override Expression Optimize(EntityTypeContext context)
        {
            if (Property is ConstantExpression && ((ConstantExpression) Property).Value is IArrayType<IEntity>)
            {
                var arrayConstant = ((ConstantExpression) Property);
                // An empty constant array cannot contain anything, so the result is false even
                // when Value is not a constant.
                if (!((IArrayType<IEntity>) arrayConstant.Value).Any())
                    return new ConstantExpression(false);
                if (Value is ConstantExpression)
                {
                    object valueObject = ((ConstantExpression) Value).Value;
                    // The entity test runs before the identifier test. A value that is both an
                    // IEntity and an IUniqueIdentifier is matched with Contains, not by UID.
                    if (valueObject is IEntity)
                    {
                        var valueTarget = valueObject as IEntity;
                        return new ConstantExpression(
                            ((IArrayType<IEntity>) arrayConstant.Value).Contains(valueTarget));
                    }
                    if (valueObject is IUniqueIdentifier)
                    {
                        var guidValue = valueObject as IUniqueIdentifier;
                        // Each element's UID is compared with the identifier through
                        // object.Equals. For elements with UIDs A and B, a value of B gives true
                        // and a value of C gives false.
                        return new ConstantExpression(
                            ((IArrayType<IEntity>) arrayConstant.Value).Any(entity => Equals(entity.UID, guidValue)));
                    }
                }
            }
            // A NullFunction in the array position folds to false, whatever Value is.
            if (Property is NullFunction)
            {
                return new ConstantExpression(false);
            }
            return base.Optimize(context);
        }

        #endregion

        #region Overrides of ComplexExpression

        /// <summary>
        /// Fixes the function at two arguments: the array and the value.
        /// </summary>
        protected override int ArgumentsCount
        {
            get { return 2; }
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new ArrayContainsFunction(args);
        }

        #endregion
    }
}
