using System.Collections.Generic;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Folding;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Folds the text between matching braces { } that spans more than one line.
    /// </summary>
    public class BraceFoldingStrategy
    {
        public char OpeningBrace { get; set; } = '{';

        public char ClosingBrace { get; set; } = '}';

        public void UpdateFoldings(FoldingManager manager, TextDocument document)
        {
            var foldings = CreateNewFoldings(document, out var firstErrorOffset);
            manager.UpdateFoldings(foldings, firstErrorOffset);
        }

        /// <summary>
        /// The foldings in the order of their start; a closing brace without an opening one is
        /// ignored, and firstErrorOffset is always -1.
        /// </summary>
        public IEnumerable<NewFolding> CreateNewFoldings(TextDocument document, out int firstErrorOffset)
        {
            firstErrorOffset = -1;
            var foldings = new List<NewFolding>();
            var openings = new Stack<int>();
            var text = document.Text;
            for (var i = 0; i < text.Length; i++)
            {
                if (text[i] == OpeningBrace)
                {
                    openings.Push(i);
                }
                else if (text[i] == ClosingBrace && openings.Count > 0)
                {
                    var start = openings.Pop();
                    // Only a block that spans lines is worth folding.
                    if (document.GetLocation(start).Line < document.GetLocation(i).Line)
                    {
                        foldings.Add(new NewFolding(start, i + 1));
                    }
                }
            }
            foldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
            return foldings;
        }
    }
}
