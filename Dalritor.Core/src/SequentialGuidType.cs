namespace Dalritor.Core
{
    /// <summary>
    /// Enumerates kinds of sequential GUID.
    /// </summary>
    public enum SequentialGuidType
    {
        /// <summary>
        /// Sequential when compared as string.
        /// </summary>
        SequentialAsString = 0,

        /// <summary>
        /// Sequential when compared as binary.
        /// </summary>
        SequentialAsBinary = 1,

        /// <summary>
        /// Sequential part placed at the end.
        /// </summary>
        SequentialAtEnd = 2,
    }
}
