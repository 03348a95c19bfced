using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.DataStruct.Meta
{
	public class UIMetaProperty : MetaProperty
	{
		/// <summary>
		/// Display names may not contain these, presumably because they delimit member paths and
		/// expression syntax.
		/// </summary>
		public static readonly char[] ReservedSymbols = new char[] { '.', ':', '{', '}' };
		#region Public Methods
		/// <summary>
		/// Gets a value for "DisplayName" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static string GetDisplayName(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityMemberInfo.DisplayNameMetaProperty);
		}

		/// <summary>
		/// Gets a value for "Category" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static string GetCategory(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityMemberInfo.CategoryMetaProperty);
		}

		/// <summary>
		/// Gets a value for "Description" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static string GetDescription(IObjectMetaPropertyProvider obj)
		{
			// Typed as object so it can be compared with UnsetValue, which is null.
			object value = GetValue<string>(obj, EntityMemberInfo.DescriptionMetaProperty);

			var propInfo = obj as IRuntimePropertyInfo;
			// если для свойства-наследника описание не задано
			// то берем описание для такого же свойства базового типа (если там задано)
			if (value == UnsetValue && propInfo != null && propInfo.DeclaringType != propInfo.ReflectedType)
			{
				// A base type without this property passes a null provider into the recursive
				// call, which then returns the default.
				var property = propInfo.ReflectedType.BaseEntityType.GetProperty(propInfo.Name, null);
				value = GetDescription(property);
			}
			return value as string;
		}

		/// <summary>
		/// Gets a value for "Browsable" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static string GetBrowsableString(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityMemberInfo.BrowsableMetaProperty);
		}

		/// <summary>
		/// Gets a value for "Browsable" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static bool GetBrowsable(EntityType obj)
		{
			// An empty or unparsable value means visible.
			var strVal = GetValue<string>(obj, EntityMemberInfo.BrowsableMetaProperty);
			if (string.IsNullOrEmpty(strVal))
				return true;
			bool val;
			if (bool.TryParse(strVal, out val))
				return val;
			return true;
		}

		/// <summary>
		/// Literal booleans win, and without an entity the caller's default is used.
		/// </summary>
		public static bool GetBrowsable(IEntity entity, IObjectMetaPropertyProvider obj, bool defaultValue, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
		{
			var value = GetValue<string>(obj, EntityMemberInfo.BrowsableMetaProperty);
			if (string.IsNullOrEmpty(value))
				return defaultValue;

			bool browsableValue;

			if (bool.TryParse(value, out browsableValue))
				return browsableValue;

			if (entity != null)
			{
				// Any parse or evaluation failure, or a non-boolean result, hides the member.
				try
				{
					string errorMessage;
					Expression expression = expressionParsing.Parse(value);
					var evaluated = expressionEvaluator.Evaluate(expression, entity, out errorMessage);
					if (evaluated is bool)
						return (bool)evaluated;
				}
				catch
				{
				}

				return false;
			}
			else
				return defaultValue;
		}

		/// <summary>
		/// Sets a value for "DisplayName" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetDisplayName(IObjectMetaPropertyProvider obj, string value)
		{
			// Throws NullReferenceException for a null value before any check.
			if (value.IndexOfAny(ReservedSymbols) != -1)
				throw new System.FormatException(Resources.DisplayName_CannotContainReservedSymbol + "\n" + value);

			// Entity type display names must be unique within the model, so an entity type may not
			// take another type's display name, while properties have no such check.
			if (obj is EntityType)
			{
				var currentType = (EntityType)obj;
				foreach (var type in currentType.Model.GetEntityTypes())
				{
					if (type != currentType)
					{
						var typeDisplayName = GetDisplayName(type);
						if (!string.IsNullOrEmpty(typeDisplayName) && value == typeDisplayName)
						{
							throw new System.FormatException(Resources.InvalidTypeDisplayNameMessage);
						}
					}
				}
			}
			// Display name, category and description are stored localized, unlike the other
			// settings.
			SetValue(obj, EntityMemberInfo.DisplayNameMetaProperty, value, true);
		}

		/// <summary>
		/// Sets a value for "Category" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetCategory(IObjectMetaPropertyProvider obj, string value)
		{
			SetValue(obj, EntityMemberInfo.CategoryMetaProperty, value, true);
		}

		/// <summary>
		/// Sets a value for "Description" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetDescription(IObjectMetaPropertyProvider obj, string value)
		{
			SetValue(obj, EntityMemberInfo.DescriptionMetaProperty, value, true);
		}

		/// <summary>
		/// Sets a value for "Browsable" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetBrowsable(IObjectMetaPropertyProvider obj, bool value)
		{
			// Stored as a string so the same slot can hold an expression set through
			// SetBrowsableString.
			SetValue(obj, EntityMemberInfo.BrowsableMetaProperty, value.ToString());
		}

		/// <summary>
		/// Sets a value for "BrowsableString" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetBrowsableString(IObjectMetaPropertyProvider obj, string value)
		{
			SetValue(obj, EntityMemberInfo.BrowsableMetaProperty, value);
		}

		#endregion
	}
}
