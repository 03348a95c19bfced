using Xunit;

namespace Dalritor.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Runs() => Assert.NotNull(typeof(Dalritor.Common.Resource.Properties.Resources).Assembly);
    }
}
