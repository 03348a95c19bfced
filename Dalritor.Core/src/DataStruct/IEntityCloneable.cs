namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Обеспечивает клонирование объекта
    /// </summary>
    public interface IEntityCloneable
    {
        /// <summary>
        /// includeNewEntities decides whether related entities that are not yet saved are cloned as
        /// well.
        /// </summary>
        object Clone(bool includeNewEntities);
    }
}
