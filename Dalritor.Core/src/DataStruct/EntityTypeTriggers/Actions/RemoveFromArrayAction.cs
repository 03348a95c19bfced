/*
 * Removes from an entity's array property the entities of the array's element type that match the
 * action's condition, and reports the change. RunAction asks the entity manager for matching
 * entities with all properties loaded. It passes them to the array's RemoveMany and returns one
 * Remove result naming the property and the matched entities.
 */
namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Actions
{
    using System.Collections.Generic;
    using System.Linq;

    using Arrays;
    using EntityFilter;
    using ActionResult;

    /// <summary>
    /// 从数组属性中，执行按条件删除元素的动作
    /// </summary>
    public class RemoveFromArrayAction : BaseArrayAction
    {
        /// <summary>
        /// 动作类型名
        /// </summary>
        public static string TypeName = "RemoveFromArray";

        /// <summary>
        /// 初始化动作
        /// </summary>
        /// <param name="trigger">触发器</param>
        /// <param name="expressionParsing">表达式解析</param>
        public RemoveFromArrayAction(
            ITrigger trigger,
            IExpressionParsing expressionParsing)
            : base(trigger, expressionParsing)
        {
        }

        /// <summary>
        /// 获取类型名
        /// </summary>
        public override string GetTypeName() => TypeName;

        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="entity">实体</param>
        /// <param name="expressionEvaluator">表达式估值者</param>
        /// <param name="entityManager">实体管理者</param>
        public override IEnumerable<IRuntimeTriggerActionResult> RunAction(
            IEntity entity,
            IExpressionEvaluator expressionEvaluator,
            IEntityManager entityManager)
        {

            // The list only ever gets one entry, added below.
            var results = new List<ArrayChangeActionResult>();

            // The query runs over all stored entities of ArrayElementType, not just the array's
            // current elements, so the matches can include entities that are not in this array.
            var entities = entityManager.GetEntities(new RetrieveOptions(this.ArrayElementType)
                                                         {LoadAllProperties = true, Filter = this.ConditionExpression});

            (entity[this.Property] as IArrayType<IEntity>).RemoveMany(entities.ToArray());

            // Value is the full query result, not only the elements the array actually dropped.
            results.Add(new ArrayChangeActionResult
                            {
                                Entity = entity,
                                PropertyName = this.Property.Name,
                                Value = entities,
                                ActionType = ArrayChangeActionResult.ArrayActionType.Remove
                            });

            // The sequence always holds exactly one result.
            return results;
        }
    }
}
