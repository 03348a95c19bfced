using Dalritor.Core.DataStruct.CustomModel;
using System;

namespace Dalritor.Core.DataStruct.Meta
{
	public class PatternMetaProperty : MetaProperty
	{
		/// <summary>
		/// Properties calculated by model code have no editable pattern, so every pattern accessor
		/// below short-circuits for them.
		/// </summary>
		public static bool IsInternalAutoCalculatedProperty(IRuntimePropertyInfo propertyInfo)
		{
			if (propertyInfo == null)
				return false;
			return propertyInfo.GetModel().IsCalculatedByCodeProperty(propertyInfo);
		}
		public static bool IsCalculatedProperty(IRuntimePropertyInfo obj)
		{
			// True for a stored expression or for code calculation.
			return !string.IsNullOrEmpty(GetPattern(obj)) || IsInternalAutoCalculatedProperty(obj);
		}

		/// <summary>
		/// Gets a calculation expression used to evaluate attribute value or null if it isn't set.
		/// </summary>
		/// <param name="obj">Property to check</param>
		public static string GetPattern(IRuntimePropertyInfo obj)
		{
			// Empty instead of null, yet IsCalculatedProperty still reports true through the code
			// check.
			if (IsInternalAutoCalculatedProperty(obj))
				return string.Empty;
			return GetValue<string>(obj, EntityPropertyInfo.PatternStringMetaProperty);
		}

		public static bool IsPatternSet(IRuntimePropertyInfo obj)
		{
			if (IsInternalAutoCalculatedProperty(obj))
				return false;
			return EntityPropertyInfo.PatternStringMetaProperty.IsSet(obj);
		}

		public static void SetPattern(IRuntimePropertyInfo obj, string pattern)
		{
			// Writes to code-calculated properties are dropped without error.
			if (!IsInternalAutoCalculatedProperty(obj))
				SetValue(obj, EntityPropertyInfo.PatternStringMetaProperty, pattern);
		}

		/// <summary>
		/// Sets a value for "UsePattern" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetUsePattern(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, EntityPropertyInfo.UsePatternMetaProperty, value);
		}

		/// <summary>
		/// Gets a value for "UsePattern" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static bool GetUsePattern(IObjectMetaPropertyProvider obj)
		{
			return GetValue<bool>(obj, EntityPropertyInfo.UsePatternMetaProperty);
		}

		/// <summary>
		/// Gets a value for "SaveCalculatedValue" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to get meta property value</param>
		public static bool GetSaveCalculatedValue(IObjectMetaPropertyProvider obj)
		{
			// Convert.ToBoolean on a bool is a no-op here.
			return Convert.ToBoolean(GetValue<bool>(obj, EntityPropertyInfo.SaveCalculatedValueMetaProperty));
		}

		/// <summary>
		/// Sets a value for "SaveCalculatedValue" Meta Property.
		/// </summary>
		/// <param name="obj">Entity to set meta property value</param>
		/// <param name="value">Value to set</param>
		public static void SetSaveCalculatedValue(IObjectMetaPropertyProvider obj, bool value)
		{
			SetValue(obj, EntityPropertyInfo.SaveCalculatedValueMetaProperty, value);
		}	}
}
