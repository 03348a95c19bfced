/*
 * Holds the document character offsets and lengths of a matched bracket pair.
 * DalritorBracketSearcher creates these with a length of 1, and with the opening offset before the
 * closing one.
 */
namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// A pair of matching brackets found next to the caret.
    /// </summary>
    public class BracketSearchResult
    {
        public BracketSearchResult(int openingBracketOffset, int openingBracketLength, int closingBracketOffset, int closingBracketLength)
        {
            OpeningBracketOffset = openingBracketOffset;
            OpeningBracketLength = openingBracketLength;
            ClosingBracketOffset = closingBracketOffset;
            ClosingBracketLength = closingBracketLength;
        }

        public int OpeningBracketOffset { get; }

        public int OpeningBracketLength { get; }

        public int ClosingBracketOffset { get; }

        public int ClosingBracketLength { get; }
    }
}
