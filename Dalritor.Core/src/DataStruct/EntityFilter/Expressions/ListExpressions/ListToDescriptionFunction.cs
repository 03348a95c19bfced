/*
 * A list function that turns a list of entities into one string, from four arguments: the list, an
 * entity separator, a property separator and a property list. EvaluateList evaluates both
 * separators in the outer context, then evaluates the property list once for each element and
 * joins the values. When collecting used types, properties and combined property infos, the
 * property list is resolved against the list item types, while the list and the separators are
 * resolved against the outer types.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using CommonResource = Dalritor.Common.Resource;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions
{
	/// <summary>
	/// Text made of the list elements: for each element the values of the property list joined by
	/// the property separator, and the elements joined by the entity separator.
	/// </summary>
	[LocalizedDisplayName("ExpressionName_ListToDescription")]
	[LocalizedDescription("ExpressionDescription_ListToDescription", true)]
	[LocalizedDescriptionList("ExpressionArg_ListToDescription_1", "ExpressionArg_ListToDescription_2", "ExpressionArg_ListToDescription_3")]
	public class ListToDescriptionFunction : ListBaseFunction
	{
		public ListToDescriptionFunction(params Expression[] arguments) : base(arguments)
		{
		}

		public ListToDescriptionFunction(Expression list, Expression entitySeparator, Expression propertySeparator, Expression propertyList) : this(new[]
		{
			list,
			entitySeparator,
			propertySeparator,
			propertyList
		})
		{
		}

		/// <summary>
		/// The fixed argument order is list, entity separator, property separator, property list,
		/// and the properties below read it by index.
		/// </summary>
		protected override int ArgumentsCount => 4;

		public Expression EntitySeparator => Arguments[1];

		public Expression PropertySeparator => Arguments[2];

		/// <summary>
		/// The values written for each element, evaluated against the list item type.
		/// </summary>
		public Expression PropertyList => Arguments[3];

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			return ExpressionType.GetStringType(typeContext.Model);
		}

		public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			// Arguments 1 and 2 are the separators, so they are typed as strings. The list and the
			// property list use the base typing.
			if (i == 1 || i == 2)
			{
				return ExpressionType.GetStringType(typeContext.Model);
			}
			return base.GetParameterExpressionType(i, typeContext);
		}

		public static string OperationCode
		{
			get
			{
				return "ListToDescription";
			}
		}

		public static string DisplayOperationCode
		{
			get
			{
				return CommonResource.Properties.Resources.Expressions_ListToDescription;
			}
		}

		public override object Clone()
		{
			return new ListToDescriptionFunction(CloneArguments());
		}

		public override object EvaluateList(ExpressionContext context, IEntity[] list, IEntityIconTable entityIconTable)
		{
			// A separator that evaluates to null or to a non-string becomes empty, so the elements
			// are then joined with nothing between them.
			var entitySeparator = context.ExpressionEvaluator.Evaluate(context, EntitySeparator) as string ?? string.Empty;
			var propertySeparator = context.ExpressionEvaluator.Evaluate(context, PropertySeparator) as string ?? string.Empty;
			// If the property list is a MultyExpression, each operand becomes one value per
			// element. Otherwise the whole expression gives the single value.
			var properties = (PropertyList as MultyExpression)?.Operands ?? new[] { PropertyList };

			// Each element is evaluated alone as a one-item array, and the first result is taken.
			// Example: elements A and B, properties Name and Code, property separator ", " and
			// entity separator "; " give "A, 1; B, 2". A null value gives an empty slot, as in "A,
			// ; B, 2".
			return string.Join(entitySeparator, list.Select(entity => string.Join(propertySeparator,
				properties.Select(property => GetValueList(property, new[] { entity }, context.ExpressionEvaluator)[0]?.ToString() ?? string.Empty))));
		}

		/// <summary>
		/// The property list is read against the list item types, the other arguments against the
		/// outer types.
		/// </summary>
		protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
		{
			List.CollectUsedTypes(entityTypes, result, entityManager);
			EntitySeparator.CollectUsedTypes(entityTypes, result, entityManager);
			PropertySeparator.CollectUsedTypes(entityTypes, result, entityManager);
			// If no list item types can be found, the property list adds no types.
			EntityTypeContext context = GetListItemTypes(entityTypes, entityManager);
			if (context != null)
			{
				PropertyList.CollectUsedTypes(context, result, entityManager);
			}
		}

		protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
		{
			Dictionary<IRuntimePropertyInfo, TypeReferenceSite> dictionary = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
			// AddTargetSiteRangeDistinct merges each argument's properties into one dictionary,
			// keyed by property.
			TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, List.CollectUsedProperties(entityTypes, entityManager));
			TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, EntitySeparator.CollectUsedProperties(entityTypes, entityManager));
			TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, PropertySeparator.CollectUsedProperties(entityTypes, entityManager));
			EntityTypeContext context = GetListItemTypes(entityTypes, entityManager);
			if (context != null)
			{
				TargetSiteDictionaryHelper.AddTargetSiteRangeDistinct(dictionary, PropertyList.CollectUsedProperties(context, entityManager));
			}
			// Every collected property, including those from the separators, also gets the
			// AggregationExpression flag, ORed into the sites it already has.
			return dictionary.Keys.ToDictionary((IRuntimePropertyInfo key) => key, (IRuntimePropertyInfo key) => dictionary[key] | TypeReferenceSite.AggregationExpression);
		}

		protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
		{
			List<CombinedEntityPropertyInfo> combinedEntityPropertyInfos = new List<CombinedEntityPropertyInfo>();
			// Union puts the list item type of the first outer type at the front, then adds the
			// outer types that are not already present. This needs at least one outer type.
			List<EntityType> entityTypes2 = new List<EntityType>
			{
				GetListItemType(entityTypes.First())
			}.Union(entityTypes).ToList();
			combinedEntityPropertyInfos.AddRangeDistinct(List.GetCombinedEntityPropertyInfos(entityTypes, model));
			combinedEntityPropertyInfos.AddRangeDistinct(EntitySeparator.GetCombinedEntityPropertyInfos(entityTypes, model));
			combinedEntityPropertyInfos.AddRangeDistinct(PropertySeparator.GetCombinedEntityPropertyInfos(entityTypes, model));
			// Only the property list sees the extended type list. The other arguments keep the
			// outer types.
			combinedEntityPropertyInfos.AddRangeDistinct(PropertyList.GetCombinedEntityPropertyInfos(entityTypes2, model));
			return combinedEntityPropertyInfos;
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			// Copy uses the given arguments as they are, while Clone builds the new function from
			// CloneArguments.
			return new ListToDescriptionFunction(args);
		}
	}
}
