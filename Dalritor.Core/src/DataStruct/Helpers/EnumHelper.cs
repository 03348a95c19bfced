using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    /// Значение перечисления и его описание
    /// </summary>
    /// <typeparam name="T">Перечисление</typeparam>
    public class ValueDescription<T>
    {
        /// <summary>
        /// Значение в перечислении
        /// </summary>
        public T Value { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description { get; set; }
    }

    /// <summary>
    /// Значение перечисления и его описание
    /// </summary>
    public class ValueDescription : ValueDescription<object>
    {
    }

    /// <summary>
    /// Хелпер для работы с перечислениями
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// Возвращает значение атрибута Description для элемента перечисления (если задан)
        /// </summary>
        /// <param name="eValue">Значение элемента перечисления</param>
        /// <returns>Значение атрибута или сам элемент</returns>
        private static string Description(this object eValue)
        {
            // The value must be an Enum or the cast throws.
            return ((Enum)eValue).GetDescription();
        }

        /// <summary>
        /// Значения и описания перечисления
        /// </summary>
        /// <typeparam name="TEnum">Перечисление</typeparam>
        /// <param name="browsableOnly">Выводить только нужные</param>
        /// <returns>Коллекция пар из значения и описания</returns>
        public static IEnumerable<ValueDescription<TEnum>> GetAllValuesAndDescriptions<TEnum>(bool browsableOnly = true) where TEnum : struct, IConvertible, IComparable, IFormattable
        {
            return GetEnumValues<TEnum>(typeof(TEnum), browsableOnly).Select(
                e => new ValueDescription<TEnum>
                {
                    Value = e,
                    Description = e.Description()
                });
        }

        /// <summary>
        /// Значения и описания для указанного перечисления
        /// </summary>
        /// <param name="enumType">Тип перечисления</param>
        /// <param name="browsableOnly">Выводить только нужные</param>
        /// <returns>Коллекция пар из значения и описания</returns>
        public static IEnumerable<ValueDescription> GetAllValuesAndDescriptions(Type enumType, bool browsableOnly = true)
        {
            return GetEnumValues<object>(enumType, browsableOnly).Select(
                e => new ValueDescription
                {
                    Value = e,
                    Description = e.Description()
                });
        }

        /// <summary>
        /// Значения для указанного перечисления (с учетом ограничений)
        /// </summary>
        /// <typeparam name="T">Тип</typeparam>
        /// <param name="enumType">Тип перечисления</param>
        /// <param name="browsableOnly">Выводить только нужные</param>
        /// <returns>Значения перечисления</returns>
        private static IEnumerable<T> GetEnumValues<T>(Type enumType, bool browsableOnly = true)
        {
            if (!enumType.IsEnum)
            {
                // A non-enum type is rejected at the first enumeration of the result, because
                // GetEnumValues is called lazily through Select.
                throw new ArgumentException("Enumeration type must be provided", nameof(enumType));
            }

            // When browsableOnly is true, members marked [Browsable(false)] are skipped; members
            // without the attribute are always kept.
            return Enum.GetValues(enumType)
                .Cast<T>()
                .Where(e => !browsableOnly || !(enumType.GetField(Enum.GetName(enumType, e)).GetCustomAttributes(typeof(BrowsableAttribute), false).FirstOrDefault() is BrowsableAttribute attr) || attr.Browsable);
        }
    }
}
