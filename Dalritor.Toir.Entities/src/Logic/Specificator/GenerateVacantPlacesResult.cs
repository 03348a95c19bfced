/*
 * Collects places, variant selections and used details from place generation; Merge folds another
 * result into this one, so partial results can be combined.
 */
using System;
using System.Collections.Generic;

using Dalritor.Core.Extensions;

using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
    public class GenerateVacantPlacesResult
    {
        public void Merge(GenerateVacantPlacesResult other)
        {
            if (other == null)
                throw new ArgumentNullException(nameof(other));

            Places.AddRange(other.Places);
            Selections.AddRange(other.Selections);
            // UsedDetails has no initializer, so it must be set on both results before Merge, or
            // UnionWith fails.
            UsedDetails.UnionWith(other.UsedDetails);
        }

        public readonly List<PlaceForDetail> Places = new List<PlaceForDetail>();

        public readonly Dictionary<AlternativeNode, AlternativeVariant> Selections = new Dictionary<AlternativeNode, AlternativeVariant>();
        public HashSet<BaseRealToirObject> UsedDetails;
    }
}
