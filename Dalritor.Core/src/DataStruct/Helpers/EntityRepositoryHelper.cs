/*
 * Decides whether data in an entity repository can be read or added, using the security checks for
 * its item type or for its possible child types.
 */
using System.Linq;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Security;


namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    /// Хелпер для репозитория сущностей
    /// </summary>
    public static class EntityRepositoryHelper
    {
        /// <summary>
        /// Можно ли выполнять чтение из репозитория
        /// </summary>
        public static bool CanReadData<T>(this IEntitiesRepository<T> entitiesRepository, ISecurityService securityService) where T: IEntity
        {
            var possibleChildTypes = entitiesRepository.Settings.PossibleChildTypes;
            // With no child type list, the collection's item type decides. With a list, one
            // readable child type is enough, and an empty list gives false.
            return possibleChildTypes == null ? EntityTypeHelper.CanReadData(entitiesRepository.Settings.CollectionItemEntityType, securityService) : possibleChildTypes.Any(childType => EntityTypeHelper.CanReadData(childType, securityService));
        }

        /// <summary>
        /// Можно ли выполнять добавление в репозиторий
        /// </summary>
        public static bool CanAddData<T>(this IEntitiesRepository<T> entitiesRepository, ISecurityService securityService) where T: IEntity
        {
            var possibleChildTypes = entitiesRepository.Settings.PossibleChildTypes;
            // Same rule as for reading, applied to the add permission check.
            return possibleChildTypes == null ? EntityTypeHelper.CanAddData(entitiesRepository.Settings.CollectionItemEntityType, securityService) : possibleChildTypes.Any(childType => EntityTypeHelper.CanAddData(childType, securityService));
        }
    }
}
