/*
 * Compares two entity types and returns a flat list of differences, each an immutable record of
 * the kind of metadata object, whether it was added, removed or modified, and its old and new
 * values. GetDifference checks the name, the base type, the declared properties (by name, then by
 * property type name) and the raw meta values, and sends every finding through the private
 * Add*Diff helpers into one list. FilterDefault then drops records that only restate default
 * values. ToString builds a localized message from the two resource tables, and IsLogged asks the
 * matching dependency meta property whether it applies. The shape of OldValue and NewValue depends
 * on DiffObjectType, and ToString and IsLogged cast them to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.CustomModel
{
	/// <summary>
	/// Объект, описывающий отличие двух объектов метаданных.
	/// </summary>
	public class EntityTypeDiff
	{
		/// <summary>
		/// Создает объект, описывающий отличие двух объектов метаданных.
		/// </summary>
		/// <param name="sourceType">Исходный тип.</param>
		/// <param name="targetType">Целевой тип.</param>
		/// <param name="diffObjectType">Отличающийся объект метаданных.</param>
		/// <param name="changeAction">Действие, которое совершилось с объектом.</param>
		/// <param name="oldValue">Старое имя отличающегося метаобъекта.</param>
		/// <param name="newValue">Новое имя отличающегося объекта.</param>
		public EntityTypeDiff(EntityType sourceType, EntityType targetType, DiffObjectType diffObjectType, EntityTypeChangeAction changeAction, object oldValue, object newValue)
		{
			// Source and target are kept so that ToString and IsLogged can look up property
			// captions and meta providers on the correct side of the comparison.
			SourceType = sourceType;
			TargetType = targetType;
			DiffObjectType = diffObjectType;
			ChangeAction = changeAction;
			OldValue = oldValue;
			NewValue = newValue;
		}

		/// <summary>
		/// Исходный тип.
		/// </summary>
		private EntityType     SourceType     { get; }

		/// <summary>
		/// Целевой тип.
		/// </summary>
		private EntityType     TargetType     { get; }

		/// <summary>
		/// Действие, которое совершилось с объектом.
		/// </summary>
		public EntityTypeChangeAction ChangeAction { get; }

		/// <summary>
		/// Отличающийся объект метаданных.
		/// </summary>
		public DiffObjectType  DiffObjectType { get; }

		/// <summary>
		/// Старое имя отличающегося метаобъекта.
		/// </summary>
		public object          OldValue       { get; }

		/// <summary>
		/// Новое имя отличающегося объекта.
		/// </summary>
		public object          NewValue       { get; }

		/// <summary>
		/// Определяет, отличается ли указанный объект от первоначального.
		/// </summary>
		/// <param name="source">Исходный объект.</param>
		/// <param name="target">Тестовый объект.</param>
		/// <returns>Список отличий в объекте <paramref name="target"/> от объекта <paramref name="source"/></returns>
		public static IEnumerable<EntityTypeDiff> GetDifference(EntityType source, EntityType target)
		{
			// A null on either side gives an empty array, the same result as two identical types.
			if (source == null || target == null)
				return new EntityTypeDiff[0];

            var result = new List<EntityTypeDiff>();

			// The base type check that follows uses the object overload, so two base types count
			// as different only when they are different instances.
			AddModifyDiff(source, target, result, DiffObjectType.EntityTypeName, source.Name, target.Name);
			// A type that gains its first base produces a Modify with a null OldValue, and
			// FilterDefault drops exactly that case.
			AddModifyDiff(source, target, result, DiffObjectType.BaseEntityType, source.BaseEntityType, target.BaseEntityType);

			// Only declared (non-inherited) properties are compared, and only by name, so a
			// renamed property shows up as one Remove plus one Add rather than a Modify.
			var sourceProps = source.GetProperties(false).Select(property => property.Name).ToList();
			var targetProps = target.GetProperties(false).Select(property => property.Name).ToList();

			// Example: source {A, B} and target {B, C} give Add C and Remove A, and B is then
			// checked for a change of type.
			targetProps.Except(sourceProps).ForEach(propertyName => AddAddDiff    (source, target, result, DiffObjectType.PropertyName, propertyName));
			sourceProps.Except(targetProps).ForEach(propertyName => AddRemoveDiff (source, target, result, DiffObjectType.PropertyName, propertyName));
            // Shared properties are compared by the name of their property type, and each recorded
            // value pairs the property name with that side's EntityType so ToString can show both
            // captions.
            sourceProps.Intersect(targetProps).Where(propertyName => source.GetProperty(propertyName, false).PropertyType.Name != target.GetProperty(propertyName, false).PropertyType.Name).ForEach(propertyName => 
                AddModifyDiff(source, target, result, DiffObjectType.PropertyType, new KeyValuePair<string, EntityType>(propertyName, source.GetProperty(propertyName, false).PropertyType), new KeyValuePair<string, EntityType>(propertyName, target.GetProperty(propertyName, false).PropertyType)));

			// Keys without a dot belong to the type itself, and keys such as "Prop.Meta" belong to
			// a property. All set operations below match pairs by key only, through
			// RawMetaValueNameComparer.
			var sourceRawMetaValues = source.GetRawMetaValues();
			var targetRawMetaValues = target.GetRawMetaValues();

			// Keys present only in the target count as added unless their value is null or the
			// "##none##" marker string.
			var addedMetaValues = targetRawMetaValues.Except(sourceRawMetaValues, new RawMetaValueNameComparer())
				.Where(metaPropertyPair => metaPropertyPair.Value != null && !metaPropertyPair.Value.ToString().Equals("##none##"))
				.ToArray();

            // When the target has a base, an added value equal to what the base chain already
            // supplies is treated as inherited and not reported.
            if (target.BaseEntityType != null)
            {
                // собираем возможные значения для мета полей из базовых типов
                var baseMetaDictionary = new Dictionary<string, object>();
                // Walks from the direct base upward. The nearest base's value wins unless it is
                // null or an empty string, in which case a more distant base fills it in. Example:
                // base A has Category "" and its own base B has Category "X", so the dictionary
                // keeps "X".
                for (var baseType = target.BaseEntityType; baseType != null; baseType = baseType.BaseEntityType)
                {
                    foreach (var baseItem in baseType.GetRawMetaValues())
                    {
                        if (!baseMetaDictionary.ContainsKey(baseItem.Key) ||
                            (baseMetaDictionary[baseItem.Key] == null || (baseMetaDictionary[baseItem.Key] is string && (string) baseMetaDictionary[baseItem.Key] == string.Empty)))
                        {
                            baseMetaDictionary[baseItem.Key] = baseItem.Value;
                        }
                    }
                }

                foreach (var pair in addedMetaValues)
                {
                    // object.Equals compares boxed values by value. An added pair is reported when
                    // no base defines the key, or when its value differs from the collected base
                    // value.
                    if (!baseMetaDictionary.ContainsKey(pair.Key) || !Equals(pair.Value, baseMetaDictionary[pair.Key]))
                        AddAddDiff(source, target, result, DiffObjectType.MetaPropertyValue, pair);
                }
            }
            else
            {
                // Если нет базового типа - дефолтных быть не может, всё что задано - отличия.
                addedMetaValues.ForEach(pair => AddAddDiff(source, target, result, DiffObjectType.MetaPropertyValue, pair));
            }
			
			// Keys present only in the source become removals, with no filtering for null or the
			// marker, and the whole source pair is stored as OldValue.
			sourceRawMetaValues.Except(targetRawMetaValues, new RawMetaValueNameComparer()).ForEach(metaPropertyPair => AddRemoveDiff(source, target, result, DiffObjectType.MetaPropertyValue, metaPropertyPair));

			// Intersect yields each shared key once. Both pairs are then fetched by key and
			// compared with object.Equals, and a Modify stores the whole pairs as its old and new
			// values.
			foreach (var sourceMetaName in sourceRawMetaValues.Intersect(targetRawMetaValues, new RawMetaValueNameComparer()).Select(item => item.Key))
			{
				var sourceMetaPair = sourceRawMetaValues.First(pair => pair.Key.Equals(sourceMetaName));
				var targetMetaPair = targetRawMetaValues.First(pair => pair.Key.Equals(sourceMetaName));
				if (!Equals(targetMetaPair.Value, sourceMetaPair.Value))
					AddModifyDiff(source, target, result, DiffObjectType.MetaPropertyValue, sourceMetaPair, targetMetaPair);
			}

			// Results come in a fixed order: name, base, property adds, property removes, type
			// changes, then meta adds, removes and modifies.
			return result;
		}

		/// <summary>
		/// Фильтрует различия по признакам "является значением по умолчанию и не вызывает изменений".
		/// </summary>
		public static IEnumerable<EntityTypeDiff> FilterDefault(IEnumerable<EntityTypeDiff> diffs)
		{
			// Builds a new list in input order, leaving out only two kinds of record: a base type
			// gained where none existed, and added type meta values equal to their defaults. The
			// defaults are an empty DisplayName or Description, a Category equal to the default
			// category resource, and IsSystemOnly false.
			var result = new List<EntityTypeDiff>();
			foreach (var diff in diffs)
			{
				// Empty blocks mean the record is left out of the result.
				if (diff.ChangeAction == EntityTypeChangeAction.Modify && diff.DiffObjectType == DiffObjectType.BaseEntityType && diff.OldValue == null)
				{}
				else if (diff.ChangeAction == EntityTypeChangeAction.Add && diff.DiffObjectType == DiffObjectType.MetaPropertyValue && diff.OldValue == null && diff.NewValue is KeyValuePair<string, object>)
				{
					var metaPropertyPair = (KeyValuePair<string, object>) diff.NewValue;

					if (metaPropertyPair.Key == "DisplayName" && metaPropertyPair.Value is string && string.IsNullOrEmpty((string)metaPropertyPair.Value)) { }
					else if (metaPropertyPair.Key == "Description" && metaPropertyPair.Value is string && string.IsNullOrEmpty((string)metaPropertyPair.Value)) { }
					else if (metaPropertyPair.Key == "Category" && metaPropertyPair.Value is string && (string)metaPropertyPair.Value == Resources.EntityType_DefaultCategory) { }
					else if (metaPropertyPair.Key == "IsSystemOnly" && metaPropertyPair.Value is bool && !(bool)metaPropertyPair.Value) { }
					else result.Add(diff);
				}
				else result.Add(diff);
			}
			return result;
		}

		#region Моделирование

		/// <summary>
		/// Compares through IEquatable&lt;string&gt;.Equals, so string values are compared by
		/// content.
		/// </summary>
		private static void AddModifyDiff(EntityType sourceType, EntityType targetType, ICollection<EntityTypeDiff> diffList, DiffObjectType diffObjectType, IEquatable<string> oldValue, string newValue)
		{
			if (!oldValue.Equals(newValue))
				diffList.Add(new EntityTypeDiff(sourceType, targetType, diffObjectType, EntityTypeChangeAction.Modify, oldValue, newValue));
		}

		/// <summary>
		/// Compares by reference, so only a different instance, or null against non-null, produces
		/// a Modify record.
		/// </summary>
		private static void AddModifyDiff(EntityType sourceType, EntityType targetType, ICollection<EntityTypeDiff> diffList, DiffObjectType diffObjectType, object oldValue, object newValue)
		{
			if (oldValue != newValue)
				diffList.Add(new EntityTypeDiff(sourceType, targetType, diffObjectType, EntityTypeChangeAction.Modify, oldValue, newValue));
		}

		/// <summary>
		/// Remove records leave NewValue null and Add records leave OldValue null. ToString and
		/// IsLogged rely on this when choosing which value holds the pair.
		/// </summary>
		private static void AddRemoveDiff(EntityType sourceType, EntityType targetType, ICollection<EntityTypeDiff> diffList, DiffObjectType diffObjectType, object oldValue)
		{
			diffList.Add(new EntityTypeDiff(sourceType, targetType, diffObjectType, EntityTypeChangeAction.Remove, oldValue, null));
		}

		private static void AddAddDiff(EntityType sourceType, EntityType targetType, ICollection<EntityTypeDiff> diffList, DiffObjectType diffObjectType, object newValue)
		{
			diffList.Add(new EntityTypeDiff(sourceType, targetType, diffObjectType, EntityTypeChangeAction.Add, null, newValue));
		}

		#endregion

		/// <summary>
		/// These tables map actions and object types to localized words for ToString. The indexer
		/// throws KeyNotFoundException for any enum value missing from a table.
		/// </summary>
		private static readonly Dictionary<EntityTypeChangeAction, string> _actions = new Dictionary<EntityTypeChangeAction, string>
		{
			{EntityTypeChangeAction.Add,    Resources.DiffAction_Add},
			{EntityTypeChangeAction.Modify, Resources.DiffAction_Modify},
			{EntityTypeChangeAction.Remove, Resources.DiffAction_Remove}
		};
		private static readonly Dictionary<DiffObjectType, string> _objects = new Dictionary<DiffObjectType, string>
		{
			{DiffObjectType.EntityTypeName,   Resources.DiffObject_EntityTypeName},
			{DiffObjectType.BaseEntityType,   Resources.DiffObject_BaseEntityType},
			{DiffObjectType.MetaPropertyValue,Resources.DiffObject_MetaPropertyValue},
			{DiffObjectType.PropertyName,     Resources.DiffObject_PropertyName},
            {DiffObjectType.PropertyType,     Resources.DiffObject_PropertyType},
		};

		/// <summary>
		/// Служит для генерации описания отличия объектов.
		/// </summary>
		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();

			string operationEngName = _actions[ChangeAction];
			// Every message starts with the action, the object kind and the target type's caption,
			// including messages for removals. The switch then appends the details.
			sb.AppendFormat("{0} {1} {2} '{3}'", operationEngName, _objects[DiffObjectType], Resources.DiffMessage_InType, TargetType.GetCaption());

			IRuntimePropertyInfo pr;

			switch (DiffObjectType)
			{
				case DiffObjectType.EntityTypeName:
					sb.AppendFormat(" {0} {1} {2} {3}", Resources.DiffMessage_From, OldValue, Resources.DiffMessage_To, NewValue);
					break;
				case DiffObjectType.BaseEntityType:
					// Casts and dereferences the old base, so if it is null a NullReferenceException
					// is thrown; a null new base is shown as empty. Diffs with a null old base are
					// the ones FilterDefault drops.
					sb.AppendFormat(" {0} {1} {2} {3}", Resources.DiffMessage_From, ((EntityType)OldValue).GetCaption(), Resources.DiffMessage_To, ((EntityType)NewValue)?.GetCaption());
					break;
				case DiffObjectType.MetaPropertyValue:
					KeyValuePair<string, object> metaPair;
					// For Add and Modify the pair is in NewValue, and for Remove it is in
					// OldValue, because Remove records leave NewValue null.
					if (ChangeAction == EntityTypeChangeAction.Add || ChangeAction == EntityTypeChangeAction.Modify)
						metaPair = (KeyValuePair<string, object>)NewValue;
					else
						metaPair = (KeyValuePair<string, object>)OldValue;

					// A key with no dot is a type-level meta value and is printed as it is.
					if (metaPair.Key.IndexOf('.') == -1)//у типа, а не свойства
					{
						sb.AppendFormat(": {0}", metaPair.Key);
					}
					else
					{
						// Example: "Amount.DisplayName" splits into property "Amount" and meta
						// name "DisplayName". Only the first two segments are used.
						var metalist = metaPair.Key.Split('.');
						
						if (ChangeAction == EntityTypeChangeAction.Add || ChangeAction == EntityTypeChangeAction.Modify)
						{
							// The property is looked up on the side that holds the value: the
							// target for Add and Modify, and the source for Remove.
							pr = TargetType.GetProperty(metalist[0], true);
						}
						else
						{
							pr = SourceType.GetProperty(metalist[0], true);
						}
						// If the property is not found, nothing is appended after the type
						// caption.
						if (pr != null)
							sb.AppendFormat(" {0} {1}: {2}", Resources.DiffMessage_ForProperty, string.Format("'{0}'", PropertyUIHelper.GetCaption(pr)), metalist[1]);
					}
					break;
				case DiffObjectType.PropertyName:
					// When the property cannot be found, the raw property name is shown instead of
					// its caption.
					if (ChangeAction == EntityTypeChangeAction.Add)
					{
						pr = TargetType.GetProperty((string)NewValue, true);
						sb.AppendFormat(": {0}", pr != null ? string.Format("'{0}'", PropertyUIHelper.GetCaption(pr)) : NewValue);
					}
					if (ChangeAction == EntityTypeChangeAction.Modify)
					{
						sb.AppendFormat(" {0} {1} {2} {3}", Resources.DiffMessage_From, OldValue, Resources.DiffMessage_To, NewValue);
					}
					if (ChangeAction == EntityTypeChangeAction.Remove)
					{
						pr = SourceType.GetProperty((string)OldValue, true);
						sb.AppendFormat(": {0}", pr != null ? string.Format("'{0}'", PropertyUIHelper.GetCaption(pr)) : OldValue);
					}
					break;
                case DiffObjectType.PropertyType:
                    // Both values are the KeyValuePair<string, EntityType> built in GetDifference.
                    // The caption comes from the target's property.
                    var oldProperty = ((KeyValuePair<string, EntityType>)OldValue);
                    var newProperty = ((KeyValuePair<string, EntityType>)NewValue);
                    pr = TargetType.GetProperty(newProperty.Key, true);
                    sb.AppendFormat(" {0} {1} {2} {3} {4} {5}", Resources.DiffMessage_ForProperty, pr != null ? string.Format("'{0}'", PropertyUIHelper.GetCaption(pr)) : newProperty.Key, Resources.DiffMessage_From, oldProperty.Value.GetCaption(), Resources.DiffMessage_To, newProperty.Value.GetCaption());
                    break;
				default:
					sb.AppendFormat("Cannot detect the object type");
					break;
			}
			
			return sb.ToString();
		}

        /// <summary>
        /// Свойство, которое указывает, подлежит ли изменение мета-поля логированию.
        /// </summary>
        public bool IsLogged
        {
            get
            {
                // Differences that are not meta values are always logged.
                if (DiffObjectType != DiffObjectType.MetaPropertyValue)
                    return true;

                KeyValuePair<string, object> value;
                if (ChangeAction == EntityTypeChangeAction.Add || ChangeAction == EntityTypeChangeAction.Modify)
                    value = (KeyValuePair<string, object>) NewValue;
                else
                    value = (KeyValuePair<string, object>) OldValue;

                IObjectMetaPropertyProvider objectMetaPropertyProvider;
                string metaPropertyName;

                // A type-level key uses the target type as the provider. A property-level key uses
                // the property, taken from the target or the source by the same rule as ToString.
                if (value.Key.IndexOf('.') == -1)
                {
                    objectMetaPropertyProvider = TargetType;
                    metaPropertyName = value.Key;
                }
                else
                {
                    var metalist = value.Key.Split('.');

                    if (ChangeAction == EntityTypeChangeAction.Add || ChangeAction == EntityTypeChangeAction.Modify)
                    {
                        objectMetaPropertyProvider = TargetType.GetProperty(metalist[0], true);
                    }
                    else
                    {
                        objectMetaPropertyProvider = SourceType.GetProperty(metalist[0], true);
                    }

                    metaPropertyName = metalist[1];
                }

                // The result is the CanBeApplyed answer of the meta property registered under that
                // name, for the chosen provider.
                return DependencyMetaProperty.GetMetaPropertyByName(metaPropertyName).
                    CanBeApplyed(objectMetaPropertyProvider);
            }
        }

        /// <summary>
        /// Equality and hash use the key only, so Except and Intersect treat pairs with the same
        /// key but different values as one element. GetDifference compares the values separately
        /// afterwards.
        /// </summary>
        private class RawMetaValueNameComparer : IEqualityComparer<KeyValuePair<string, object>>
        {
            public bool Equals(KeyValuePair<string, object> x, KeyValuePair<string, object> y)
            {
                return x.Key.Equals(y.Key);
            }

            public int GetHashCode(KeyValuePair<string, object> obj)
            {
                return obj.Key.GetHashCode();
            }
        }
	}
}
