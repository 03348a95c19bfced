/*
 * Mutable bundle for creating real structure entities on an aircraft: the aircraft, storage site,
 * movement action, install cause, install date and state classifier. The lists and the type
 * correspondence map are passed by reference, so anything the receiver adds to them is visible to
 * the caller.
 */
using System;
using System.Collections.Generic;

using Dalritor.Core.DataStruct;

using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
    internal class GenerateRealEntitiesParams
    {
        public List<BaseElementOfRealToirObjectStructure> AircraftRealStructureItems;
        public List<IEntity> EntitiesToSave;
        public Dictionary<EntityType, EntityType> Correspondence;

        public Aircraft Aircraft;

        public Warehouse StorageSite;
        public string MovementAction;
        public string CauseOfInstallationOrRemoval;
        public DateTime InstallDate;
        public StateClassifier StateClassifierInstalledOnAircraft;
    }
}
