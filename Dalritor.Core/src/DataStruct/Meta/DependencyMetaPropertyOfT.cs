/*
 * Typed layer over the untyped DependencyMetaProperty: the constructor hands the base class
 * lambdas that wrap each typed delegate, widening T results to object and casting incoming objects
 * back to T, and it also keeps the typed delegates in public properties. Reads and writes go
 * through an IObjectMetaPropertyProvider, with Localized and Inherited deciding which stored value
 * is used. DependencyMetaPropertySettings<T> carries the same options as a plain property bag.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct.Meta
{
	public class DependencyMetaProperty<T> : DependencyMetaProperty
	{
		public Func<IObjectMetaPropertyProvider, T> DefaultValue { get; set; }
		public Func<IObjectMetaPropertyProvider, object, T> GetValueOnSave { get; set; }
		public Func<IObjectMetaPropertyProvider, string, T> ConvertFromDbValue { get; set; }
		public Func<IObjectMetaPropertyProvider, T, string> ConvertToDbValue { get; set; }

		/// <summary>
		/// The base lambdas capture the constructor arguments, not the properties, so reassigning
		/// DefaultValue or the other delegate properties later does not change what the base class
		/// calls; the ConvertToDbValue wrapper throws InvalidCastException if it is given an object
		/// that is not a T.
		/// </summary>
		public DependencyMetaProperty(
			string name,
			Func<IObjectMetaPropertyProvider, bool> inherited,
			bool localized,
			Func<IObjectMetaPropertyProvider, T> defaultValue,
			Func<IObjectMetaPropertyProvider, bool> canBeApplyed,
			Func<IObjectMetaPropertyProvider, IExpressionParsing, IExpressionValidator, IEnumerable<ValidationModelResult>> validate,
			Func<IObjectMetaPropertyProvider, object, T> getValueOnSave,
			Func<IObjectMetaPropertyProvider, string, T> convertFromDbValue,
			Func<IObjectMetaPropertyProvider, T, string> convertToDbValue,
			bool needPsWhenChanged,
			string category)
			: base(name,
				  typeof(T),
				  inherited,
				  localized,
				  p => defaultValue(p),
				  canBeApplyed,
				  validate,
				  (p, o) => getValueOnSave(p, o),
				  (p, s) => convertFromDbValue(p, s),
				  (p, o) => convertToDbValue(p, (T)o),
				  needPsWhenChanged,
				  category)
		{
			DefaultValue = defaultValue;
			GetValueOnSave = getValueOnSave;
			ConvertFromDbValue = convertFromDbValue;
			ConvertToDbValue = convertToDbValue;
		}

		/// <summary>
		/// Reads the raw stored value and, unlike MetaProperty.GetValue&lt;T&gt;, never falls back
		/// to DefaultValue: a missing value or one of another type gives default(T), e.g. null for
		/// an int property returns 0.
		/// </summary>
		public T GetConvertedValue(IObjectMetaPropertyProvider metaPropertyProvider)
		{
			var value = metaPropertyProvider.GetMetaValue(this, Localized, Inherited(metaPropertyProvider));
			if (value is T)
				return (T)value;
			return default(T);
		}

		/// <summary>
		/// Calls the provider directly, so metaPropertyProvider must not be null here.
		/// </summary>
		public void SetValue(IObjectMetaPropertyProvider metaPropertyProvider, T value)
		{
			metaPropertyProvider.SetMetaValue(this, value, Localized);
		}

		/// <summary>
		/// The cast throws if the base returns something that is not a T.
		/// </summary>
		public T GetValue(IObjectMetaPropertyProvider metaPropertyProvider)
		{
			return (T)base.GetValue(metaPropertyProvider);
		}
	}

	public class DependencyMetaPropertySettings<T>
	{
		public string Category { get; set; }
		public bool NeedPsWhenChanged { get; set; }
		public bool Localized { get; set; }
		public Func<IObjectMetaPropertyProvider, T> DefaultValue { get; set; }
		public Func<IObjectMetaPropertyProvider, IExpressionParsing, IExpressionValidator, IEnumerable<ValidationModelResult>> Validate { get; set; }
		public Func<IObjectMetaPropertyProvider, object, T> GetValueOnSave { get; set; }
		public Func<IObjectMetaPropertyProvider, string, T> ConvertFromDbValue { get; set; }
		public Func<IObjectMetaPropertyProvider, T, string> ConvertToDbValue { get; set; }
	}
}
