using System.Collections.Generic;

namespace Dalritor.Core.Common.Interfaces
{
    /// <summary>
    /// Table of type icons kept in the database. Lookups by id or by name return null when no icon
    /// is persisted, so callers have to handle a missing icon. An icon is identified by its name.
    /// Its raw data is JPEG and its hash is taken from that data, so ModifyIcon with new rawData
    /// also changes the hash.
    /// </summary>
    public interface IEntityIconTable
    {
        /// <summary>
        /// Retrieves icon by identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>Retrived icon or <c>null</c> if the icon is not pesisted in database.</returns>
        IEntityIcon GetIconById(int? id);

        /// <summary>
        /// Retrieves icon by name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>Retrived icon or <c>null</c> if the icon is not pesisted in database.</returns>
        IEntityIcon GetIconByName(string name);

        /// <summary>
        /// Creates icon with given name and from given raw type.
        /// </summary>
        /// <param name="name">Name of the icon in table.</param>
        /// <param name="rawData">The raw data of image.</param>
        /// <returns>Icon.</returns>
        IEntityIcon CreateIcon(string name, byte[] rawData);

        /// <summary>
        /// Modify name and image of icon.
        /// </summary>
        /// <param name="icon">The icon to modify.</param>
        /// <param name="name">The name.</param>
        /// <param name="rawData">The raw data.</param>
        /// <returns>Icon.</returns>
        IEntityIcon ModifyIcon(IEntityIcon icon, string name, byte[] rawData);

        /// <summary>
        /// Gets all icons in table.
        /// </summary>
        /// <returns>All persisited icons.</returns>
        IEnumerable<IEntityIcon> GetAllIcons();

        /// <summary>
        /// Removes icon by id if exists.
        /// </summary>
        /// <param name="id">The identifier.</param>
        void RemoveIconById(int id);
    }
}
