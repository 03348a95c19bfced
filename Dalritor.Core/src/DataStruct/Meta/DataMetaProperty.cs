/*
 * Accessors for data-related property metadata: the create-index flag, a filter string and a
 * child-types string. Two methods go further. GetFilterExpression parses the stored filter into an
 * Expression and, when given a container entity, binds it to that entity's extended data.
 * GetChildTypes turns the child-types string into entity types, with fallbacks.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Meta
{
	public class DataMetaProperty : MetaProperty
	{
		public static bool GetCreateIndex(IObjectMetaPropertyProvider obj)
		{
			return GetValue<bool>(obj, EntityPropertyInfo.CreateIndexMetaProperty);
		}

		public static void SetCreateIndex(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, EntityPropertyInfo.CreateIndexMetaProperty, value);
		}

		public static string GetFilter(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityPropertyInfo.FilterMetaProperty);
		}

		public static Expression GetFilterExpression(IRuntimePropertyInfo obj,
			IEntity containerEntity,
			IExpressionParsing expressionParsing)
		{
			// A null or empty filter returns Expression.Empty before any parsing is done.
			string filter = GetFilter(obj);
			if (filter.IsNullOrEmpty())
				return Expression.Empty;
			if (obj == null)
				return Expression.Empty;
			// The data type only matters when the expression is bound to a container entity below.
			EntityType dataType = MetaPropertyHelper.GetDataType(obj);
			Expression expression = expressionParsing.Parse(filter);
			// Without a container entity, the parsed expression is returned unbound.
			if (containerEntity != null)
				expression = expression.ApplyExtendedData(containerEntity, dataType,
					null, false);
			return expression;
		}

		public static void SetFilter(IObjectMetaPropertyProvider obj, string value)
		{
			SetValue(obj, EntityPropertyInfo.FilterMetaProperty, value);
		}

		public static string GetChildTypesString(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityPropertyInfo.ChildTypesMetaProperty);
		}

		public static void SetChildTypes(IObjectMetaPropertyProvider obj, string value)
		{
			SetValue(obj, EntityPropertyInfo.ChildTypesMetaProperty, value);
		}

		public static EntityType[] GetChildTypes(IRuntimePropertyInfo propertyInfo)
		{
			// Every path returns a non-empty array. An id property yields the model's root entity
			// type. A child-types string that is absent, or that parses to nothing, falls back to
			// the property's exact data type.
			if (propertyInfo.IsIdProperty())
				return new EntityType[1]
				{
					propertyInfo.GetModel().GetModelRootEntityType()
				};
			string childTypesString = GetChildTypesString((IObjectMetaPropertyProvider) propertyInfo);
			if (string.IsNullOrEmpty(childTypesString))
				return new EntityType[1]
				{
					propertyInfo.GetExactDataType()
				};
			EntityType[] entityTypes =
				ChildTypesListTypeConverter.GetEntityTypes(childTypesString, propertyInfo.GetModel());
			if (entityTypes == null || entityTypes.Empty<EntityType>())
				return new EntityType[1]
				{
					propertyInfo.GetExactDataType()
				};
			return entityTypes;
		}
	}
}
