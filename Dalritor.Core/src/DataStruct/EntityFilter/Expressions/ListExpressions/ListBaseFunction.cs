using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// Base for functions over a list: argument 0 is the list definition, the later arguments
    /// are evaluated per list element. The evaluator builds the list with the function's GetTop
    /// and GetIsInverse, then hands the elements to EvaluateList.
    /// </summary>
    public abstract class ListBaseFunction : FunctionExpression
    {
        protected ListBaseFunction(params Expression[] arguments) : base(arguments)
        {
        }

        public CreateListBaseFunction List => Arguments[0] as CreateListBaseFunction;

        /// <summary>
        /// The number of list elements the function needs; -1 means all of them.
        /// </summary>
        public virtual int GetTop()
        {
            return -1;
        }

        /// <summary>
        /// True when the list is to be read in reverse of its sort order.
        /// </summary>
        public virtual bool GetIsInverse()
        {
            return false;
        }

        public abstract object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable);

        public EntityType GetListItemType(EntityType type)
        {
            return List?.GetListItemType(type);
        }

        public EntityTypeContext GetListItemTypes(EntityTypeContext types, IEntityManager entityManager)
        {
            return List?.GetListItemTypes(types, entityManager);
        }

        /// <summary>
        /// Position 0 is the list; the other positions take any type unless a subclass says more.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 0)
            {
                return ExpressionType.ListEntityType(ExpressionType.AnyType());
            }
            return base.GetParameterExpressionType(i, typeContext);
        }

        /// <summary>
        /// The item expression evaluated for each element, in list order.
        /// </summary>
        protected static List<object> GetValueList(Expression itemExpression, IEntity[] list, IExpressionEvaluator expressionEvaluator)
        {
            var values = new List<object>(list.Length);
            foreach (var entity in list)
            {
                string errorMessage;
                values.Add(expressionEvaluator.Evaluate(itemExpression, entity, out errorMessage));
            }

            return values;
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
