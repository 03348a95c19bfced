namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Entity Manager Context
    /// </summary>
    public class EntityManagerContext
    {
        /// <summary>
        /// Flag read by the entity manager; false by default.
        /// </summary>
        public bool EmbeddedEntitiesMode { get; set; }
    }
}
