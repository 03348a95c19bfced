/*
 * Entity class for the model type "Dvigatelj", built on BazovoeOsnovnoeIzdelieVS. It adds left and
 * right placement labels and a lookup of its ResursnijUzelIliDetalj children.
 */
using Dalritor.Core.DataStruct;
using System.Linq;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class Dvigatelj : BazovoeOsnovnoeIzdelieVS
    {
        public const string Type = "Dvigatelj";

        public const string LEFT_ENGINE_PLACEMENT = "лев.";
        public const string RIGHT_ENGINE_PLACEMENT = "прав.";

        public class PropertyName : BazovoeOsnovnoeIzdelieVS.PropertyName
        {
        }

        public ResursnijUzelIliDetalj[] GetResursnoeIzdelieArray()
        {
            // ToArray copies the children linked through "Vhodit_v_sostav" into a new array, so
            // callers get a fixed snapshot rather than a lazily evaluated sequence.
            return GetChildEntities<ResursnijUzelIliDetalj>("Vhodit_v_sostav", false).ToArray();
        }

        public Dvigatelj(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }
    }
}
