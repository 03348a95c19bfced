/*
 * Empty base type shared by all entries of the parser stack list that FromStack consumes.
 */
using Antlr4.Runtime;

namespace Dalritor.Core.Expressions.ParserStack
{
    public abstract class BaseParserWrapper
    {
    }
}
