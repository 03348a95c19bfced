/*
 * Holds a list of values of one .NET type and converts it to and from a single string, with items
 * joined by '|'. The element type is fixed at construction, either given directly or mapped from a
 * model entity type. That type also picks the TypeConverter used for items that have no special
 * rule. FromString replaces the contents by splitting the string and parsing each part through
 * ValueFromString, and ToString joins the ValueToString results. Static helpers create a value
 * editor by reflection and format single values for display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Dalritor.Common.Resource;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.DataStruct.Services;

namespace Dalritor.Core.DataStruct
{

    #region Classes

    public class CustomEnum : IList<object>
    {

        #region Constructors

        /// <summary>
        /// When this constructor runs alone, which only Empty does, _type stays object and
        /// _typeConverter stays null.
        /// </summary>
        private CustomEnum()
        {
            _values = new List<object>();
        }

        public CustomEnum(Type type) : this()
        {
            _type = type;
            _typeConverter = TypeDescriptor.GetConverter(_type);
        }

        /// <summary>
        /// Maps the entity type to the stored element type. Color types hold int, "DataType" holds
        /// EntityType instances, and "TimeSpan" and "Time" hold TimeSpan and TimeClass. Any other
        /// name takes the entity's SystemType. The checks run in this order, so a color type stores
        /// int whatever its name.
        /// </summary>
        public CustomEnum(EntityType entityType) : this(
            entityType.IsColorType() ? typeof (int) :
            entityType.Name == "DataType" ? typeof (EntityType) :
            entityType.Name == "TimeSpan" ? typeof(TimeSpan) :
            entityType.Name == "Time" ? typeof(TimeClass) :
            entityType.SystemType)
        {
        }

        #endregion Constructors

        public Type Type { get { return _type; } }
                
        #region IList<object> Members        

        public int IndexOf(object item)
        {
            return _values.IndexOf(item);
        }

        public void Insert(int index, object item)
        {
            // Unlike Add, Insert accepts only the exact element type, not a subclass, and rejects
            // null.
            if (item == null || item.GetType() != _type)
            {
                throw new ArgumentException("Invalid type."
                    , nameof(item));
            }

            _values.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            _values.RemoveAt(index);
        }

        public object this[int index]
        {
            get { return _values[index]; }
            set { _values[index] = value; }
        }

        #endregion

        #region ICollection<object> Members

        public void Add(object item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            var valueType = item.GetType();

            // A subclass of the element type also passes. For example, when _type is object, any
            // non-null item is accepted.
            if (valueType != _type
                &&
                (valueType.IsSubclassOf(_type) == false))
            {
                throw new ArgumentException("Invalid type."
                        , nameof(item));
            }

            _values.Add(item);
        }

        public void Clear()
        {
            _values.Clear();
        }

        public bool Contains(object item)
        {
            return _values.Contains(item);
        }

        public void CopyTo(object[] array, int arrayIndex)
        {
            _values.CopyTo(array, arrayIndex);
        }

        public bool Remove(object item)
        {
            return _values.Remove(item);
        }

        public int Count { get { return _values.Count; } }

        public bool IsReadOnly { get { return false; } }

        #endregion
        #region Public

        #region IEnumerable<object> Members

        /// <summary>
        /// The public non-generic enumerator serves foreach, while the generic one is implemented
        /// explicitly. Both walk the same list.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator<object> IEnumerable<object>.GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        #endregion

        #endregion

        #region FromString ToString
        private readonly TypeConverter _typeConverter;
        private readonly char[] _separators = new[] { SEPARATOR };
        private readonly List<object> _values;
        private readonly Type _type = typeof(object);

        /// <summary>
        /// Existing values are discarded first, so a null or empty input leaves the list empty
        /// rather than unchanged.
        /// </summary>
        public void FromString(string values, IModel model)
        {
            _values.Clear();

            if (string.IsNullOrEmpty(values))
            {
                return;
            }

            string[] strings = values.Split(_separators);
            foreach (string s in strings)
            {
                // Parts that the converter cannot parse come back null and are dropped, so "a|2"
                // read into an int list yields just 2. Parse errors in the EntityType, TimeSpan
                // and TimeClass branches are not caught and propagate to the caller.
                object value = ValueFromString(s, model);
                if (value != null)
                {
                    _values.Add(value);
                }
            }
        }

        public const char SEPARATOR = '|';

        /// <summary>
        /// Joins the items with no trailing separator, so the ints 1, 2, 3 give "1|2|3". For
        /// DateTime items, showDateTime chooses the general date and time ("G") over the short date
        /// ("d").
        /// </summary>
        public string ToString(bool showDateTime)
        {
            string result = "";
            for (int i = 0; i < _values.Count; i++)
            {
                result += ValueToString(_values[i], showDateTime);
                if (i != _values.Count - 1)
                {
                    result += SEPARATOR;
                }
            }

            return result;
        }

        /// <summary>
        /// The default form keeps the time of day in DateTime items.
        /// </summary>
        public override string ToString()
        {
            return this.ToString(true);
        }

        #endregion FromString ToString

        #region Convertion methods

        /// <summary>
        /// EntityType items are resolved by name through the model. TimeSpan and TimeClass items
        /// are built from a count of seconds parsed with the current culture, so "90" becomes a
        /// 90-second TimeSpan. Every other type goes through the converter, and any failure yields
        /// null.
        /// </summary>
        private object ValueFromString(string s, IModel model)
        {
            if (_type == typeof(EntityType))
            {
                return model.GetEntityType(s);
            }
            if (_type == typeof(TimeSpan))
            {
                return TimeSpan.FromSeconds(double.Parse(s));
            }
            if (_type == typeof(TimeClass))
            {
                return new TimeClass(double.Parse(s));
            }

            try
            {
                return _typeConverter.ConvertFromString(s);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Reverse of ValueFromString. An entity type writes its Name, and TimeSpan and TimeClass
        /// write TotalSeconds, so a 90-second span is written back as "90".
        /// </summary>
        public string ValueToString(object value, bool showDateTime)
        {
            if (value is DateTime)
            {
                var dateTime = (DateTime) value;
                return showDateTime ? dateTime.ToString("G") : dateTime.ToString("d");
            }
            if (value is EntityType)
            {
                return ((EntityType) value).Name;
            }
            if (value is TimeSpan)
            {
                return ((TimeSpan)value).TotalSeconds.ToString();
            }
            if (value is TimeClass)
            {
                return ((TimeClass)value).TotalSeconds.ToString();
            }

            return _typeConverter.ConvertToString(value);
        }

        #endregion Convertion methods

        #region VE

        /// <summary>
        /// Searches the assemblies already loaded into the current AppDomain for one whose full
        /// name contains "Dalritor.DataStruct.Controls". It then creates the named editor type
        /// through its parameterless constructor.
        /// </summary>
        public static object GetValueEditor()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            var dalritorCommController = currentDomain.GetAssemblies().FirstOrDefault(assm => assm.FullName.Contains("Dalritor.DataStruct.Controls"));
            return Activator.CreateInstance(dalritorCommController.GetType("Dalritor.DataStruct.Controls.Editors.CustomEnumValueEditor"));
        }

        /// <summary>
        /// Null becomes an empty string, and a TimeSpan is formatted by
        /// TimeSpanDoubleTypeConverter. Any other value uses its own ToString.
        /// </summary>
        public static string GetDisplayString(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is TimeSpan)
            {
                return TimeSpanDoubleTypeConverter.ConvertTo((TimeSpan)value);
            }

            return value.ToString();
        }

        #endregion VE

        /// <summary>
        /// Shared instance with no values and element type object.
        /// </summary>
        public static readonly CustomEnum Empty = new CustomEnum();
    }

    #endregion Classes
}
