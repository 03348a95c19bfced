/*
 * Supplies the validation rules, built from the four expression services handed in, and the
 * ValidationContext they are checked in.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
    public interface IValidationRulesProvider
    {
        IEnumerable<IEntityValidationRule> GetValidationRules(IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator);

        /// <summary>
        /// deepScan is false unless the caller passes true.
        /// </summary>
        ValidationContext GetValidationContext(bool deepScan = false);
    }

}
