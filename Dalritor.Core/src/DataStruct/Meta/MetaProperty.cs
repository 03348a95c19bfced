/*
 * Base for the static accessor classes. A getter with a null provider returns the property's
 * DefaultValue(null). Otherwise it asks the provider and, if nothing is stored, returns
 * DefaultValue(obj). Setters do nothing when the provider is null.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Dalritor.Core.DataStruct.Meta
{
	[LocalizedCategory("PropertyParameterCategory_Main")]
	public abstract class MetaProperty
    {
		public const string NO_VALUE_IN_MODEL = "##none##";

		/// <summary>
		/// Because this is null, every "!= UnsetValue" check is a null check, and a stored null
		/// counts as unset and is replaced by the default.
		/// </summary>
		public static readonly object UnsetValue = null;
	
		public static object GetValue(IObjectMetaPropertyProvider obj, DependencyMetaProperty name)
		{
			return GetValue(obj, name, name.Localized, name.Inherited(obj));
		}

		public static T GetValue<T>(IObjectMetaPropertyProvider obj, DependencyMetaProperty<T> name)
		{
			return GetValue(obj, name, name.Localized, name.Inherited(obj));
		}

		public static object GetValue(IObjectMetaPropertyProvider obj, DependencyMetaProperty name, bool localized, bool canInheritFromBase)
		{
			if (obj == null)
				return name.DefaultValue(null);
			var value = obj.GetMetaValue(name, localized, canInheritFromBase);
			if (value != UnsetValue)
				return value;
			return name.DefaultValue(obj);
		}

		/// <summary>
		/// A stored Tuple&lt;object, string&gt; yields its Item1 cast to T; any other non-null
		/// value must already be a T, or the cast throws.
		/// </summary>
		public static T GetValue<T>(IObjectMetaPropertyProvider obj, DependencyMetaProperty<T> name, bool localized, bool canInheritFromBase)
		{
			if (obj == null)
				return name.DefaultValue(null);
			var value = obj.GetMetaValue(name, localized, canInheritFromBase);
			if (value is Tuple<object, string>) // CustomListItem
				return (T)((Tuple<object, string>)value).Item1;
			if (value != UnsetValue)
				return (T)value;
			return name.DefaultValue(obj);
		}

		public static void SetValue(IObjectMetaPropertyProvider obj, DependencyMetaProperty name, object value, bool localized = false)
		{
			if (obj != null)
				obj.SetMetaValue(name, value, localized);
		}

		public static void SetValue<T>(IObjectMetaPropertyProvider obj, DependencyMetaProperty<T> name, T value, bool localized = false)
		{
			if (obj != null)
				obj.SetMetaValue(name, value, localized);
		}
	}
}
