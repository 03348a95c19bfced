/*
 * Carries, for one entity type and one user, whether the user may read the type, whether some of
 * its entities have their own read rights, and the type's security rights. SecurityClient caches
 * these per session and SOID.
 */
namespace Dalritor.Core.Security
{
    public class EntityTypeRightsInfo
    {
        public EntityTypeRightsInfo(bool userCanReadEntityType, bool entityTypeHasEntitiesWithTheirOwnReadRights, SecurityRightCombo entityTypeSecurityRights)
        {
            EntityTypeSecurityRights = entityTypeSecurityRights;
            UserCanReadEntityType = userCanReadEntityType;
            EntityTypeHasEntitiesWithTheirOwnReadRights = entityTypeHasEntitiesWithTheirOwnReadRights;
        }

        public bool UserCanReadEntityType { get; set; }
        public bool EntityTypeHasEntitiesWithTheirOwnReadRights { get; set; }

        public SecurityRightCombo EntityTypeSecurityRights { get; set; }
    }
}
