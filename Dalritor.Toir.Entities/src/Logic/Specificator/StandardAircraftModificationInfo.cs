/*
 * Immutable pair of a standard aircraft and a standard aircraft modification; the constructor
 * rejects null for either argument, so both properties are set once an instance exists.
 */
using System;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
    public class StandardAircraftModificationInfo
    {
        public StandardAircraftModificationInfo(StandardAircraft standardAircraft, StandardAircraftModification standardAircraftModification)
        {
            if (standardAircraft == null)
                throw new ArgumentNullException(nameof(standardAircraft));

            if (standardAircraftModification == null)
                throw new ArgumentNullException(nameof(standardAircraftModification));

            // The fields are readonly and have no setters, so the pair can't change after
            // construction.
            _standardAircraft = standardAircraft;
            _standardAircraftModification = standardAircraftModification;
        }

        public StandardAircraftModification StandardAircraftModification
        {
            get { return _standardAircraftModification; }
        }

        public StandardAircraft StandardAircraft
        {
            get { return _standardAircraft; }
        }

        private readonly StandardAircraft _standardAircraft;
        private readonly StandardAircraftModification _standardAircraftModification;
    }
}
