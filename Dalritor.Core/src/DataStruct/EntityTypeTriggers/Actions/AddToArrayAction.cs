/*
 * Appends matching records to an array property of an entity when a trigger fires. RunAction
 * queries the entity manager for ArrayElementType records that pass ConditionExpression, adds them
 * to the array held under Property on the given entity, and reports the change as a single Add
 * result. GetTypeName reports the static TypeName as this action's kind.
 */
using System.Collections.Generic;
using System.Dynamic;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Actions
{
    public class AddToArrayAction : BaseArrayAction
    {
        #region Constructors (1)

        public AddToArrayAction(ITrigger trigger, IExpressionParsing expressionParsing)
            : base(trigger, expressionParsing)
        {
        }

        #endregion Constructors

		#region Public Static Fields (1)

		/// <summary>
		/// The field is static and not readonly, and GetTypeName reads it on each call, so
		/// assigning it changes the name every instance reports.
		/// </summary>
		public static string TypeName = "AddToArray";

        #endregion

        #region Public Methods (1)

        public override string GetTypeName()
        {
            return TypeName;
        }

        #endregion Public Methods

        #region Public Overrides (1)

        /// <summary>
        /// If no records match, an empty list is added and an Add result is still returned. If the
        /// property value is not an IArrayType&lt;IEntity&gt;, the "as" cast yields null and
        /// AddRange throws.
        /// </summary>
        public override IEnumerable<IRuntimeTriggerActionResult> RunAction(IEntity entity, IExpressionEvaluator expressionEvaluator, IEntityManager entityManager)
        {
            List<ArrayChangeActionResult> result = new List<ArrayChangeActionResult>();

            // Loads every ArrayElementType record matching the action's filter, with all
            // properties.
            IList<IEntity> objects = entityManager.GetEntities(new RetrieveOptions(ArrayElementType)
            {
                LoadAllProperties = true,
                Filter = ConditionExpression,
            });

            (entity[Property] as IArrayType<IEntity>).AddRange(objects);

            // One result per call, carrying the loaded records as the added value.
            result.Add(new ArrayChangeActionResult()
            {
                Entity = entity,
                PropertyName = Property.Name,
                Value = objects,
                ActionType = ArrayChangeActionResult.ArrayActionType.Add
            });

            return result;
        }

        #endregion Public Overrides
    }
}
