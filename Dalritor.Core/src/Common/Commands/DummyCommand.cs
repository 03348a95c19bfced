namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// A command that does nothing: the default or select command of a view that offers none.
    /// </summary>
    public sealed class DummyCommand : BaseCommand
    {
        public static readonly DummyCommand Instance = new DummyCommand();

        private DummyCommand()
            : base("Dummy", null, null, string.Empty)
        {
        }

        protected override void ExecuteCore()
        {
        }
    }
}
