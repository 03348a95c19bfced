/*
 * Wraps an existing property descriptor so a property can show another type, attribute set and
 * converter while its value stays with the wrapped descriptor. The type, attributes and optional
 * converter are fixed at construction. The component type, read-only flag and the get, set, reset
 * and serialize checks forward to the base descriptor, so the proxy keeps no value of its own.
 */
using System;
using System.ComponentModel;

namespace Dalritor.Core.Common.Reflection
{
    /// <summary>
    /// Описатель свойства, который подменяет у исходного описателя тип, атрибуты и (если задан)
    /// конвертер; чтение и запись значения идут через исходный описатель.
    /// </summary>
    public class ProxyPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor _baseDescriptor;
        private readonly Type _propertyType;
        private readonly TypeConverter _converter;

        /// <summary>
        /// baseDescriptor must not be null, because its Name is read before the body runs. The
        /// given attributes replace the base descriptor's attributes instead of adding to them.
        /// </summary>
        public ProxyPropertyDescriptor(PropertyDescriptor baseDescriptor, Type propertyType, Attribute[] attributes, TypeConverter converter)
            : base(baseDescriptor.Name, attributes)
        {
            _baseDescriptor = baseDescriptor;
            _propertyType = propertyType;
            _converter = converter;
        }

        public override Type ComponentType => _baseDescriptor.ComponentType;

        public override bool IsReadOnly => _baseDescriptor.IsReadOnly;

        public override Type PropertyType => _propertyType;

        /// <summary>
        /// Without a given converter, the base descriptor's converter is used.
        /// </summary>
        public override TypeConverter Converter => _converter ?? _baseDescriptor.Converter;

        public override bool CanResetValue(object component)
        {
            return _baseDescriptor.CanResetValue(component);
        }

        public override object GetValue(object component)
        {
            return _baseDescriptor.GetValue(component);
        }

        public override void ResetValue(object component)
        {
            _baseDescriptor.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            _baseDescriptor.SetValue(component, value);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return _baseDescriptor.ShouldSerializeValue(component);
        }
    }
}
