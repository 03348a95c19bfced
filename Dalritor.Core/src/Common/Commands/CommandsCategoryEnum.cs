namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// Enumerates categories of commands.
    /// </summary>
    public enum CommandsCategoryEnum
    {
        /// <summary>
        /// Main commands
        /// </summary>
        Main = 0,

        /// <summary>
        /// Additional commands
        /// </summary>
        Additional = 1,
    }
}
