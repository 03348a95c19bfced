// Stand-in for ICSharpCode.AvalonEdit.Rendering.IVisualLineTransformer (AvalonEdit, not served here):
// something that changes how lines of a text view look (the stand-in lays out no lines).
using System.Collections.Generic;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public interface IVisualLineTransformer
    {
        void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements);
    }
}
