/*
 * Tests whether a list expression yields any entity and types the result as the model's entity
 * type named "Boolean".
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using CommonResource = Dalritor.Common.Resource;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	[LocalizedDisplayName("ExpressionName_ListContains")]
	[LocalizedDescription("ExpressionDescription_ListContains", true)]
	public class ListContainsFunction : ListBaseSingleFunction
	{
		public ListContainsFunction(params Expression[] arguments) : base(arguments)
		{
		}

		/// <summary>
		/// Wraps a single list expression as the sole argument.
		/// </summary>
		public ListContainsFunction(Expression list) : this(new[]
		{
			list
		})
		{
		}

        public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return Editors.Expressions.ExpressionType.EntityType(typeContext.Model.GetEntityType("Boolean"));
        }

		public static string OperationCode
		{
			get
			{
				return "ListContains";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_Contains;
			}
		}

		public override object Clone()
		{
			return new ListContainsFunction(CloneArguments());
		}

		public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
		{
			// Example: an empty array gives false and three entities give true; the result is a
			// boxed bool.
			return list.Length != 0;
		}

		public override int GetTop()
		{
			// Only whether at least one entity exists affects the result, so one entity answers as
			// well as many.
			return 1;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			// Uses the given arguments as they are, without passing them through CloneArguments as
			// Clone does.
			return new ListContainsFunction(args);
		}
	}
}
