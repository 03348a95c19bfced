/*
 * Turns RTF stored in a text property into plain text in one pass: braces track groups and whether
 * their content is skipped, control words are split into word and parameter, and only text,
 * escaped characters, hex bytes, Unicode characters, paragraph and tab marks reach the output. Hex
 * bytes are buffered and decoded together with the current code page.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Dalritor.Core.Common.Converters
{
    /// <summary>
    /// Converts the value of a "Text" property (rich text, RTF) to plain text.
    /// </summary>
    public static class TextTypeConverter
    {
        /// <summary>
        /// Groups whose content is not text; entering one sets skip until its group closes.
        /// </summary>
        private static readonly HashSet<string> SkippedDestinations = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "listtable", "listoverridetable",
            "rsidtbl", "generator", "latentstyles", "themedata", "datastore", "xmlnstbl", "mmathPr"
        };

        /// <summary>
        /// Plain text of the value. A value that is not RTF is returned as it is. With singleLine the
        /// line breaks become spaces.
        /// </summary>
        public static string ConvertTo(string text, bool singleLine)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            // Leading whitespace is ignored when detecting RTF; other text passes through.
            var result = text.TrimStart().StartsWith(@"{\rtf") ? RtfToText(text) : text;
            // "\r\n" is replaced first so it becomes one space, not two: "a\r\nb" gives "a b".
            if (singleLine)
                result = result.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ');

            return result;
        }

        private static string RtfToText(string rtf)
        {
            var output = new StringBuilder();
            var bytes = new List<byte>();
            // Used until an \ansicpg word sets another code page.
            var encoding = Encoding.GetEncoding(1251);
            // The skip state of the outer group is pushed on '{' and restored on '}', so skipping
            // ends with the group that started it.
            var skipStack = new Stack<bool>();
            var skip = false;
            var unicodeSkip = 1;
            var charsToSkip = 0;

            // Decodes buffered bytes before anything else is appended, keeping output order.
            void FlushBytes()
            {
                if (bytes.Count == 0)
                    return;
                output.Append(encoding.GetString(bytes.ToArray()));
                bytes.Clear();
            }

            for (var i = 0; i < rtf.Length; i++)
            {
                var c = rtf[i];
                if (c == '{')
                {
                    FlushBytes();
                    skipStack.Push(skip);
                    // "{\*" marks an ignorable destination, skipped entirely.
                    if (i + 2 < rtf.Length && rtf[i + 1] == '\\' && rtf[i + 2] == '*')
                        skip = true;
                    continue;
                }
                if (c == '}')
                {
                    FlushBytes();
                    // A '}' with an empty stack turns skipping off.
                    skip = skipStack.Count > 0 && skipStack.Pop();
                    continue;
                }
                if (c == '\r' || c == '\n')
                    continue;
                if (c != '\\')
                {
                    if (charsToSkip > 0)
                    {
                        charsToSkip--;
                        continue;
                    }
                    if (!skip)
                    {
                        FlushBytes();
                        output.Append(c);
                    }
                    continue;
                }

                // A control word, a control symbol or an escaped character.
                if (i + 1 >= rtf.Length)
                    break;
                var next = rtf[i + 1];
                if (next == '\\' || next == '{' || next == '}')
                {
                    i++;
                    if (!skip)
                    {
                        FlushBytes();
                        output.Append(next);
                    }
                    continue;
                }
                if (next == '\'')
                {
                    // "\'c1" parses "c1" to byte 193; i advances past the two hex digits even when
                    // parsing fails.
                    if (i + 3 < rtf.Length && byte.TryParse(rtf.Substring(i + 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var b))
                    {
                        if (charsToSkip > 0)
                            charsToSkip--;
                        else if (!skip)
                            bytes.Add(b);
                    }
                    i += 3;
                    continue;
                }
                // Control symbols such as \- or \~; only \~ gives output, as a space.
                if (!char.IsLetter(next))
                {
                    i++;
                    if (next == '~' && !skip)
                        output.Append(' ');
                    continue;
                }

                var start = i + 1;
                var end = start;
                while (end < rtf.Length && char.IsLetter(rtf[end]))
                    end++;
                var word = rtf.Substring(start, end - start);
                var paramStart = end;
                // Optional minus and digits: "\fs24" gives word "fs" and parameter "24"; one
                // following space is a delimiter and consumed.
                if (end < rtf.Length && (rtf[end] == '-' || char.IsDigit(rtf[end])))
                {
                    end++;
                    while (end < rtf.Length && char.IsDigit(rtf[end]))
                        end++;
                }
                var parameter = end > paramStart ? rtf.Substring(paramStart, end - paramStart) : null;
                if (end < rtf.Length && rtf[end] == ' ')
                    end++;
                // i rests on the last consumed character; the loop's i++ moves past it.
                i = end - 1;

                // Checked before skip so a nested skipped destination also sets skip.
                if (SkippedDestinations.Contains(word))
                {
                    skip = true;
                    continue;
                }
                if (skip)
                    continue;

                // Other words, such as formatting, produce no text.
                switch (word)
                {
                    case "ansicpg":
                        if (int.TryParse(parameter, out var codePage))
                            encoding = Encoding.GetEncoding(codePage);
                        break;
                    case "uc":
                        // A missing parameter sets unicodeSkip to 0, since TryParse writes 0 on
                        // failure.
                        int.TryParse(parameter, out unicodeSkip);
                        break;
                    case "u":
                        if (int.TryParse(parameter, out var code))
                        {
                            FlushBytes();
                            // Negative parameters are the signed 16-bit form: -3913 + 65536 =
                            // 61623.
                            output.Append((char)(code < 0 ? code + 65536 : code));
                            charsToSkip = unicodeSkip;
                        }
                        break;
                    case "par":
                    case "line":
                        FlushBytes();
                        output.Append("\r\n");
                        break;
                    case "tab":
                        FlushBytes();
                        output.Append('\t');
                        break;
                }
            }

            FlushBytes();
            // Trailing line breaks, such as from a final \par, are removed.
            return output.ToString().TrimEnd('\r', '\n');
        }
    }
}
