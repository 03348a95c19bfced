/*
 * A validation rule checks an entity within a ValidationContext, reporting through BrokenRuleArgs,
 * and can also render itself as an Expression for an entity type.
 */
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
    public interface IEntityValidationRule
    {
        bool CheckRule(IEntity entity, BrokenRuleArgs brokenRuleArgs, ValidationContext context);

        Expression GetRuleExpression(EntityType entityType);
    }

}
