/*
 * Models a dot-separated property path rooted at an entity type, resolved into a chain of runtime
 * property infos where each step's data type is the type the next name is looked up on. Instances
 * come from a type plus a path string, from a single property, from an already resolved chain, or
 * as a "fictive" name with no type and no chain. Equality and hashing use only the root type and
 * the path string. A static generator walks a type's properties recursively and yields every path
 * it can reach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.DataStruct
{
    public class CombinedEntityPropertyInfo : IProperty
    {
        private readonly string _propertyName;
        /// <summary>
        /// Null for fictive instances, so every member that reads it checks for null first.
        /// </summary>
        private List<IRuntimePropertyInfo> _properties;

        public override int GetHashCode()
        {
            // Uses the same two fields as Equals, so equal instances get equal hashes; a null
            // field contributes 0.
            return ((ReflectedType?.GetHashCode() ?? 0) * 397) ^ (_propertyName?.GetHashCode() ?? 0);
        }

        private CombinedEntityPropertyInfo(EntityType reflectedType, List<IRuntimePropertyInfo> properties)
        {
            ReflectedType = reflectedType;
            _properties = properties;
            // The path is rebuilt from the chain, e.g. steps named A and B give "A.B".
            _propertyName = string.Join(".", properties.Select(p => p.Name));
        }

        /// <summary>
        /// Leaves ReflectedType and _properties null, which is exactly what IsFictive tests.
        /// </summary>
        private CombinedEntityPropertyInfo(string propertyName)
        {
            _propertyName = propertyName;
        }

        public CombinedEntityPropertyInfo(EntityType reflectedType, string propertyName)
        {
            if(reflectedType == null)
                throw new ArgumentException("Не задан тип", "reflectedType");
            if(String.IsNullOrEmpty(propertyName))
                throw new ArgumentException("Не задано свойство", "propertyName");
            ReflectedType = reflectedType;
            _propertyName = propertyName;
            // The chain is resolved here, so later members can use _properties without resolving
            // it again.
            PrepareProperties();
        }

        public CombinedEntityPropertyInfo(IRuntimePropertyInfo property)
        {
            ReflectedType = property.ReflectedType;
            _propertyName = property.Name;
            _properties = new List<IRuntimePropertyInfo> { property };
        }

        private void PrepareProperties()
        {
            if(ReflectedType == null)
                return;
            if(String.IsNullOrEmpty(_propertyName))
                return;

            // For "Завод.Улица", Завод is looked up on ReflectedType, then Улица on Завод's data
            // type.
            var names = _propertyName.Split('.');
            EntityType reflectedType = ReflectedType;
            List<IRuntimePropertyInfo> properties = new List<IRuntimePropertyInfo>();
            foreach(var name in names)
            {
                var p = reflectedType.GetProperty(name);
                properties.Add(p);
                reflectedType = p.GetDataType();
            }

            _properties = properties;
        }

        public CombinedEntityPropertyInfo ChildCombinedEntityPropertyInfo
        {
            get
            {
                // Drops the first step and re-roots at its data type: A.B.C becomes B.C rooted at
                // A's type. A null chain or a single-step chain gives null.
                return _properties == null || _properties.Count <= 1 ? null : new CombinedEntityPropertyInfo(_properties[0].GetDataType(), _properties.Skip(1).ToList());
            }
        }

        public static CombinedEntityPropertyInfo CreateFictiveCombinedEntityPropertyInfo(string propertyName)
        {
            return new CombinedEntityPropertyInfo(propertyName);
        }

        public string Name
        {
            get { return _propertyName; }
        }

        public string Path
        {
            get { return _propertyName; }
        }

        public string Caption
        {
            get
            {
                string capt = "";
                if(_properties != null)
                    capt = string.Join(".", _properties.Select(it => it.Caption));
                return capt;
            }
        }

        public string ShortCaption
        {
            get
            {
                if(_properties != null && _properties.Count > 0)
                    return _properties.Last().Caption;
                return String.Empty;
            }
        }

        public EntityType PropertyType
        {
            // Null for fictive instances, because the null-conditional stops before Last().
            get { return _properties?.Last().GetDataType(); }
        }

        public EntityType ReflectedType { get; }

        public object GetValue(IEntity entity)
        {
            object val = null;

            // Fictive paths yield null without touching the entity.
            if(IsFictive)
                return null;

            if(entity != null)
                val = entity[Name];

            return val;
        }

        public bool IsDynamicallyCalculatedProperty()
        {
            if(_properties == null)
                return false;
            return _properties.Any(p => p.IsDynamicallyCalculatedProperty());
        }

        public List<IRuntimePropertyInfo> GetProperties()
        {
            // ToList returns a new list, so callers can change it without altering _properties;
            // the property objects themselves are shared.
            return _properties?.ToList();
        }

        public IRuntimePropertyInfo GetFinalPropertyInfo()
        {
            return _properties?.Last();
        }

        /// <summary>
        /// Возвращает коллекцию свойств пути, не заходя внутрь встроенных сущностей.
        /// 
        /// Для пути <i>Завод.Улица.Название</i>, где <i>Завод</i> и <i>Улица</i> &mdash; связи, а
        /// <i>Название</i> &mdash; запись в поле характеристики <i>АдреснаяИнформация</i>, вернёт
        /// { <i>Завод</i>, <i>Улица</i>.<i>Название</i> }.
        /// </summary>
        public IEnumerable<string> GetPropertiesWithoutEmbedded()
        {
            if(string.IsNullOrEmpty(_propertyName))
                return null;

            // Names that follow an embedded property are appended to the previous entry instead of
            // starting a new one.
            var names = _propertyName.Split('.');
            EntityType reflectedType = ReflectedType;
            List<string> properties = new List<string>();
            bool concatenateName = false;
            foreach(var name in names)
            {
                var p = reflectedType.GetProperty(name);
                if(!concatenateName)
                    properties.Add(p.Name);
                else
                    properties[properties.Count - 1] += "." + p.Name;
                // The flag applies only to the next name; chained embedded properties keep merging
                // into the same entry.
                concatenateName = p.IsEmbeddedProperty();
                reflectedType = reflectedType.GetProperty(name).GetDataType();
            }

            return properties;
        }

        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if(ReferenceEquals(this, obj))
                return true;
            // Requires the exact same runtime type, so a subclass instance is never equal to a
            // base instance.
            if(obj.GetType() != GetType())
                return false;
            return Equals((CombinedEntityPropertyInfo) obj);
        }

        protected bool Equals(CombinedEntityPropertyInfo obj)
        {
            // Compares only the root type and the path; the resolved chain plays no part.
            return Equals(ReflectedType, obj.ReflectedType) && string.Equals(_propertyName, obj._propertyName);
        }

        public bool IsFictive
        {
            get { return ReflectedType == null; }
        }

        public static List<CombinedEntityPropertyInfo> GenerateAllPropertyPaths(EntityType entityType)
        {
            var result = new List<CombinedEntityPropertyInfo>();
            Stack<IRuntimePropertyInfo> infoStack = new Stack<IRuntimePropertyInfo>();
            // entityType is the root of every generated path and also the first type whose
            // properties are enumerated.
            InternalGenerate(entityType, entityType, infoStack, result);
            return result;
        }

        /// <summary>
        /// Рекурсивный метод генерации всех возможных путей исходя из типа сущности
        /// </summary>
        /// <param name="entityType">Тип сущности { propertyType }, от которой идёт связь - defaultEntityType</param>
        /// <param name="detailsType">Тип детейла</param>
        private static void InternalGenerate(EntityType entityType, EntityType detailsType, Stack<IRuntimePropertyInfo> infoStack, ICollection<CombinedEntityPropertyInfo> result)
        {
            // Each property is pushed onto the stack, the stack is copied into a path and added to
            // the result, recursion goes deeper for non-array additional entity types, and then
            // the property is popped.
            foreach(IRuntimePropertyInfo propertyInfo in detailsType.GetSortedProperties(false))
            {
                EntityType nextDetailsType = null;
                if(!propertyInfo.IsArrayTypeProperty() && propertyInfo.PropertyType.IsAdditionalEntityType())
                    nextDetailsType = propertyInfo.GetPropertyType();
                infoStack.Push(propertyInfo);
                // A Stack enumerates newest first, so reversing the copy gives root-to-leaf order.
                var reversed = new List<IRuntimePropertyInfo>(infoStack);
                reversed.Reverse();
                // Both branches add the same path, so the intermediate path itself is listed
                // before its descendants; the only difference is the recursion.
                if(nextDetailsType != null)
                {
                    result.Add(new CombinedEntityPropertyInfo(entityType, reversed));
                    InternalGenerate(entityType, nextDetailsType, infoStack, result);
                }
                else
                    result.Add(new CombinedEntityPropertyInfo(entityType, reversed));
                // Popping restores the stack so the next sibling does not inherit this property in
                // its path.
                infoStack.Pop();
            }
        }
    }
}
