/*
 * A bare ITypeDescriptorContext that carries only the object being described and its property
 * descriptor. It offers no services or container and reports component changes as not allowed.
 * PropertyHierarchyConverter.ConvertTo reads Instance from such a context to find the owning
 * entity type.
 */
using System;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Converters
{
    using System.ComponentModel;

    public class PropertyTypeDescriptorContext : ITypeDescriptorContext, IServiceProvider
    {

        public PropertyTypeDescriptorContext(object instance, PropertyDescriptor propertyDescriptor)
        {
            _instance = instance;
            _propertyDescriptor = propertyDescriptor;
        }

        public object GetService(Type serviceType)
        {
            return null;
        }

        public IContainer Container
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returning false tells callers that the component may not be changed.
        /// </summary>
        public bool OnComponentChanging()
        {
            return false;
        }

        public void OnComponentChanged()
        {
        }

        public object Instance
        {
            get
            {
                return _instance;
            }
        }
        public PropertyDescriptor PropertyDescriptor
        {
            get
            {
                return _propertyDescriptor;
            }
        }
        public object Context;

        readonly object _instance;

        readonly PropertyDescriptor _propertyDescriptor;
    }
}
