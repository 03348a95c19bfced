/*
 * Registry and descriptor for metadata properties attached to IObjectMetaPropertyProvider objects.
 * Each Register overload builds a descriptor, fills in any missing callback with a default and
 * appends the descriptor to a static list. GetMetaProperties filters that list by CanBeApplyed,
 * and GetMetaPropertyByName searches it by name. Reads, writes and clears are delegated to the
 * provider, which receives the descriptor's Localized flag and its Inherited result. IsValueStored
 * decides whether a set value differs from what the property would inherit or default to, and it
 * may rewrite the stored value along the way.
 */
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.Meta
{
	public class DependencyMetaProperty
	{
		/// <summary>
		/// Holds every registered descriptor in registration order. Nothing removes entries, and
		/// registration adds a descriptor without checking for a duplicate name.
		/// </summary>
		protected static readonly List<DependencyMetaProperty> Cache = new List<DependencyMetaProperty>();
		/// <summary>
		/// Null marks an absent value; IsSet and IsValueStored compare against it.
		/// </summary>
		public static readonly object UnsetValue = null;

		protected DependencyMetaProperty(string name,
			Type type,
			Func<IObjectMetaPropertyProvider, bool> inherited,
			bool localized,
			Func<IObjectMetaPropertyProvider, object> defaultValue,
			Func<IObjectMetaPropertyProvider, bool> canBeApplyed,
			Func<IObjectMetaPropertyProvider, IExpressionParsing, IExpressionValidator, IEnumerable<ValidationModelResult>> validate,
			Func<IObjectMetaPropertyProvider, object, object> getValueOnSave,
			Func<IObjectMetaPropertyProvider, string, object> convertFromDbValue,
			Func<IObjectMetaPropertyProvider, object, string> convertToDbValue,
			bool needPsWhenChanged,
			string category)
		{
			this.Name = name;
			this.Category = category;
			this.Type = type;
			this.Inherited = inherited;
			this.Localized = localized;
			this.DefaultValue = defaultValue;
			this.CanBeApplyed = canBeApplyed;
			this.Validate = validate;
			this.GetValueOnSave = getValueOnSave;
			this.ConvertFromDbValue = convertFromDbValue;
			this.ConvertToDbValue = convertToDbValue;
			this.NeedPsWhenChanged = needPsWhenChanged;
		}

		public string Name { get; }

		public string Category { get; }

		public bool NeedPsWhenChanged { get; }

		public Func<IObjectMetaPropertyProvider, bool> Inherited { get; }

		public bool Localized { get; }

		public Type Type { get; }

		public Func<IObjectMetaPropertyProvider, object> DefaultValue { get; }

		public Func<IObjectMetaPropertyProvider, bool> CanBeApplyed { get; }

		public Func<IObjectMetaPropertyProvider, IExpressionParsing, IExpressionValidator, IEnumerable<ValidationModelResult>> Validate { get; set; }

		public Func<IObjectMetaPropertyProvider, object, object> GetValueOnSave { get; }

		public Func<IObjectMetaPropertyProvider, string, object> ConvertFromDbValue { get; }

		public Func<IObjectMetaPropertyProvider, object, string> ConvertToDbValue { get; set; }

		/// <summary>
		/// In this non-generic overload, inherited and defaultValue are fixed values captured in
		/// lambdas, so every provider gets the same answer for them.
		/// </summary>
		public static DependencyMetaProperty Register(string name,
			Type type,
			bool inherited,
			bool localized,
			object defaultValue,
			Func<IObjectMetaPropertyProvider, bool> canBeApplyed,
			Func<IObjectMetaPropertyProvider, IExpressionParsing, IExpressionValidator, IEnumerable<ValidationModelResult>> validate = null,
			Func<IObjectMetaPropertyProvider, object, object> getValueOnSave = null,
			Func<IObjectMetaPropertyProvider, string, object> convertFromDbValue = null,
			Func<IObjectMetaPropertyProvider, object, string> convertToDbValue = null,
			bool needPsWhenChanged = false,
			string category = null)
		{
			// Missing callbacks get these defaults: no validation results, the value saved
			// unchanged, Convert.ChangeType from the database string (with type int, "42" becomes
			// 42) and ToString back to the database.
			DependencyMetaProperty dependencyMetaProperty =
				new DependencyMetaProperty(name,
					type,
					provider => inherited,
					localized,
					provider => defaultValue,
					canBeApplyed,
					validate ??
					((provider, expressionParsing, expressionValidator) =>
						new ValidationModelResult[0]),
					getValueOnSave ??
					((provider, o) => o),
					convertFromDbValue ??
					((provider, s) => Convert.ChangeType(s, type)),
					convertToDbValue ??
					((provider, o) => o.ToString()),
					needPsWhenChanged,
					category);
			DependencyMetaProperty.Cache.Add(dependencyMetaProperty);
			return dependencyMetaProperty;
		}

		/// <summary>
		/// Generic overload with a constant inherited flag. Gaps in the settings are filled as in
		/// the non-generic overload, except that the default value is default(T) and values are
		/// cast to T.
		/// </summary>
		public static DependencyMetaProperty<T> Register<T>(string name,
			bool inherited,
			Func<IObjectMetaPropertyProvider, bool> canBeApplyed,
			DependencyMetaPropertySettings<T> settings)
		{
			DependencyMetaProperty<T> dependencyMetaProperty =
				new DependencyMetaProperty<T>(name,
					provider => inherited,
					settings.Localized,
					settings.DefaultValue ??
					(provider => default (T)),
					canBeApplyed,
					settings.Validate ??
					((provider, expressionParsing, expressionValidator) =>
						new ValidationModelResult[0]),
					settings.GetValueOnSave ??
					((provider, o) => (T) o),
					settings.ConvertFromDbValue ??
					((provider, value) => (T) Convert.ChangeType(value, typeof (T))),
					settings.ConvertToDbValue ??
					((provider, o) => o.ToString()),
					settings.NeedPsWhenChanged,
					settings.Category);
			DependencyMetaProperty.Cache.Add(dependencyMetaProperty);
			return dependencyMetaProperty;
		}

		/// <summary>
		/// Same as the overload above, except that inheritance is decided per provider by the
		/// supplied function.
		/// </summary>
		public static DependencyMetaProperty<T> Register<T>(string name,
			Func<IObjectMetaPropertyProvider, bool> inherited,
			Func<IObjectMetaPropertyProvider, bool> canBeApplyed,
			DependencyMetaPropertySettings<T> settings)
		{
			DependencyMetaProperty<T> dependencyMetaProperty =
				new DependencyMetaProperty<T>(name,
					inherited,
					settings.Localized,
					settings.DefaultValue ??
					(provider => default (T)),
					canBeApplyed,
					settings.Validate ??
					((provider, expressionParsing, expressionValidator) =>
						new ValidationModelResult[0]),
					settings.GetValueOnSave ??
					((provider, o) => (T) o),
					settings.ConvertFromDbValue ??
					((provider, value) => (T) Convert.ChangeType(value, typeof (T))),
					settings.ConvertToDbValue ??
					((provider, o) => o.ToString()),
					settings.NeedPsWhenChanged,
					settings.Category);
			DependencyMetaProperty.Cache.Add(dependencyMetaProperty);
			return dependencyMetaProperty;
		}

		public object GetValue(IObjectMetaPropertyProvider metaPropertyProvider)
		{
			// The Inherited function is evaluated against this provider on every read, so the
			// answer can differ from one provider to another.
			return metaPropertyProvider.GetMetaValue(this, this.Localized, this.Inherited(metaPropertyProvider));
		}

		public void SetValue(IObjectMetaPropertyProvider metaPropertyProvider, object value)
		{
			metaPropertyProvider.SetMetaValue(this, value, this.Localized);
		}

		public void ClearValue(IObjectMetaPropertyProvider metaPropertyProvider)
		{
			metaPropertyProvider.ClearMetaValue(this);
		}

		public static IEnumerable<DependencyMetaProperty> GetMetaProperties(
			IObjectMetaPropertyProvider metaPropertyProvider)
		{
			// The filter is lazy: CanBeApplyed runs against every registered descriptor only when
			// the result is enumerated.
			return DependencyMetaProperty.Cache.Where<DependencyMetaProperty>(
				mp => mp.CanBeApplyed(metaPropertyProvider));
		}

		public bool IsSet(IObjectMetaPropertyProvider obj)
		{
			// Looks the value up with the localized and inherited flags both false; the property
			// counts as set only when that lookup returns a non-null value.
			return !object.Equals(obj.GetMetaValue(this, false, false), DependencyMetaProperty.UnsetValue);
		}

		public bool IsValueStored(IObjectMetaPropertyProvider obj)
		{
			if (!this.IsSet(obj))
				return false;
			// metaValue is non-null here, because IsSet has just confirmed it.
			object metaValue = obj.GetMetaValue(this, false, false);
			object valueOnSave = this.GetValueOnSave(obj, metaValue);
			// When the save transform changes the value, the transformed value is written back
			// first. If the transformed value is null, the property is no longer stored.
			if (!metaValue.Equals(valueOnSave))
			{
				obj.SetMetaValue(this, valueOnSave, false);
				if (object.Equals(valueOnSave, DependencyMetaProperty.UnsetValue))
					return false;
			}

			// For inherited properties, a value is not stored when it equals the parent's value,
			// or equals the default when there is no parent value. valueOnSave is non-null here:
			// either it equals the non-null metaValue, or it passed the null check above.
			if (this.Inherited(obj))
			{
				object parentMetaValue = obj.GetParentMetaValue(this, false);
				if (parentMetaValue != null && parentMetaValue.Equals(valueOnSave))
					return false;
				if (parentMetaValue == null && valueOnSave.Equals(this.DefaultValue(obj)))
					return false;
			}

			return true;
		}

		public static DependencyMetaProperty GetMetaPropertyByName(string name)
		{
			// First throws InvalidOperationException when no descriptor has this name. When
			// several descriptors share the name, the earliest registration wins.
			return DependencyMetaProperty.Cache.First<DependencyMetaProperty>(
				it => it.Name == name);
		}
	}
}
