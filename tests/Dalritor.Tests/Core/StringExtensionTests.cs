/*
 * Checks TrimEnd with several endings and MatchSearchPattern with repeated literal parts.
 */
using Dalritor.Core.Extensions;
using Xunit;

namespace Dalritor.Tests.Core
{
    public class StringExtensionTests
    {
        [Fact]
        public void TrimEndRemovesOnlyTheEndingsThatTheTrimmedStringStillHas()
        {
            // Once "b" is cut, "a" no longer ends with "ab", so it stays.
            Assert.Equal("a", "ab".TrimEnd("b", "ab"));
        }

        [Fact]
        public void SearchPatternNeedsEachLiteralPartToFollowThePreviousOne()
        {
            Assert.False("ab".MatchSearchPattern("a*b*b"));
        }
    }
}
