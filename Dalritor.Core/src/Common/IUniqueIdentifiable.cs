namespace Dalritor.Core.Common
{
    /// <summary>
    /// Represents a graphic object that has a unique identifier.
    /// </summary>
    public interface IUniqueIdentifiable
    {
        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>Access to unique Identifier.</value>
        IUniqueIdentifier Uid { get; }
    }
}
