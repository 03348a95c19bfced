/*
 * Serves as the base for functions that compare two entity arrays by their intersection. It fixes
 * the argument count at two and exposes the two arguments as Array1 and Array2. Each subclass maps
 * a computed intersection to its own result in EvaluateIntersection: a list, a boolean or a count.
 */
using System.Collections.Generic;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions
{
    [LocalizedDescriptionList("ExpressionArg_ArrayIntersect_1", "ExpressionArg_ArrayIntersect_2")]
    public abstract class ArrayIntersectFunction : FunctionExpression
    {
        protected ArrayIntersectFunction(params Expression[] arguments) : base(arguments)
        {
        }

        /// <summary>
        /// Subclasses decide what a null intersection yields. The shown subclasses return null,
        /// false or 0.
        /// </summary>
        public abstract object EvaluateIntersection(IEnumerable<IEntity> intersection, EntityType entityType);

        #region Overrides of DefinedFunctionExpression

        protected override int ArgumentsCount
        {
            get { return 2; }
        }

        public Expression Array1
        {
            get { return Arguments[0]; }
        }

        public Expression Array2
        {
            get { return Arguments[1]; }
        }

        #endregion

        #region Overrides of ComplexExpression

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        #endregion
    }
}
