/*
 * Respells Cyrillic letters with Latin letters and turns spaces, hyphens, commas, parentheses and
 * slashes into underscores, running each pair in the table as a replacement over the whole text.
 */
using System.Text;

namespace Dalritor.Core.Common
{
    public static class Transliterator
    {
        /// <summary>
        /// Pairs of search text and replacement: lowercase Cyrillic first, then uppercase, then
        /// punctuation. No replacement contains any text that is searched for, so the order of the
        /// pairs does not change the result. Several letters become two or three Latin letters, so
        /// the output can be longer than the input.
        /// </summary>
        private static readonly string[][] _transCodes =
            {
                new[] {"а", "a"},
                new[] {"б", "b"},
                new[] {"в", "v"},
                new[] {"г", "g"},
                new[] {"д", "d"},
                new[] {"е", "e"},
                new[] {"ё", "yo"},
                new[] {"ж", "zh"},
                new[] {"з", "z"},
                new[] {"и", "i"},
                new[] {"й", "j"},
                new[] {"к", "k"},
                new[] {"л", "l"},
                new[] {"м", "m"},
                new[] {"н", "n"},
                new[] {"о", "o"},
                new[] {"п", "p"},
                new[] {"р", "r"},
                new[] {"с", "s"},
                new[] {"т", "t"},
                new[] {"у", "u"},
                new[] {"ф", "f"},
                new[] {"х", "h"},
                new[] {"ц", "c"},
                new[] {"ч", "ch"},
                new[] {"ш", "sh"},
                new[] {"щ", "sch"},
                new[] {"ъ", "j"},
                new[] {"ы", "i"},
                new[] {"ь", "j"},
                new[] {"э", "e"},
                new[] {"ю", "yu"},
                new[] {"я", "ya"},
                new[] {"А", "A"},
                new[] {"Б", "B"},
                new[] {"В", "V"},
                new[] {"Г", "G"},
                new[] {"Д", "D"},
                new[] {"Е", "E"},
                new[] {"Ё", "Yo"},
                new[] {"Ж", "Zh"},
                new[] {"З", "Z"},
                new[] {"И", "I"},
                new[] {"Й", "J"},
                new[] {"К", "K"},
                new[] {"Л", "L"},
                new[] {"М", "M"},
                new[] {"Н", "N"},
                new[] {"О", "O"},
                new[] {"П", "P"},
                new[] {"Р", "R"},
                new[] {"С", "S"},
                new[] {"Т", "T"},
                new[] {"У", "U"},
                new[] {"Ф", "F"},
                new[] {"Х", "H"},
                new[] {"Ц", "C"},
                new[] {"Ч", "Ch"},
                new[] {"Ш", "Sh"},
                new[] {"Щ", "Sch"},
                new[] {"Ъ", "J"},
                new[] {"Ы", "I"},
                new[] {"Ь", "J"},
                new[] {"Э", "E"},
                new[] {"Ю", "Yu"},
                new[] {"Я", "Ya"},
                new[] {" ", "_"},
                new[] {"-", "_"},
                new[] {",", "_"},
                new[] {"\u0028", "_"},
                new[] {"\u0029", "_"},
                new[] {"/", "_"},
            };

        /// <summary>
        /// Copies the string into a new builder, so the caller's text is not touched; a null value
        /// gives an empty builder and an empty result.
        /// </summary>
        public static string Transliterate(string value)
        {
            return Transliterate(new StringBuilder(value));
        }

        /// <summary>
        /// Edits the given builder in place and returns its final text. Each pair is a full pass
        /// over the text, so the cost grows with the table size times the text length.
        /// </summary>
        public static string Transliterate(StringBuilder value)
        {
            foreach (var c in _transCodes)
            {
                value.Replace(c[0], c[1]);
            }
            return value.ToString();
        }
    }
}
