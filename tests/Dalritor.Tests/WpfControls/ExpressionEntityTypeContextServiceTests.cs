/*
 * Checks that the expression context service, built on a token lexer with its other two
 * dependencies null, returns the tokens of a one-time "Case 1 : 2" block in order.
 */
using System.Linq;
using Dalritor.Core.Expressions;
using Dalritor.Core.Expressions.ParserStack;
using Dalritor.Wpf.Controls.ExpressionEditor;
using Xunit;

namespace Dalritor.Tests.WpfControls
{
    public class ExpressionEntityTypeContextServiceTests
    {
        [Fact]
        public void CurrentStack_KeepsTheTokensOfAOneTimeRepeatedBlock()
        {
            var service = new ExpressionEntityTypeContextService(new TokensLexerService(new DalritorLexerFactory()), null, null);

            var stack = service.GetCurrentStack("Case 1 : 2");

            // OfType keeps only the lexem wrappers in the stack, so only token texts are compared.
            Assert.Equal(new[] { "Case", "1", ":", "2" },
                stack.OfType<LexemStateWrapper>().Select(l => l.Token.Text).ToArray());
        }
    }
}
