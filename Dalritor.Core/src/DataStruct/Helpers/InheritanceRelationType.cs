/*
 * Flags selecting which types related by inheritance also count as a match; ExactTypeMatch is
 * zero, so it means no extra types.
 */
using System;

namespace Dalritor.Core.DataStruct.Helpers
{
    [Flags]
    public enum InheritanceRelationType
    {
        ExactTypeMatch,
        IncludeChildrenOfTargetType = 1,
        IncludeAncestorsOfSourceType = 2,
        IncludeChildrenOfSourceAndTargetType = 3,
        IncludeAncestorsOfTargetType = 4,
        IncludeAncestorsOfSourceAndTargetType = 6,
        /// <summary>
        /// Evaluates to 1 | 4 = 5, children plus ancestors of the target type.
        /// </summary>
        ParentAndSelfAndChildren = IncludeChildrenOfTargetType | IncludeAncestorsOfTargetType
    }
}
