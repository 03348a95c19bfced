namespace Dalritor.Core.Common
{
    /// <summary>
    /// Enumerates product edition.
    /// </summary>
    public enum ProductEdition
    {
        /// <summary>
        /// Base edition
        /// </summary>
        Base,

        /// <summary>
        /// Full edition 
        /// </summary>
        Full,
    }
}
