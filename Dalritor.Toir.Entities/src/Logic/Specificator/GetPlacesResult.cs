/*
 * Result of place lookup: the places found plus details reported as excess.
 */
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
    public class GetPlacesResult
    {
        public PlaceForDetail[] Places;
        public BaseRealToirObject[] ExcessDetails;
    }
}
