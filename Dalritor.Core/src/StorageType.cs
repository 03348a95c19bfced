namespace Dalritor.Core
{
    /// <summary>
    /// Enumerates types of data storage.
    /// </summary>
    public enum StorageType
    {
        /// <summary>
        /// Microsoft SQL Server
        /// </summary>
        MsSqlServer = 0,

        /// <summary>
        /// Oracle
        /// </summary>
        Oracle = 1,

        /// <summary>
        /// In memory storage
        /// </summary>
        InMemory = 2,
    }
}
