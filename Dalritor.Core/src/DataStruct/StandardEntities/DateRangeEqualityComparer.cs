/*
 * Compares date ranges by value. Two ranges match when their start dates match and their end dates
 * match, and a missing date matches only another missing date. The hash combines whichever dates
 * are present, so ranges with the same dates get the same hash.
 */
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct.StandardEntities
{
    public class DateRangeEqualityComparer : IEqualityComparer<DateRangeEntity>
    {
        #region IEqualityComparer<DateRangeEntity> Members

        public bool Equals( DateRangeEntity x, DateRangeEntity y )
        {
            // The same reference, including both arguments being null, is equal before any date is
            // read.
            if( ReferenceEquals( x, y ) )
                return true;
            if( x == null || y == null )
                return false;
            var startsEqual = false;
            // When both start dates are missing, startsEqual becomes true, and neither branch
            // below changes it.
            if( !x.StartDate.HasValue ) {
                if( !y.StartDate.HasValue )
                    startsEqual = true;
            }
            if( x.StartDate.HasValue )
                startsEqual = x.StartDate.Equals( y.StartDate );
            else if( y.StartDate.HasValue )
                startsEqual = y.StartDate.Equals( x.StartDate );
            var endsEqual = false;
            if( !x.EndDate.HasValue ) {
                if( !y.EndDate.HasValue )
                    endsEqual = true;
            }
            if( x.EndDate.HasValue )
                endsEqual = x.EndDate.Equals( y.EndDate );
            else if( y.StartDate.HasValue )
                endsEqual = y.EndDate.Equals( x.EndDate );
            return startsEqual && endsEqual;
        }

        public int GetHashCode( DateRangeEntity obj )
        {
            // XOR of the two hashes; a range whose start and end are the same date gives 0, the
            // same as a range with no dates.
            if( obj.StartDate.HasValue && obj.EndDate.HasValue )
                return obj.StartDate.Value.GetHashCode() ^ obj.EndDate.Value.GetHashCode();
            if( obj.StartDate.HasValue )
                return obj.StartDate.Value.GetHashCode();
            if( obj.EndDate.HasValue )
                return obj.EndDate.Value.GetHashCode();
            return 0;
        }

        #endregion
    }
}
