/*
 * Counts the entities a list expression yields and types the result as the model's integer type.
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
	[LocalizedDisplayName("ExpressionName_ListCount")]
	[LocalizedDescription("ExpressionDescription_ListCount", true)]
	public class ListCountFunction : ListBaseSingleFunction
	{
		public ListCountFunction(params Expression[] arguments) : base(arguments)
		{
		}

		/// <summary>
		/// Builds the list from CreateReferencedListFunction with the aggregate property name and
		/// the remaining arguments, so the count runs over that referenced list.
		/// </summary>
		public ListCountFunction(string aggregatePropertyName, params Expression[] arguments) : base(new[]
		{
			new CreateReferencedListFunction(aggregatePropertyName, arguments)
		})
		{
		}

		public ListCountFunction(Expression list) : this(new[]
		{
			list
		})
		{
		}

		public override Editors.Expressions.ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			return Editors.Expressions.ExpressionType.GetIntType(typeContext.Model);
		}

		public static string OperationCode
		{
			get
			{
				return "ListCount";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_Count;
			}
		}

		public override object Clone()
		{
			return new ListCountFunction(CloneArguments());
		}

		public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
		{
			// Example: five entities give a boxed 5, and an empty list gives 0 rather than null.
			return list.Length;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			// Uses the arguments as given, without cloning them.
			return new ListCountFunction(args);
		}
	}
}
