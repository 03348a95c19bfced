/*
 * Translates dotted property paths between system names and display captions, starting from a
 * given entity type. Each segment is resolved on the current type, and the resolved property's
 * data type, or its array element type, becomes the type for the next segment. Text wrapped in
 * single quotes counts as a constant and is returned unchanged. A trailing '{...}' parameter block
 * is carried over after the last converted segment.
 */
using System;
using System.Collections.Generic;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.DataStruct.Reflection
{
	public static class NamesConversionUtils
	{
		private const string PROPERTY_NAME_SEPARATOR = ".";
		private const string CONSTANT_FRAME_SYMBOL = "'";

		/// <summary>
		/// Captions are matched first and system names are accepted as a fallback, so a path mixing
		/// both still converts to names.
		/// </summary>
		public static string ConsecutivePropNamesDisplayToSystem(EntityType entityType, string propsDisplayNamesString)
		{
			return ConsecutivePropNamesConversion(entityType, propsDisplayNamesString, GetEntityProperty, true);
		}

		public static string ConsecutivePropNamesSystemToDisplay(EntityType entityType, string propsSystemNamesString)
		{
			return ConsecutivePropNamesConversion(entityType, propsSystemNamesString, GetEntityPropertyDisplayInfo, false);
		}

		#region internal methods

		private static string ConsecutivePropNamesConversion(EntityType entityType,string propertyParamsString, GetPropertyInfoDelegate getPropertyInfoDelegate, bool isSystem)
		{
			if (propertyParamsString == null || getPropertyInfoDelegate == null)
				return null;

			// Example: "'abc'" comes back untouched, with no property lookup.
			if (propertyParamsString.StartsWith(CONSTANT_FRAME_SYMBOL) && propertyParamsString.EndsWith(CONSTANT_FRAME_SYMBOL))
				return propertyParamsString;

			List<string> result = new List<string>();

			int i = 0;
			int start = propertyParamsString.IndexOf(PROPERTY_NAME_SEPARATOR, i, StringComparison.Ordinal);
			EntityType currentEntityType = entityType;
			// Handles each segment ending at a dot. An unresolved segment leaves i in place, so
			// the next lookup spans both pieces, e.g. "A.B" after "A" alone fails, which lets
			// names containing dots resolve.
			while (start >= 0)
			{
				IRuntimePropertyInfo prop;
				try
				{
					// Both lookups throw FormatException for unknown text; it is caught here and
					// treated as an unresolved segment.
					prop = getPropertyInfoDelegate(currentEntityType, propertyParamsString, i, start);
				}
				catch (FormatException)
				{
					prop = null;
				}
				if (prop != null)
				{
					result.Add(isSystem ? prop.Name : prop.GetCaption());
					// An array property continues the path at its element type, any other property
					// at its data type.
					currentEntityType = (prop.IsArrayTypeProperty()) ?
						prop.GetArrayElementType() :
						prop.GetDataType();
					i = start + 1;
				}
				start = propertyParamsString.IndexOf(PROPERTY_NAME_SEPARATOR, start + 1, StringComparison.Ordinal);
			}

			// get property name and params
			int chipBracesIndex = propertyParamsString.IndexOf('{');

			string propParams = string.Empty;
			// Without '{' the last segment runs to the end; for "A.B{x}" it is "B", and "{x}" is
			// appended after conversion.
			if (chipBracesIndex < 0)
				chipBracesIndex = propertyParamsString.Length;
			else
				propParams = propertyParamsString.Substring(chipBracesIndex, propertyParamsString.Length - chipBracesIndex);

			// This lookup is not wrapped in try, so an unknown last segment lets the
			// FormatException reach the caller.
			var propertyInfo = getPropertyInfoDelegate(currentEntityType, propertyParamsString, i, chipBracesIndex);
			if (propertyInfo != null)
				result.Add(isSystem ? propertyInfo.Name : propertyInfo.GetCaption());

			if (result.Count == 0)
				return propertyParamsString;
			return String.Join(PROPERTY_NAME_SEPARATOR, result.ToArray()) + propParams;
		}

		private static IRuntimePropertyInfo GetEntityProperty(EntityType entityType, string parsedConcatPropCaptions, int indexFrom, int indexTo)
		{
			// Captions are tried before system names; the first property with a matching caption
			// wins.
			string propertyCaption = parsedConcatPropCaptions.Substring(indexFrom, indexTo - indexFrom);

			foreach (IRuntimePropertyInfo entityProperty in entityType.GetProperties(true))
			{
				if (entityProperty.GetCaption() == propertyCaption)
					return entityProperty;
			}

			IRuntimePropertyInfo systemProperty = entityType.GetProperty(propertyCaption, true);
			if (systemProperty != null)
				return systemProperty;

			throw new FormatException(String.Format(Resources.PatternError_PropertyNotFound, propertyCaption));
		}

		/// <summary>
		/// Names are tried before captions, so text that is already in display form still resolves
		/// and comes back as its caption.
		/// </summary>
		private static IRuntimePropertyInfo GetEntityPropertyDisplayInfo(EntityType entityType, string parsedConcatPropNames, int indexFrom, int indexTo)
		{
			string propertyName = parsedConcatPropNames.Substring(indexFrom, indexTo - indexFrom);

			foreach (IRuntimePropertyInfo entityProperty in entityType.GetProperties(true))
			{
				if (entityProperty.Name == propertyName)
					return entityProperty;
			}

			foreach (var entityProperty in entityType.GetProperties(true))
			{
				var propertyCaption = entityProperty.GetCaption();
				if (propertyName == propertyCaption)
					return entityProperty;
			}
			throw new FormatException(String.Format(Resources.PatternError_PropertyNotFound, propertyName));
		}


		/// <summary>
		/// Shared lookup shape: resolve the substring from indexFrom up to indexTo of the path on
		/// the given entity type.
		/// </summary>
		private delegate IRuntimePropertyInfo GetPropertyInfoDelegate(EntityType entityType, string propertyParams, int indexFrom, int indexTo);

		#endregion

	}
}
