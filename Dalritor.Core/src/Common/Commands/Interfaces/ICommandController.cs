namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// Represents a command controller. Store a set of commands <see cref="ICommandCollection"/> for a specifies item aka type <paramref name="item"/> and level.
    /// </summary>
    public interface ICommandController : ICommandCollection
    {
        /// <summary>
        /// Begins the update.
        /// </summary>
        void BeginUpdate();

        /// <summary>
        /// Ends the update.
        /// </summary>
        void EndUpdate();

        /// <summary>
        /// Updates the item for given level.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="level">The level of tree hierarchy.</param>
        void UpdateItem(object item, int level);
    }
}
