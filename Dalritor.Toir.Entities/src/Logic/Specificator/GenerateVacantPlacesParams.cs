/*
 * Input bundle for generating vacant places: an aircraft, its real details and its standard
 * structure.
 */
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
    public class GenerateVacantPlacesParams
    {
        public BaseRealToirObject[] AllDetails;
        public Aircraft Aircraft;
        public StandardStructureInfo StandardStructureInfo;
    }
}
