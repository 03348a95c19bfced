using Xunit;

namespace Dalritor.Tests.ExpressionEditor
{
    /// <summary>
    /// Mono's WinForms does not stand controls being made on several threads at once, so the tests
    /// that make WinForms controls run one after another, apart from all other tests.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class WinFormsCollection
    {
        public const string Name = "WinForms";
    }
}
