/*
 * Evaluates expressions against an entity, from a string or a parsed Expression, returning the
 * value and reporting failure through errorMessage; a third overload evaluates within an
 * ExpressionContext, and GetModel returns the model used.
 */
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    public interface IExpressionEvaluator
    {
        /// <summary>
        /// Unless passed, safeDivizionByZero is true and regeneratePatternStaticTokens is false, in
        /// both entity overloads.
        /// </summary>
        object Evaluate(string expressionString, IEntity entity, out string errorMessage,
                        object defaultValue = null, IRuntimePropertyInfo propertyInfo = null,
                        bool regeneratePatternStaticTokens = false, bool safeDivizionByZero = true);

        object Evaluate(Expression expression, IEntity entity, out string errorMessage, EntityContext containerEntities = null,
                        object defaultValue = null, IRuntimePropertyInfo propertyInfo = null,
                        bool regeneratePatternStaticTokens = false, bool safeDivizionByZero = true);
  
        IModel GetModel();

        object Evaluate(ExpressionContext context, Expression expression);
    }
}
