/*
 * Entity class for the model type "Tipovoj_fiktivnij_element_sostava", with no properties or
 * behaviour beyond its base BazovijTipovojElementSostavaObjektaToiR.
 */
using Dalritor.Core.DataStruct;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class Tipovoj_fiktivnij_element_sostava : BazovijTipovojElementSostavaObjektaToiR
    {
        public const string Type = "Tipovoj_fiktivnij_element_sostava";

        public Tipovoj_fiktivnij_element_sostava(EntityType entityType, IEntityManager entityManager) 
            : base(entityType, entityManager)
        {
        }

        public class PropertyName : BazovijTipovojElementSostavaObjektaToiR.PropertyName
        {
        }
    }
}
