/*
 * Common base for tree nodes: each node holds its parent rule node, which is null at the root, and
 * renders its text.
 */
namespace Dalritor.Core.Expressions.ParserStack
{
    public abstract class BasePareserTreeElement
    {
        public abstract string GetText();

        protected BasePareserTreeElement(RulePareserTreeElement parent)
        {
            Parent = parent;
        }

        public RulePareserTreeElement Parent { get; set; }
    }
}
