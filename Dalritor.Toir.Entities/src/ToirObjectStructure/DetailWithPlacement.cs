/*
 * Bundles a required detail object with an optional date and placement. The values are fixed at
 * construction and exposed read-only, and Cast re-wraps them under a more derived detail type.
 */
using System;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class DetailWithPlacement<TDetail> where TDetail : BaseRealToirObject
    {
        private readonly TDetail _detail;
        private readonly DateTime? _dateTime;
        private readonly IncludedInToirObjectStructure _placement;

        public DetailWithPlacement(TDetail detail, DateTime? dateTime, IncludedInToirObjectStructure placement)
        {
            // Only detail is checked, so dateTime and placement may be null.
            if (detail == null)
            {
                throw new ArgumentNullException("detail");
            }

            _detail = detail;
            _dateTime = dateTime;
            _placement = placement;
        }

        public DetailWithPlacement<TTargetDetail> Cast<TTargetDetail>() where TTargetDetail : TDetail
        {
            // This throws InvalidCastException if the detail is not a TTargetDetail, and the new
            // wrapper holds the same detail instance.
            return new DetailWithPlacement<TTargetDetail>((TTargetDetail)this.Detail, this.DateTime, this.Placement);
        }

        public TDetail Detail { get { return _detail; } }
        public IncludedInToirObjectStructure Placement { get { return _placement; } }

        public DateTime? DateTime { get { return _dateTime; } }
    }
}
