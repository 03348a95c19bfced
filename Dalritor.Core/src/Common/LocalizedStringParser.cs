/*
 * Packs several translations of one text into a single string and picks the one that fits the
 * current UI culture. A string without a leading '<' is the default-language text alone; otherwise
 * it holds culture-name and text pairs separated by '<'. GetValue and SetValue both parse through
 * ParseLocalizedString, and SetValue writes back through MakeLocalizedString, so the two must stay
 * inverse to each other. ru-RU counts as the default language, so its text is stored under "def"
 * rather than under its own name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Common
{
    /// <summary>
    /// Вспомогательный класс для дешифрования локализованных строк.
    /// </summary>
    public static class LocalizedStringParser
    {
        #region Константы

        /// <summary>
        /// Префикс языка, который разбирать не нужно.
        /// </summary>
        private const string DEFAULT_LANGUAGE_PREFIX = "def";

        /// <summary>
        /// Разделитель строк.
        /// </summary>
        private const char STRING_SEPARATOR = '<';

        /// <summary>
        /// Язык по умолчанию.
        /// </summary>
        private const string CURRENT_DEFAULT_LANGUAGE = "ru-RU";

        #endregion

        /// <summary>
        /// Получить значение локализованной строки.
        /// </summary>
        /// <param name="inputValue">Строка для парсинга.</param>
        /// <exception cref="LocalizeException">inputValue повреждена.</exception>
        public static string GetValue(string inputValue)
        {
            if (string.IsNullOrEmpty(inputValue))
            {
                return null;
            }

            IDictionary<string, string> translations;
            // Any parse failure, such as a repeated culture key rejected by Dictionary.Add, is
            // rethrown as LocalizeException with the original as inner exception.
            try
            {
                translations = ParseLocalizedString(inputValue);
            }
            catch (Exception e)
            {
                throw new LocalizeException(Dalritor.Common.Resource.Properties.Resources.LocalizedStringParser_CorruptedString, e);
            }

            // Matching uses the exact culture name, so an "en" entry is not chosen for "en-US".
            // Under ru-RU the "def" text is preferred, otherwise the first key the dictionary
            // enumerates.
            var currentCulture = CultureInfo.CurrentUICulture.Name;
            if (currentCulture == CURRENT_DEFAULT_LANGUAGE)
            {
                return translations.ContainsKey(DEFAULT_LANGUAGE_PREFIX) ? translations[DEFAULT_LANGUAGE_PREFIX] : translations[translations.Keys.First()];
            }

            if (translations.ContainsKey(currentCulture))
            {
                return translations[currentCulture];
            }

            // Other cultures without their own entry fall back the same way: "def" first, then the
            // first enumerated key.
            return translations.ContainsKey(DEFAULT_LANGUAGE_PREFIX) ? translations[DEFAULT_LANGUAGE_PREFIX] : translations[translations.Keys.First()];
        }

        /// <summary>
        /// Задать значение локализованной строки.
        /// </summary>
        /// <param name="translation">Перевод.</param>
        /// <param name="value">Строка для парсинга.</param>
        public static string SetValue(string translation, string value)
        {
            var currentCulture = CultureInfo.CurrentUICulture.Name;
            // With no existing value, ru-RU text is returned as a plain default string, while any
            // other culture gets a tagged string holding only its own entry.
            if (string.IsNullOrEmpty(value) && currentCulture == CURRENT_DEFAULT_LANGUAGE)
            {
                return translation;
            }

            IDictionary<string, string> translations;
            if (string.IsNullOrEmpty(value) && currentCulture != CURRENT_DEFAULT_LANGUAGE)
            {
                translations = new Dictionary<string, string> {  {currentCulture, translation} };
                return MakeLocalizedString(translations);
            }

            try
            {
                translations = ParseLocalizedString(value);
            }
            catch (Exception e)
            {
                throw new LocalizeException(Dalritor.Common.Resource.Properties.Resources.LocalizedStringParser_CorruptedString, e);
            }

            // The current culture's entry is replaced or added, with ru-RU writing to "def". For
            // example, the plain value "Hello" edited to "Hi" under en-US gives {def: Hello,
            // en-US: Hi}; under ru-RU it gives {def: Hi}, which is written back as plain "Hi".
            if (currentCulture == CURRENT_DEFAULT_LANGUAGE)
            {
                if (translations.ContainsKey(DEFAULT_LANGUAGE_PREFIX))
                {
                    translations[DEFAULT_LANGUAGE_PREFIX] = translation;
                }
                else
                {
                    translations.Add(DEFAULT_LANGUAGE_PREFIX, translation);
                }
            }
            else
            {
                if (translations.ContainsKey(currentCulture))
                {
                    translations[currentCulture] = translation;
                }
                else
                {
                    translations.Add(currentCulture, translation);
                }
            }

            return MakeLocalizedString(translations);
        }

        /// <summary>
        /// Разбор локализованной строки.
        /// </summary>
        /// <param name="localizedString">Локализованная строка.</param>
        /// <returns>Словарь вида {Имя_культуры = Переведенная_строка}.</returns>
        private static IDictionary<string, string> ParseLocalizedString(string localizedString)
        {
            var result = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(localizedString))
            {
                return result;
            }

            // Text that does not start with the separator is the whole default value, which is how
            // plain strings from MakeLocalizedString read back.
            if (!localizedString.StartsWith(STRING_SEPARATOR))
            {
                result.Add(DEFAULT_LANGUAGE_PREFIX, localizedString);
            }
            else
            {
                var translations = localizedString.SafeSplit(STRING_SEPARATOR);

                // Element 0, the piece before the leading separator, is skipped, and pairs are
                // read from index 1 as key then text. The bound i < Length - 1 leaves out a last
                // unpaired element: with 6 pieces, only (1,2) and (3,4) are read.
                for (var i = 1; i < translations.Length - 1; i += 2)
                {
                    result.Add(translations[i], translations[i + 1]);
                }
            }

            return result;
        }

        /// <summary>
        /// Значение локализованной строки из словаря.
        /// </summary>
        /// <param name="translations">Словарь с парами перевода.</param>
        /// <returns>Локализованная строка.</returns>
        private static string MakeLocalizedString(IDictionary<string, string> translations)
        {
            // A lone "def" entry is written as plain text without separators, so it parses back as
            // the default value.
            if (translations.Count == 1 && translations.Keys.First() == DEFAULT_LANGUAGE_PREFIX)
            {
                return translations[DEFAULT_LANGUAGE_PREFIX];
            }

            var sb = new StringBuilder();
            sb.Append(STRING_SEPARATOR);
            foreach (var key in translations.Keys)
            {
                // Each key and its text are appended through SafeAppend with the separator, after
                // the single leading separator added above; a null text is written as an empty
                // string.
                sb.SafeAppend(key, STRING_SEPARATOR).SafeAppend(translations[key] ?? "", STRING_SEPARATOR);
            }

            return sb.ToString();
        }
    }
}
