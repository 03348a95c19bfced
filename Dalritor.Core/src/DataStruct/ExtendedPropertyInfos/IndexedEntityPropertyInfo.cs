/*
 * Wraps a single property as one step of a property path, optionally bound to one element of an
 * array property through an index. The index has three meanings: -1 stands for the property as a
 * whole, 0 or more for one array item, and -2 for the "fuzzy" item of an array. The constructor
 * fixes a caption for display and a "Name:index" string that FromString parses back. The value
 * methods differ in how they treat a missing array item: GetValue may append one item,
 * GetSafeArrayValue fills up to the index, and GetDisplayValue never creates items.
 */
using System;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;

namespace Dalritor.Core.DataStruct.ExtendedPropertyInfos
{
    public class IndexedEntityPropertyInfo
    {
        private readonly bool _allowArrayItemsAdding;
        private readonly IRuntimePropertyInfo _propertyInfo;
        private int _index;
        private readonly string _displayString;
        private readonly string _systemString;
        /// <summary>
        /// The strings are built once here from the constructor's index, so setting Index later
        /// does not change GetDisplayString or ToString. Example: array property "Items" with index
        /// 0 gives system string "Items:0" and caption suffix " (1)".
        /// </summary>
        public IndexedEntityPropertyInfo(IRuntimePropertyInfo propertyInfo, int index, bool allowArrayItemsAdding)
        {
            _propertyInfo = propertyInfo;
            _index = index;
            _allowArrayItemsAdding = allowArrayItemsAdding;
            _displayString = PropertyUIHelper.GetCaption(_propertyInfo);
            _systemString = _propertyInfo.Name;
            if (IsArray)
            {
                _displayString += string.Format(" ({0})", _index + 1);
                _systemString += string.Format(":{0}", _index);
            }
            // Index -2 on an array property marks the fuzzy item: caption suffix "(*)" and system
            // string "Name:-2".
            if (MetaPropertyHelper.IsArrayTypeProperty(_propertyInfo) && _index == -2)
            {
                _displayString += "(*)";
                _systemString += string.Format(":{0}", _index);
            }
        }

        public IRuntimePropertyInfo PropertyInfo
        {
            get { return _propertyInfo; }
        }

        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        public string GetDisplayString()
        {
            return _displayString;
        }

        public override string ToString()
        {
            return _systemString;
        }

        /// <summary>
        /// Indexes beyond the end return null; an index equal to Count appends a new item only when
        /// adding is allowed here and by the caller, so index 3 on a three-item array creates item 3.
        /// </summary>
        public object GetValue(IEntity entity, bool allowAddEntity = true)
        {
            if (entity == null)
                return null;
            // The property is resolved by name on the entity's own EntityType, not through the
            // stored property info.
            var typeProperty = entity.EntityType.GetProperty(_propertyInfo.Name, true);
            var value = typeProperty.GetValue(entity);
            if (IsArray && value != null)
            {
                var array = (IArrayType<IEntity>)value;
                if (_index == array.Count)
                {
                    if (_allowArrayItemsAdding && allowAddEntity)
                    {
                        var type = entity.EntityType.Model.GetEntityType(ArrayMetaProperty.GetArrayEntityTypeName(typeProperty));
                        array.Add(entity.EntityManager.CreateEntity(type, null));
                    }
                    else
                        return null;
                }
                else if (_index > array.Count)
                    return null;
                return array.Get(_index);
            }
            return value;
        }
        /// <summary>
        /// Unlike GetValue, this grows the array until the index exists, regardless of the adding
        /// flags. Example: index 2 on an empty array appends three new entities and returns the
        /// last one.
        /// </summary>
        public object GetSafeArrayValue(IEntity entity)
        {
            var value = _propertyInfo.GetValue(entity);
            if (IsArray && value != null)
            {
                var array = (IArrayType<IEntity>)value;
                while (_index >= array.Count)
                {
                    array.Add(entity.EntityManager.CreateEntity(MetaPropertyHelper.GetArrayElementType(PropertyInfo), null));
                }
                return array.Get(_index);
            }
            return value;
        }
        /// <summary>
        /// Read-only access: an item index outside the array, or an array that is not an
        /// IArrayType&lt;IEntity&gt;, yields null and nothing is created.
        /// </summary>
        public object GetDisplayValue(IEntity entity)
        {
            if (IsArray)
            {
                var array = _propertyInfo.GetValue(entity) as IArrayType<IEntity>;
                if (array != null && _index < array.Count)
                    return array.Get(_index);
                return null;
            }
            return _propertyInfo.GetValue(entity);
        }

        /// <summary>
        /// For an item index below Count the item is replaced; otherwise the value is appended at
        /// the end, so index 5 on a two-item array writes position 2. The array is then assigned
        /// back to the entity between BeginEdit and EndEdit.
        /// </summary>
        public void SetValue(IEntity entity, object value)
        {
            if (IsArray)
            {
                var array = (IArrayType<IEntity>)_propertyInfo.GetValue(entity);
                array.BeginEdit();
                if (array.Count > _index)
                    array.Set(_index, value as IEntity);
                else
                    array.Add(value as IEntity);
                ((IEntityPropertyInfo)_propertyInfo).SetValue(entity, array, false);
                array.EndEdit();
            }
            else
                ((IEntityPropertyInfo)_propertyInfo).SetValue(entity, value, false);
        }

        public virtual EntityType Type
        {
            get
            {
                // For array items and the fuzzy item, the type is the array's element type, looked
                // up by name in the declaring type's model.
                if (IsArray || IsFuzzyArray)
                {
                    var entityTypeName = ArrayMetaProperty.GetArrayEntityTypeName(PropertyInfo);
                    return PropertyInfo.DeclaringType.Model.GetEntityType(entityTypeName);
                }
                return MetaPropertyHelper.GetDataType(PropertyInfo);
            }
        }

        public Type SystemType
        {
            get
            {
                if (IsArray)
                    return typeof(IEntity);
                return _propertyInfo.PropertyType.SystemType;
            }
        }

        public bool IsArray
        {
            get
            {
                return MetaPropertyHelper.IsArrayTypeProperty(_propertyInfo) && _index >= 0;
            }
        }

        public bool IsFuzzyArray
        {
            get
            {
                return MetaPropertyHelper.IsArrayTypeProperty(_propertyInfo) && _index == -2;
            }
        }

        /// <summary>
        /// A segment without ':' keeps index -1, meaning the whole property; int.Parse throws on a
        /// non-numeric suffix. Infos made here never allow GetValue to append array items.
        /// </summary>
        public static IndexedEntityPropertyInfo FromString(EntityType entityType, string property)
        {
            var index = property.IndexOf(':');
            var propertyName = property;
            var itemIndex = -1;
            if (index > 0)
            {
                propertyName = property.Substring(0, index);
                itemIndex = int.Parse(property.Substring(index + 1));
            }
            var propertyInfo = entityType.GetProperty(propertyName, true);
            if (propertyInfo == null)
                return null;
            return new IndexedEntityPropertyInfo(propertyInfo, itemIndex, false);
        }
    }
}
