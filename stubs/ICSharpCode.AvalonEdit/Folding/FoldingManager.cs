// Stand-in for ICSharpCode.AvalonEdit.Folding.FoldingManager (AvalonEdit, not served here):
// the folded sections of a text area's document. The stand-in shows no text, so nothing is folded on screen.
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Folding
{
    public class FoldingManager
    {
        private List<NewFolding> _foldings = new List<NewFolding>();

        private FoldingManager(TextDocument document)
        {
            Document = document;
        }

        public TextDocument Document { get; }

        public static FoldingManager Install(TextArea textArea)
        {
            return new FoldingManager(textArea.Document);
        }

        /// <summary>
        /// Replaces the foldings with the new ones. Where the text has a parse error
        /// (firstErrorOffset is not -1), the foldings that start after the error are kept too.
        /// </summary>
        public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
        {
            List<NewFolding> foldings = newFoldings.ToList();
            if (firstErrorOffset >= 0)
            {
                foldings.AddRange(_foldings.Where(old => old.StartOffset > firstErrorOffset
                    && !foldings.Any(folding => folding.StartOffset == old.StartOffset && folding.EndOffset == old.EndOffset)));
            }
            _foldings = foldings.OrderBy(folding => folding.StartOffset).ToList();
        }
    }
}
