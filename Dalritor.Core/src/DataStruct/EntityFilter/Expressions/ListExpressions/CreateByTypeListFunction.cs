/*
 * A list function whose argument 0 names an entity type: the list items are records of that type,
 * fetched through the base class's GetEntities with the condition, sorting and child types of
 * arguments 1 to 3. The type name is looked up in the model on each call, both when typing the
 * expression and when evaluating it.
 */
using System.Collections.Generic;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.Expressions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
    /// <summary>
    /// The records of an entity type that meet the condition.
    /// </summary>
    [LocalizedDescriptionList("ExpressionArg_List_1", "ExpressionArg_List_2")]
    public class CreateByTypeListFunction : CreateListBaseFunction
    {
        public CreateByTypeListFunction(params Expression[] arguments) : base(arguments)
        {
        }

        /// <summary>
        /// The as-cast gives null when argument 0 is not a type argument.
        /// </summary>
        public AggregateTypeArgumentExpression TypeProperty => Arguments[0] as AggregateTypeArgumentExpression;

        public override EntityType GetListItemType(EntityType type)
        {
            // A null result makes the base class type the whole expression as a list of any type.
            return TypeProperty == null ? null : type.Model.GetEntityType(TypeProperty.Argument);
        }

        public override IEnumerable<IEntity> EvaluateList(ExpressionContext context, int top, bool isInverse)
        {
            // The type is looked up in the context's model; if that gives null, GetEntities
            // returns null rather than an empty sequence.
            return GetEntities(context, context.Model.GetEntityType(TypeProperty.Argument), Condition, top, isInverse);
        }

        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            // Only position 0 is an aggregate type; positions 1 to 3 keep the base typing.
            if (i == 0)
            {
                return ExpressionType.AggregateType();
            }
            return base.GetParameterExpressionType(i, typeContext);
        }

        public static string OperationCode => "CreateByTypeList";

        public static string DisplayOperationCode => CommonResource.Properties.Resources.Expressions_CreateByTypeList;

        public override object Clone()
        {
            return new CreateByTypeListFunction(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new CreateByTypeListFunction(args);
        }
    }
}
