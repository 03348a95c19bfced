/*
 * Builds identifier-style names from captions and picks names not yet in use by numbering them.
 * GetConvertedName camel-cases a caption, and ConvertName uses it while carrying over a trailing
 * number taken from another name. The GetUniqueName overloads either scan existing names through
 * GetMaxNumber for the largest number after a prefix and add one, or probe a caller's predicate
 * with numbered candidates. CorrectSystemName replaces characters that are neither letters nor
 * digits, guards against a leading digit and hands the result to Transliterator.
 */
using System;
using System.Linq;
using System.Text;

namespace Dalritor.Core.Common
{
    public static class NameGeneratorUtility
    {
        /// <summary>
        /// Lookup set for the backward scan in ConvertName; only ASCII digits count, so any other
        /// character ends the trailing number.
        /// </summary>
        public static readonly char[] Digits =
            {
                '0',
                '1',
                '2',
                '3',
                '4',
                '5',
                '6',
                '7',
                '8',
                '9'
            };

        /// <summary>
        /// Turns a caption into camel case: words split on spaces, first letter lowered, later
        /// words' first letters raised, then joined. Example: "Total sum" gives "totalSum". A
        /// string of only spaces leaves no parts and gives an empty string.
        /// </summary>
        public static string GetConvertedName(string source)
        {
            if (string.IsNullOrEmpty(source))
                return source;
            string[] subParts = source.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (subParts.Length == 0)
                return string.Empty;
            // The first letter of the first word is taken out and lowered here, and the word keeps
            // only its remainder, so the join below puts them back together; a one-letter first
            // word leaves an empty remainder.
            var builder = subParts[0].Substring(0, 1).ToLower();
            subParts[0] = subParts[0].Substring(1);
            for (int j = 1; j < subParts.Length; j++)
                subParts[j] = subParts[j].Substring(0, 1).ToUpper() + subParts[j].Substring(1);
            return builder + string.Join(string.Empty, subParts);

        }

        /// <summary>
        /// Keeps the digits at the end of source and appends them, parsed as a number, to the
        /// camel-cased targetBase. Example: source "Field007" with targetBase "Total sum" gives
        /// "totalSum7", because parsing drops the leading zeros. A run of digits too long for int
        /// fails TryParse, and the bare camel-cased text is returned.
        /// </summary>
        public static string ConvertName(string source, string targetBase)
        {
            AssertHelper.AssertNotNull(source, "source");
            AssertHelper.AssertNotNull(targetBase, "targetBase");

            string targetText = GetConvertedName(targetBase);
            var sb = new StringBuilder();
            var i = source.Length - 1;
            // Walks back from the last character while it is a digit, inserting each one at the
            // front so the digits keep their order.
            while (i >= 0 && Digits.Contains(source[i]))
            {
                sb.Insert(0, source[i]);
                i--;
            }
            if (sb.Length > 0)
            {
                int number;
                if (int.TryParse(sb.ToString(), out number))
                    return targetText + number;
            }
            return targetText;
        }

        private static int? GetNumber(string value, int? defaultValue)
        {
            int number;
            if (!int.TryParse(value, out number)) return defaultValue;
            return number;
        }

        /// <summary>
        /// Finds the largest integer that follows commonPrefix directly, after trimming. A
        /// remainder that does not parse gives null, which Max skips, and when nothing parses the
        /// result is null. Example: prefix "Item" over "Item", "Item2" and "Item 5" gives 5.
        /// </summary>
        private static int? GetMaxNumber(System.Collections.Generic.IEnumerable<string> data, string commonPrefix)
        {
            return data.Where(name => name != null && name.StartsWith(commonPrefix))
                       .Select(name => GetNumber(name.Substring(commonPrefix.Length).Trim(), null)).Max();
        }

        /// <summary>
        /// Same scan, but the number sits between numberPrefix and numberSuffix, and the suffix is
        /// removed with Replace, so numberSuffix must not be empty. A name shorter than both
        /// prefixes together counts as 0. Example: prefix "Copy", numberPrefix " (" and
        /// numberSuffix ")" read "Copy (2)" as 2.
        /// </summary>
        public static int? GetMaxNumber(System.Collections.Generic.IEnumerable<string> data, string commonPrefix,
                                        string numberPrefix, string numberSuffix)
        {
            return data.Where(name => name != null && name.StartsWith(commonPrefix))
                       .Select(name =>
                                   {
                                       if (name.Length < commonPrefix.Length + numberPrefix.Length) return 0;
                                       return
                                           GetNumber(
                                               name.Substring(commonPrefix.Length + numberPrefix.Length).Replace(
                                                   numberSuffix,
                                                   string.Empty).Trim(), null);
                                   }).Max();
        }

        /// <summary>
        /// data is copied once because it is read twice. Example: "Item1" and "Item3" with prefix
        /// "Item" give "Item4". An empty list gives the bare prefix, and if no name carries a
        /// number after the prefix, the max stays null and the result is "Item1".
        /// </summary>
        public static string GetUniqueName(System.Collections.Generic.IEnumerable<string> data, string commonPrefix)
        {
            data = data.ToList();
            if (!data.Any()) return commonPrefix;
            int index = GetMaxNumber(data, commonPrefix) ?? 0;
            index++;
            return string.Format("{0}{1}", commonPrefix, index);
        }

        /// <summary>
        /// Tries the bare prefix, then prefix0 through prefix99, and returns the first one the
        /// predicate accepts; after those 101 tries it returns an empty string.
        /// </summary>
        public static string GetUniqueName(string commonPrefix, Func<string, bool> isUniqueFunc)
        {
            if (isUniqueFunc(commonPrefix)) return commonPrefix;
            for (int index = 0; index < 100; index++)
            {
                string result = commonPrefix + index;
                if (isUniqueFunc(result)) return result;
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlike the overload above, data is not copied, so it is enumerated twice and must yield
        /// the same items each time. Example: prefix "Copy" with " (" and ")" over "Copy (2)" gives
        /// "Copy (3)".
        /// </summary>
        public static string GetUniqueName(System.Collections.Generic.IEnumerable<string> data, string commonPrefix,
                                           string numberPrefix, string numberSuffix)
        {
            if (!data.Any()) return commonPrefix;
            int i = (GetMaxNumber(data, commonPrefix, numberPrefix, numberSuffix) ?? 0) + 1;
            return String.Format("{0}{1}{2}{3}", commonPrefix, numberPrefix, i, numberSuffix);
        }

        /// <summary>
        /// Characters that are neither letters nor digits become underscores, and a leading digit
        /// gets an underscore in front, so "1 total-sum" becomes "_1_total_sum". Non-Latin letters
        /// count as letters here, so they survive until Transliterate respells them.
        /// </summary>
        public static string CorrectSystemName(this string nameToCorrect)
        {
            StringBuilder result = new StringBuilder();

            if (string.IsNullOrEmpty(nameToCorrect))
                return nameToCorrect;

            string temp = nameToCorrect;

            for (int i = 0; i < temp.Length; i++)
            {
                char c = temp[i];
                result.Append(char.IsLetterOrDigit(c) ? c : '_');
            }

            if (result.Length == 0 || Char.IsDigit(result[0]))
                result.Insert(0, '_');

            return Transliterator.Transliterate(result);
        }
    }
}
