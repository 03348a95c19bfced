/*
 * Provides string helpers, chiefly an escaping scheme built on the backslash. SafeAppend and
 * SafeJoin put a backslash before every backslash and separator inside a value and end each value
 * with the separator. SafeSplit reverses this by treating the character after a backslash as
 * literal. Other members cover null-tolerant checks, substring search and cutting, a '*' wildcard
 * match, trimming, parsing and case conversion.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Dalritor.Core.Helpers;

namespace Dalritor.Core.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// Escape character shared by the Safe methods; a doubled backslash stands for one literal
        /// backslash.
        /// </summary>
        public const char SPECIAL_CHAR = '\\';
        /// <summary>
        /// Wildcard in MatchSearchPattern that stands for any run of characters, including none.
        /// </summary>
        private const char PATTERN_ANY_CHARS = '*';

        /// <summary>
        /// Возвращает логическое значение, указывающее, есть ли в коллекции <paramref name="anotherStrings"/> строка со значением <paramref name="source"/>.
        /// </summary>
        public static bool In(this string source, params string[] anotherStrings)
        {
            // A null array gives false; a null source is true only if the array holds a null
            // entry.
            return anotherStrings != null && anotherStrings.Contains(source);
        }

        public static bool StartsWith(this string source, char value)
        {
            // Goes through the string overload, which compares with the current culture rather
            // than ordinally.
            return source.StartsWith(new string(value, 1));
        }

        public static string[] Split(this string source, string separator, StringSplitOptions splitOptions = StringSplitOptions.RemoveEmptyEntries)
        {
            // Unlike string.Split, this drops empty entries by default.
            return source.Split(new[] { separator }, splitOptions);
        }
        
        public static bool IsNullOrEmpty(this string source)
        {
            return string.IsNullOrEmpty(source);
        }

        public static bool IsNullOrWhiteSpace(this string source)
        {
            return string.IsNullOrWhiteSpace(source);
        }

        public static bool HasValue(this string source)
        {
            return !string.IsNullOrEmpty(source);
        }

        /// <summary>
        /// Возвращает строку <paramref name="or"/>, если исходная строка пуста.
        /// </summary>
        public static string Or(this string source, string or)
        {
            // Both null and "" count as empty; whitespace does not, so " ".Or("x") returns " ".
            return string.IsNullOrEmpty(source) ? or : source;
        }

        public static string FormatStr(this string formatString, params object[] args)
        {
            return string.Format(formatString, args);
        }

        public static string[] SafeSplit(this string source, char separator)
        {
            return SafeSplit(source, separator, StringSplitOptions.None);
        }

        /// <summary>
        /// Example with ',': the text a\,b,c yields "a,b" and "c", and a\\b yields a\b, because the
        /// character after a backslash is appended as is and the backslash itself is dropped. A
        /// lone backslash at the very end is dropped with nothing after it.
        /// </summary>
        public static string[] SafeSplit(this string source, char separator, StringSplitOptions option)
        {
            var result = new List<string>();
            var isBackSlash = false;
            var sb = new StringBuilder();
            foreach (var ch in source)
            {
                if (isBackSlash)
                {
                    sb.Append(ch);
                    isBackSlash = false;
                }
                else if (ch == SPECIAL_CHAR)
                {
                    isBackSlash = true;
                }
                else if (ch == separator)
                {
                    var str = sb.ToString();
                    // With RemoveEmptyEntries, empty segments between separators are dropped; with
                    // None, ",a" gives "" and "a".
                    if (option == StringSplitOptions.RemoveEmptyEntries)
                    {
                        if (!string.IsNullOrEmpty(str))
                        {
                            result.Add(str);
                        }
                    }
                    else
                    {
                        result.Add(str);
                    }

                    // Clears the builder for the next segment without allocating a new one.
                    sb.Length = 0;
                }
                else
                {
                    sb.Append(ch);
                }
            }

            // The empty segment after a trailing separator is not added, so "a,b," gives ["a",
            // "b"], which reads back what SafeJoin writes. That segment is never kept.
            if (sb.Length > 0)
            {
                result.Add(sb.ToString());
            }

            return result.ToArray();
        }

        public static string SafeTrimStart(this string source, string start)
        {
            // A leading backslash marks the start as escaped, so nothing is removed: with start
            // "/", "/x" becomes "x" while "\/x" stays. IndexOf here compares with the current
            // culture.
            if (!string.IsNullOrEmpty(source) && source[0] != SPECIAL_CHAR && source.IndexOf(start) == 0)
                return source.Remove(0, start.Length);
            return source;
        }

        public static string SafeJoin(this IEnumerable<string> values, char separator)
        {
            var sb = new StringBuilder();
            foreach (var value in values)
            {
                // Every value, the last included, is followed by the separator: "a" and "b,c" with
                // ',' give a,b\,c, and SafeSplit drops the trailing empty segment to return the
                // two values.
                sb.SafeAppend(value, separator);
            }

            return sb.ToString();
        }

        public static string SafeAppend(this string source, string appendString, char separator)
        {
            // предварительно заменим каждый спец. символ на spec_char + spec_char
            var s = InsertSafeCharacters(appendString, SPECIAL_CHAR);
            // Separator escaping runs after backslash escaping so the backslashes it adds are not
            // doubled; when the separator is the backslash itself, the first pass already covers
            // it.
            if (separator != SPECIAL_CHAR)
                s = InsertSafeCharacters(s, separator);
            // An empty or null source gets the value followed by the separator; otherwise the
            // separator goes between source and value, so "".SafeAppend("a", ',') is "a," and
            // "a".SafeAppend("b", ',') is "a,b".
            return string.IsNullOrEmpty(source) ? string.Concat(s, separator) : string.Concat(source, separator, s);
        }

        public static string SafeAppend(this string source, string appendString, string separator)
        {
            // предварительно заменим каждый спец. символ на spec_char + spec_char
            var s = InsertSafeCharacters(appendString, SPECIAL_CHAR);
            // Same scheme with a string separator, compared against the backslash as a
            // one-character string.
            if (separator != SPECIAL_CHAR.ToString(CultureInfo.InvariantCulture))
                s = InsertSafeCharacters(s, separator);
            return string.IsNullOrEmpty(source) ? s + separator : source + separator + s;
        }

        public static StringBuilder SafeAppend(this StringBuilder source, string appendString, char separator)
        {
            // предварительно заменим каждый спец. символ на spec_char + spec_char
            var s = InsertSafeCharacters(appendString, SPECIAL_CHAR);
            if (separator != SPECIAL_CHAR)
                s = InsertSafeCharacters(s, separator);
            // The builder form always writes the value and then the separator, which is the layout
            // SafeJoin relies on.
            return source.Append(s).Append(separator);
        }

        private static string InsertSafeCharacters(string source, char ch)
        {
            // Split always returns at least one part, so Aggregate has a seed; re-joining with
            // backslash plus ch puts a backslash before each occurrence, so "a,b" with ',' becomes
            // a\,b.
            return source.Split(ch).Aggregate((str1, str2) => str1 + SPECIAL_CHAR + ch + str2);
        }
        private static string InsertSafeCharacters(string source, string ch)
        {
            return source.Split(new[] { ch }, StringSplitOptions.None).Aggregate((str1, str2) => str1 + SPECIAL_CHAR + ch + str2);
        }

        public static string TrimEnd(this string sourceString, params string[] trimStrings)
        {
            var result = sourceString;
            foreach (var trimString in trimStrings)
            {
                if (result.EndsWith(trimString))
                {
                    result = result.Remove(result.Length - trimString.Length, trimString.Length);
                    // After each removal the method calls itself, so repeated endings go too:
                    // "abxyxy" with "xy" gives "abxy" and then "ab"; EndsWith here compares with
                    // the current culture.
                    result = TrimEnd(result, trimStrings);
                }
            }

            return result;
        }

        public static string RemoveDublicates(this string source, string doubles)
        {
            var previous = source;
            // Each pass halves runs of the doubled text, so the loop repeats until a pass changes
            // nothing: "a****b" with "*" goes to "a**b", then "a*b".
            var value = source.Replace(doubles + doubles, doubles);
            while (!string.Equals(value, previous))
            {
                previous = value;
                value = previous.Replace(doubles + doubles, doubles);
            }

            return value;
        }

        public static string ReplaceFirstEntry(this string source, string oldValue, string newValue)
        {
            var startIndex = source.IndexOf(oldValue, StringComparison.Ordinal);
            // Ordinal search; only the first match is replaced, so "a-b-c" with "-" and "+" gives
            // "a+b-c".
            return startIndex < 0 ? source : source.Remove(startIndex, oldValue.Length).Insert(startIndex, newValue);
        }

        public static bool MatchSearchPattern(this string source, string pattern)
        {
            if (IsNullOrEmpty(pattern) || IsNullOrEmpty(source))
            {
                return false;
            }

            // Appending '*' and collapsing runs means the pattern always ends with '*' and holds
            // no "**", so IndexOf below always finds one and a match need not reach the end of
            // source: "ab" matches "abc".
            var cleanPattern = RemoveDublicates(pattern + StringExtension.PATTERN_ANY_CHARS, StringExtension.PATTERN_ANY_CHARS.ToString());
            var currentString = source;
            var isStarted = true;

            // Example "a*c" against "abcd": the pattern becomes "a*c*"; "a" is a prefix leaving
            // "bcd", the '*' clears isStarted, "c" is found leaving "d", and the final '*' empties
            // the pattern, giving true.
            while (!string.IsNullOrEmpty(cleanPattern))
            {
                // item is the literal text before the next '*'; an empty item means the pattern
                // now starts with '*'.
                var item = cleanPattern.Substring(0, cleanPattern.IndexOf(StringExtension.PATTERN_ANY_CHARS));
                if (item.Length > 0)
                {
                    if (isStarted)
                    {   // первый символ шаблона должен находиться в начале строки
                        if (!currentString.StartsWith(item))
                        {
                            return false;
                        }

                        currentString = currentString.Substring(item.Length);
                    }
                    else
                    {   // каждый очередной символ шаблона должен быть найден в строке без пропусков
                        if (!currentString.Contains(item))
                        {
                            return false;
                        }

                        // The earliest occurrence is taken and everything up to its end is
                        // discarded, so any later literal must come after it.
                        currentString = currentString.Substring(currentString.IndexOf(item) + item.Length);
                    }

                    cleanPattern = cleanPattern.Substring(item.Length);
                }
                else
                {
                    // Once any '*' has been passed, later literals may occur anywhere after the
                    // previous match.
                    isStarted = false;
                    // первый символ - '*'. удаляем.
                    cleanPattern = cleanPattern.Substring(1);
                }
            }

            return true;
        }

        public static string SubstringTill(this string source, char ch)
        {
            // Returns the whole string when ch is absent.
            return new string(source.TakeWhile(c => c != ch).ToArray());
        }

        public static string SubstringTill(this string source, string endPointer)
        {
            var index = source.IndexOf(endPointer, StringComparison.Ordinal);
            // Ordinal search; returns the whole string when endPointer is absent.
            return index < 0 ? source : source.Substring(0, index);
        }

        public static string GetSubstringBetween(this string source, char startChar, char endChar)
        {
            var index = source.IndexOf(startChar);
            if (index < 0)
                return string.Empty;
            // Example: "f(x)" with '(' and ')' gives "x"; a missing start gives "", and a missing
            // end gives everything after the start.
            return (source.Substring(index + 1)).SubstringTill(endChar);
        }

        public static string GetSubstringBetween(this string source, string startString, string endString)
        {
            var index = source.IndexOf(startString, StringComparison.Ordinal);
            if (index < 0)
                return string.Empty;
            // Both markers are searched ordinally, and the end marker is looked for only after the
            // start marker.
            return (source.Substring(index + startString.Length)).SubstringTill(endString);
        }

        public static string InsertAfterFirstEntry(this string source, string insertAfterString, string insertingValue)
        {
            var startIndex = source.IndexOf(insertAfterString, StringComparison.Ordinal);
            // Example: "ab" with "-" inserted after "a" gives "a-b"; if insertAfterString is
            // absent, the source comes back unchanged.
            return startIndex < 0 ? source : source.Insert(startIndex + insertAfterString.Length, insertingValue);
        }

        public static int ParseInt(this string s, int defaultValue = 0)
        {
            // Null, empty or whitespace gives defaultValue; any other text goes to int.Parse,
            // which uses the current culture and throws FormatException or OverflowException on
            // bad input.
            return s.IsNullOrWhiteSpace() ? defaultValue : int.Parse(s);
        }

        public static string ToCamelCase(this string source)
        {
            // Parts split on '_' or space get an upper-case first letter and are concatenated, and
            // the rest of a part is lowered only when every character is upper case: "USER_ID"
            // gives "UserId", "first name" gives "FirstName", and "getHTTP" gives "GetHTTP".
            return source
                .Split('_', ' ')
                .Where(p => p.Length > 0)
                .Aggregate("", (a, p) =>
                {
                    var restPart = p.Substring(1);
                    return a + char.ToUpper(p[0]) +
                           (restPart.All(char.IsUpper) ? restPart.ToLower() : restPart);
                });
        }

        public static string RemoveWhiteSpaces(this string s)
        {
            // Only the space character counts here: runs of spaces collapse to one and leading and
            // trailing spaces go, so "  a   b " gives "a b", while tabs are kept.
            return string.Join(" ", s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }
        
        public static string[] SplitAndTrim(this string str, params string[] separators)
        {
            // Empty parts are removed before trimming, so a part of only spaces becomes "" and
            // stays: "a; ;b" with ";" gives "a", "" and "b".
            var strs = str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < strs.Length; i++)
                strs[i] = strs[i].Trim();
            return strs;
        }
    }
}
