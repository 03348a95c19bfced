/*
 * Wraps one aircraft modification record for display, showing its aircraft type and its
 * modification as text and keeping the original record so that a chosen row can be mapped back to
 * it.
 */
using System;
using Dalritor.Toir.Entities.Logic.Specificator;

namespace Dalritor.Toir.Controls.SelectAircraftModification
{
    internal class ModificationViewModel
    {
        private readonly StandardAircraftModificationInfo _modification;

        public ModificationViewModel(StandardAircraftModificationInfo modification)
        {
            _modification = modification;
        }

        public string Type { get { return _modification.StandardAircraft.ToString(); } }

        public string Modification { get { return _modification.StandardAircraftModification.ToString(); } }
        
        public StandardAircraftModificationInfo Entity { get { return _modification; } }
    }
}
