/*
 * Declares a two-level rule importance and two delegates: RuleHandler checks one property of an
 * entity, and RuleExpressionGetter builds a rule Expression for a property at a path.
 */
using System;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
    public enum ValidationRuleImportance
    {
        High,
        Medium
    }

    public delegate bool RuleHandler(IEntity entity, IRuntimePropertyInfo property, BrokenRuleArgs brokenRuleArgs, ValidationContext context);

    public delegate Expression RuleExpressionGetter(IRuntimePropertyInfo propertyInfo, String path);
}
