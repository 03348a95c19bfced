/*
 * Defines the runtime trigger kind whose type name is "AddLink". It adds no settings or behavior
 * to RuntimeTrigger and only reports that name.
 */
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers
{
    public class AddLinkTrigger : RuntimeTrigger
    {
        #region Constructors (1)

        public AddLinkTrigger(EntityType entityType, IExpressionParsing expressionParsing)
            : base(entityType, expressionParsing)
        { }

        #endregion Constructors

		#region Public Static Fields (1)

		/// <summary>
		/// This field is public and not readonly, so assigning it changes the value GetTypeName
		/// returns for every instance.
		/// </summary>
		public static string TypeName = "AddLink";

        #endregion

        #region Public Methods (1)

        public override string GetTypeName()
        {
            return TypeName;
        }

        #endregion Public Methods
    }
}
