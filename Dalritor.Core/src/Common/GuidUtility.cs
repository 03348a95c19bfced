using System;
using System.Linq;
using System.Xml.Serialization;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Вспомогательный класс, предоставляющий вспомогательные методы работы с <see cref="Guid"/>
    /// </summary>
    public static class GuidUtility
    {
        /// <summary>
        /// Символ дефиса.
        /// </summary>
        private const char DASH_SYMBOL = '-';

        /// <summary>
        /// Символ подчеркивания.
        /// </summary>
        private const char UNDERLINE_SYMBOL = '_';

        /// <summary>
        /// Длина <see cref="Guid"/>
        /// </summary>
        public const int GUID_LENGTH = 36;

        /// <summary>
        /// Получить <see cref="Guid"/> из строки
        /// </summary>
        /// <param name="value">Строка типа 00000000-0000-0000-0000-000000000000</param>
        /// <param name="guid">Значение полученного <see cref="Guid"/></param>
        /// <returns>Получилось ли выполнить преобразование</returns>
        public static bool TryParseGuid(this string value, out Guid guid)
        {
            guid = Guid.Empty;
            
            // The length check comes first, so the separator indexes below are always in range.
            if (value == null || value.Length != GUID_LENGTH)
                return false;

            // Positions 8, 13, 18 and 23 must each hold '-' or '_', and mixing the two is allowed.
            // Braced, parenthesised or 32-digit forms fail here.
            if (new [] { 8, 13, 18, 23 }.Any(i => value[i] != DASH_SYMBOL && value[i] != UNDERLINE_SYMBOL))
                return false;

            // Underscores become dashes before parsing, e.g.
            // "01234567_89ab_cdef_0123_456789abcdef" parses like its dashed form.
            return Guid.TryParse(value.Replace(UNDERLINE_SYMBOL, DASH_SYMBOL), out guid);
        }

        /// <summary>
        /// Приводит объект к типу <see cref="Guid"/>
        /// </summary>
        /// <param name="value">Объект</param>
        /// <returns><see cref="Guid"/></returns>
        public static Guid? AsGuid(this object value)
        {
            // Unparseable strings and values of any other type give null, never an exception.
            switch (value)
            {
                case string stringValue:
                    {
                        if (stringValue.TryParseGuid(out var guid)) return guid;

                        break;
                    }
                case Guid guid:
                    return guid;
                case UniqueIdentifierGuid uniqueIdentifierGuid:
                    return uniqueIdentifierGuid.Guid;
            }

            return null;
        }

        /// <summary>
        /// Представляет строковое значение в виде объекта <see cref="Dalritor.Core.Common.UniqueIdentifierGuid"/>
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static UniqueIdentifierGuid AsUniqueIdentifierGuid(this string str)
        {
            return UniqueIdentifierGuid.FromString(str);
        }
        /// <summary>
        /// Возвращает истину, если переданное объект можно представить в виде объекта <see cref="Dalritor.Core.Common.UniqueIdentifierGuid"/>, иначе - ложь
        /// </summary>
        /// <param name="value">Объект <see cref="Guid"/> или объект для которого есть явное или неявное преобразование к типу <see cref="Guid"/></param>
        /// <returns></returns>
        public static bool IsGuid(object value)
        {
            // Unlike AsGuid, a UniqueIdentifierGuid instance gives false here. Only Guid values
            // and parseable strings count.
            if (value is Guid) return true;
            return TryParseGuid(value as string, out _);
        }
    }
}
