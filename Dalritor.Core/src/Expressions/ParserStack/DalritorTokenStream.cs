/*
 * A cursor over a shared token list. Peek reads the current token and PopNext advances in place.
 * Clone and Apply let a caller try a path on a copy and then commit the copy's position back;
 * clones share the list and copy only the index.
 */
using System.Collections.Generic;
using Antlr4.Runtime;

namespace Dalritor.Core.Expressions.ParserStack
{
    public class DalritorTokenStream
    {
        /// <summary>
        /// A token of this type marks the caret position, which AtCaret tests for.
        /// </summary>
        public const int CARET_TOKEN_TYPE = -10;

        private readonly List<IToken> _tokens;

        private int _start;

        public DalritorTokenStream(List<IToken> tokens, int start)
        {
            _tokens = tokens;
            _start = start;
        }

        public IToken Peek()
        {
            if (_start >= _tokens.Count)
                return new CommonToken(-1);

            return _tokens[_start];
        }

        public bool AtCaret()
        {
            return Peek().Type == CARET_TOKEN_TYPE;
        }

        public DalritorTokenStream PopNext()
        {
            _start++;
            return this;
        }

        public DalritorTokenStream Clone()
        {
            return new DalritorTokenStream(_tokens, _start);
        }

        public void Apply(DalritorTokenStream other)
        {
            _start = other._start;
        }

        public int CurrentPosition => _start;
    }
}
