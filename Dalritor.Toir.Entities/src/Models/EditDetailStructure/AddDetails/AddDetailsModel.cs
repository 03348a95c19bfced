/*
 * Input for adding details to an aircraft: the occupied-place info, the state given to new
 * details, a map between entity types for the real structure, and the tree of candidate items.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Logic.Specificator;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Models.EditDetailStructure.AddDetails
{
    public class AddDetailsModel
    {
        public GenerateVacantPlacesResult OccupiedPlacesInfo { get; set; }

        public StateClassifier NewDetailsState { get; set; }

        public Dictionary<EntityType, EntityType> MapOfRealStructureEntityTypes { get; set; }

        public Aircraft Aircraft { get; set; }

        public DetailToAddModel[] Items { get; set; }
    }
}
