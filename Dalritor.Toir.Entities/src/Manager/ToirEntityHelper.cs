using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;

namespace Dalritor.Toir.Entities.Manager
{
    /// <summary>
    /// Приведение объектов, переданных через интерфейсы ТОиР, к сущностям модели.
    /// </summary>
    public static class ToirEntityHelper
    {
        /// <summary>
        /// The object itself when it already is an entity of type T; otherwise the entity of type T with
        /// the same identifier, read through the entity manager. Null gives null.
        /// </summary>
        public static T GetEntityFrom<T>(IUniqueIdentifiable source, IEntityManager entityManager) where T : BaseDalritorModelEntity
        {
            if (source == null)
                return null;

            var entity = source as T;
            return entity ?? entityManager.GetEntity<T>(source.Uid);
        }
    }
}
