/*
 * Describes one check attached to an entity type: a Condition expression that returns bool, a
 * result type, a message, and the child types it applies to. Its owner, reported through
 * IOwnerProvider, is that EntityType.
 */
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Editors.Expressions;

namespace Dalritor.Core.DataStruct
{
    public class EntityCheckItem : IOwnerProvider
    {
        private string _condition = string.Empty;

        public CheckResultType ResultType { get; set; }

        [ExpressionReturnType(typeof(bool))]
        public string Condition
        {
            get => _condition;
            // Null is stored as an empty string, so Condition never returns null.
            set => _condition = value ?? string.Empty;
        }

        public string Message { get; set; }
        public bool UsedForAllChildTypes { get; set; }
        public string UsedForChildTypes { get; set; }

        public string Caption { get; set; }
        public EntityType EntityType { get; set; }

        public object GetOwner() => EntityType;
        public override string ToString() => Caption;
    }
}
