/*
 * Attribute that marks a class as a data presenter control with a priority, name and caption. The
 * caption is looked up in the shared resources when it is read.
 */
using System;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.Module
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class DataPresenterControlAttribute : Attribute
    {
        /// <summary>
        /// The only constructor always overwrites these initial values.
        /// </summary>
        readonly int _priority = 1000;
        readonly string _name = "";
        readonly string _caption = "";


        public DataPresenterControlAttribute(int priority, string name, string caption)
        {
            _priority = priority;
            _name = name;
            _caption = caption;
        }

        public int Priority
        {
            get
            {
                return _priority;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        public string Caption
        {
            get
            {
                // The stored caption is used as a resource key, and the raw text is returned when
                // no resource matches.
                return Resources.ResourceManager.GetString(_caption) ?? _caption;
            }
        }
    }
}
