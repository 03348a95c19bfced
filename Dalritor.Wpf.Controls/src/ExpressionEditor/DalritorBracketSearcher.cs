using ICSharpCode.AvalonEdit.Document;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Finds the bracket that matches the one beside the caret: ( ), [ ] or { }. Brackets inside
    /// string constants ("...") do not count.
    /// </summary>
    public class DalritorBracketSearcher
    {
        private const string OpeningBrackets = "([{";
        private const string ClosingBrackets = ")]}";

        /// <summary>
        /// Looks at the character before the caret, then at the one after it; null when neither is a
        /// bracket or the bracket has no match.
        /// </summary>
        public BracketSearchResult SearchBracket(TextDocument document, int offset)
        {
            var text = document.Text;
            var inString = GetStringMap(text);
            return Search(text, inString, offset - 1) ?? Search(text, inString, offset);
        }

        private static BracketSearchResult Search(string text, bool[] inString, int offset)
        {
            if (offset < 0 || offset >= text.Length || inString[offset])
            {
                return null;
            }
            var c = text[offset];
            var opening = OpeningBrackets.IndexOf(c);
            if (opening >= 0)
            {
                var match = FindMatch(text, inString, offset, OpeningBrackets[opening], ClosingBrackets[opening], 1);
                return match < 0 ? null : new BracketSearchResult(offset, 1, match, 1);
            }
            var closing = ClosingBrackets.IndexOf(c);
            if (closing >= 0)
            {
                var match = FindMatch(text, inString, offset, ClosingBrackets[closing], OpeningBrackets[closing], -1);
                return match < 0 ? null : new BracketSearchResult(match, 1, offset, 1);
            }
            return null;
        }

        /// <summary>
        /// Walks from the bracket in the given direction, counting nested brackets of the same kind.
        /// </summary>
        private static int FindMatch(string text, bool[] inString, int offset, char bracket, char matchingBracket, int step)
        {
            var depth = 0;
            for (var i = offset; i >= 0 && i < text.Length; i += step)
            {
                if (inString[i])
                {
                    continue;
                }
                if (text[i] == bracket)
                {
                    depth++;
                }
                else if (text[i] == matchingBracket)
                {
                    depth--;
                    if (depth == 0)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// For each character, whether it lies inside a string constant (its quotes included).
        /// </summary>
        private static bool[] GetStringMap(string text)
        {
            var map = new bool[text.Length];
            var inString = false;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == '"')
                {
                    map[i] = true;
                    inString = !inString;
                    continue;
                }
                map[i] = inString;
            }
            return map;
        }
    }
}
