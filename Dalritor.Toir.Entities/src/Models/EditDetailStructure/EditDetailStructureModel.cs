/*
 * State for the detail structure editor: the root tree node, the descendants, the chosen date,
 * passport characteristics, counter kinds, and the set of objects that have initial discharges.
 */
using System;
using System.Collections.Generic;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Models.EditDetailStructure
{
    public class EditDetailStructureModel
    {
        /// <summary>
        /// Recomputed on each read as midnight of the next local day, so any install date today is
        /// still allowed.
        /// </summary>
        public DateTime MaximumInstallDate => DateTime.Today.AddDays(1);

        public IEnumerable<BaseElementOfRealToirObjectStructure> Descendants { get; set; }

        public DetailModel RootDetailModel { get; set; }

        public DateTime DateTime { get; set; }

        public KlassifikatorPriznakovPasporta[] PassportCharacteristics { get; set; }

        public HashSet<BaseRealToirObject> ToirObjectsWithInitialDischarges { get; set; }

        public IEnumerable<SpravochnikVidovSchetchikov> CounterKinds { get; set; }
    }
}
