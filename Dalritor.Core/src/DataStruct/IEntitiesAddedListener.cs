namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Поддерживает обработку сущностей, создаваемых в EntityManager
    /// </summary>
    public interface IEntitiesAddedListener
    {
        /// <summary>
        /// params allows one entity, several entities or an array to be passed.
        /// </summary>
        void OnEntitiesAdded(params IEntity[] addedEntities);
    }
}
