/*
 * Chains IndexedEntityPropertyInfo steps into a dotted path, such as "Items:0.Name", that leads
 * from a root entity to a nested value. Reading and writing walk the steps in order, feeding each
 * step's result as the entity for the next one, so a null or non-entity value midway turns into
 * null. FromString parses such a path back by resolving each segment against the type reached so
 * far. InternalGetPropertyList builds every such path for a type by recursing into embedded and
 * array element types and handing each leaf path to a caller-supplied factory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;

namespace Dalritor.Core.DataStruct.ExtendedPropertyInfos
{
    public class PathPropertyInfo
    {
        private readonly List<IndexedEntityPropertyInfo> _propertyInfos;
        private readonly string _displayName;

        /// <summary>
        /// Display and system names join the steps' own strings with "."; an empty sequence gives
        /// empty names.
        /// </summary>
        public PathPropertyInfo(IEnumerable<IndexedEntityPropertyInfo> propertyInfos)
        {
            _propertyInfos = propertyInfos.ToList();
            var displayString = new StringBuilder();
            var systemString = new StringBuilder();
            foreach (var info in propertyInfos)
            {
                if (displayString.Length > 0)
                    displayString.Append(".");
                displayString.Append(info.GetDisplayString());
                if (systemString.Length > 0)
                    systemString.Append(".");
                systemString.Append(info.ToString());
            }
            _displayName = displayString.ToString();
            SystemName = systemString.ToString();
        }

        [Browsable(false)]
        public IEnumerable<IndexedEntityPropertyInfo> PropertyInfos { get { return _propertyInfos; } }

        [Browsable(false)]
        public virtual string DisplayName { get { return _displayName; } }

        [Browsable(false)]
        public string SystemName { get; private set; }

        [Browsable(false)]
        public virtual EntityType Type
        {
            get
            {
                return MetaPropertyHelper.GetExactDataType(FinalPropertyInfo);
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// The last step's property, or null for an empty path.
        /// </summary>
        [Browsable(false)]
        public IRuntimePropertyInfo FinalPropertyInfo
        {
            get
            {
                if (_propertyInfos.Count == 0)
                    return null;
                return _propertyInfos[_propertyInfos.Count - 1].PropertyInfo;
            }
        }

        /// <summary>
        /// True when the step before the last is the fuzzy array item (index -2), as in
        /// "Items:-2.Name"; FuzzyArrayProperty then returns that array property.
        /// </summary>
        [Browsable(false)]
        public bool IsFuzzyArrayProperty
        {
            get
            {
                if (_propertyInfos.Count < 2)
                    return false;
                return _propertyInfos[_propertyInfos.Count - 2].IsFuzzyArray;
            }
        }

        [Browsable(false)]
        public IRuntimePropertyInfo FuzzyArrayProperty
        {
            get
            {
                if (!IsFuzzyArrayProperty)
                    return null;
                return _propertyInfos[_propertyInfos.Count - 2].PropertyInfo;
            }
        }

        /// <summary>
        /// Each step receives the previous result cast to IEntity, so a null entity or non-entity
        /// value yields null for the rest of the walk. With allowAddEntity false, no array items
        /// are created on the way.
        /// </summary>
        public object GetValue(IEntity entity, bool allowAddEntity = false)
        {
            if (_propertyInfos.Count == 0)
                return null;
            object value = entity;
            for (int i = 0; i < _propertyInfos.Count; i++)
            {
                value = _propertyInfos[i].GetValue(value as IEntity, allowAddEntity);
            }
            return value;
        }

        /// <summary>
        /// Intermediate steps use the step's default, which allows appending an item when the step
        /// permits it. The last step reads the raw property, so an array property returns the whole
        /// array rather than an item.
        /// </summary>
        public object GetPropertyValue(IEntity entity)
        {
            if (_propertyInfos.Count == 0)
                return null;
            object value = entity;
            for (int i = 0; i < _propertyInfos.Count - 1; i++)
            {
                value = _propertyInfos[i].GetValue(value as IEntity);
            }

            return _propertyInfos[_propertyInfos.Count - 1].PropertyInfo.GetValue(value as IEntity);
        }

        /// <summary>
        /// Navigates to the owner of the last step and writes there; if the walk ends on something
        /// that is not an entity, nothing is written.
        /// </summary>
        public void SetValue(IEntity entity, object value)
        {
            if (_propertyInfos.Count == 0)
                return;
            object row = entity;
            for (int i = 0; i < _propertyInfos.Count - 1; i++)
            {
                row = _propertyInfos[i].GetValue(row as IEntity);
            }
            if (row is IEntity)
                _propertyInfos[_propertyInfos.Count - 1].SetValue((IEntity)row, value);
        }

        /// <summary>
        /// For a one-step path no steps are walked and the entity itself is returned.
        /// </summary>
        public IEntity GetOwnerEntity(IEntity entity)
        {
            if (_propertyInfos.Count == 0)
                return null;
            object row = entity;
            for (int i = 0; i < _propertyInfos.Count - 1; i++)
            {
                row = _propertyInfos[i].GetValue(row as IEntity);
            }

            return row as IEntity;
        }

        /// <summary>
        /// Depth-first enumeration of property paths under curEntityType. usedTypes holds only the
        /// types on the current recursion branch: a type already on it is skipped to stop cycles,
        /// and it is removed on exit so the same type can still appear on other branches.
        /// </summary>
        protected internal static void InternalGetPropertyList<T>(ICollection<T> result, EntityType curEntityType,
            bool enableHidden, ArrayOption arrayOption, bool addFuzzyArrayItem,
            IDictionary<IRuntimePropertyInfo, object> definedProperties, Stack<IndexedEntityPropertyInfo> infoStack, IDictionary<EntityType, int> usedTypes,
            Func<IEnumerable<IndexedEntityPropertyInfo>, bool, string, T> createPropertyMethod, bool allowDetails = true)
        {
            if (usedTypes.ContainsKey(curEntityType))
                return;
            usedTypes.Add(curEntityType, 0);
            foreach (var property in EntityPropertyHelper.GetNonSystemProperties(curEntityType.GetSortedProperties(enableHidden)))
            {
                EntityType detailedEntityType = null;
                int endIndex;
                int startIndex = 0;
                // Array properties: CellForProperty yields one cell for the whole array (index
                // -1). Otherwise the element type is entered when it is named and the property is
                // embedded or CellForSubProperty is asked for; an embedded array becomes the fuzzy
                // item (-2) when addFuzzyArrayItem is set, and with CellForItem it stays a single
                // item cell at index 0.
                if (MetaPropertyHelper.IsArrayTypeProperty(property))
                {
                    if (arrayOption == ArrayOption.CellForProperty)
                    {
                        endIndex = 1;
                        startIndex = -1;
                    }
                    else
                    {
                        endIndex = 1;
                        var arrayEntityTypeName = ArrayMetaProperty.GetArrayEntityTypeName(property);
                        if (!string.IsNullOrEmpty(arrayEntityTypeName) && (MetaPropertyHelper.IsEmbeddedProperty(property) || arrayOption == ArrayOption.CellForSubProperty))
                            detailedEntityType = curEntityType.Model.GetEntityType(arrayEntityTypeName);
                        if (MetaPropertyHelper.IsEmbeddedProperty(property) && addFuzzyArrayItem)
                        {
                            endIndex = 1;
                            startIndex = -2;
                        }
                        else if (MetaPropertyHelper.IsEmbeddedProperty(property) && arrayOption == ArrayOption.CellForItem)
                            detailedEntityType = null;
                    }
                }
                else
                {
                    // Non-array properties are entered only when embedded, using the property's
                    // own type.
                    endIndex = 1;
                    if (MetaPropertyHelper.IsEmbeddedProperty(property))
                        detailedEntityType = property.PropertyType;
                }

                // endIndex is always 1, so each property yields exactly one entry; a non-negative
                // startIndex is set to 0 here.
                for (var i = 0; i < endIndex; i++)
                {
                    if (startIndex >= 0)
                        startIndex = i;
                    infoStack.Push(new IndexedEntityPropertyInfo(property, startIndex, true));
                    // A Stack enumerates from the top, so the copy is reversed to get root-to-leaf
                    // order.
                    var path = new List<IndexedEntityPropertyInfo>(infoStack);
                    path.Reverse();
                    // Nested levels always use CellForProperty and hide hidden properties; below a
                    // fuzzy item allowDetails becomes false, so its subproperties are listed but
                    // not entered further.
                    if (detailedEntityType != null && allowDetails)
                        InternalGetPropertyList(result, detailedEntityType, false, ArrayOption.CellForProperty, addFuzzyArrayItem, definedProperties, infoStack, usedTypes, createPropertyMethod, allowDetails && startIndex != -2);
                    else
                    {
                        // Array item cells get an empty default instead of the property's
                        // mandatory default value.
                        var defaultValue = MandatoryMetaProperty.GetDefaultValue(property);
                        if (!string.IsNullOrEmpty(defaultValue) && MetaPropertyHelper.IsArrayTypeProperty(property) && startIndex >= 0)
                            defaultValue = String.Empty;
                        result.Add(createPropertyMethod.Invoke(path, definedProperties.ContainsKey(property), defaultValue));
                    }
                    // Popping restores the stack for the next sibling property.
                    infoStack.Pop();
                }
            }
            usedTypes.Remove(curEntityType);
        }

        /// <summary>
        /// Each segment is resolved against the type reached by the previous one, so for
        /// "Items:0.Name" the name is looked up in the element type of Items. Any unresolved
        /// segment makes the whole result null.
        /// </summary>
        public static PathPropertyInfo FromString(EntityType entityType, string property)
        {
            var infos = new List<IndexedEntityPropertyInfo>();
            foreach (var p in property.Split('.'))
            {
                var info = IndexedEntityPropertyInfo.FromString(entityType, p);
                if (info == null)
                    return null;
                infos.Add(info);
                entityType = info.Type;
            }
            return new PathPropertyInfo(infos);
        }
    }
}
