using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using Dalritor.Core.DataStruct.Editors.Expressions;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
    public interface IExpressionValidator
    {
        /// <summary>
        /// Returns every problem found rather than stopping at the first, so callers can show them
        /// all together.
        /// </summary>
        List<ExpressionError> ValidateExpression(Expression expression, EntityTypeContext typeContext, ExpressionType resultType);
    }
}
