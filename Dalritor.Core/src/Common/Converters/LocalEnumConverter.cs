using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Dalritor.Core.Common.Converters
{
    /// <summary>
    /// Локализованные названия значений перечислений: текст берётся из атрибута описания
    /// (<see cref="DescriptionAttribute"/>, в том числе LocalizedDescription) поля значения, иначе
    /// имя значения.
    /// </summary>
    public static class LocalEnumConverter
    {
        public static string ToString(object value)
        {
            return value == null ? string.Empty : ToString(value.GetType(), value);
        }

        public static string ToString<T>(T value)
        {
            return ToString(typeof(T), value);
        }

        public static string ToString(Type enumType, object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            var enumValue = value.GetType() == enumType ? value : Enum.ToObject(enumType, value);
            var name = Enum.GetName(enumType, enumValue);
            if (name == null)
            {
                // A combination of flags or a value with no field of its own.
                return enumValue.ToString();
            }

            var field = enumType.GetField(name, BindingFlags.Public | BindingFlags.Static);
            var description = field?.GetCustomAttribute<DescriptionAttribute>(false);
            return description?.Description ?? name;
        }

        /// <summary>
        /// Accepts the value's name or its localized text.
        /// </summary>
        public static T Parse<T>(string text)
        {
            return (T)Parse(typeof(T), text);
        }

        public static object Parse(Type enumType, string text)
        {
            var match = Enum.GetValues(enumType).Cast<object>().FirstOrDefault(value => ToString(enumType, value) == text);
            return match ?? Enum.Parse(enumType, text, true);
        }
    }

    /// <summary>
    /// Преобразователь перечисления в локализованный текст и обратно (для редакторов свойств и
    /// списков)
    /// </summary>
    public class LocalEnumConverter<T> : EnumConverter
    {
        public LocalEnumConverter()
            : base(typeof(T))
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == typeof(T))
            {
                return LocalEnumConverter.ToString(typeof(T), value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            var text = value as string;
            if (text != null)
            {
                return LocalEnumConverter.Parse(typeof(T), text);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
