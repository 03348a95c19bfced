/*
 * Property-change result that also records whether the change added an element to an array or
 * removed one.
 */
using Dalritor.Core.DataStruct.EntityTypeTriggers.Actions;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult
{
    public class ArrayChangeActionResult : SetPropertyActionResult
    {
        public enum ArrayActionType
        {
            Add,
            Remove,
        }

        public ArrayActionType ActionType { get; set; }
    }
}
