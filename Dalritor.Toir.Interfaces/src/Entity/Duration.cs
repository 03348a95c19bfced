/*
 * Settable holder for the IDuration parts; DurationHelper.AddDuration applies them from years down
 * to seconds.
 */
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Toir.Interfaces.Entity
{
    public class Duration: IDuration
    {
        public int Years { get; set; }

        public int Months { get; set; }

        public int Days { get; set; }

        public int Hours { get; set; }

        public int Minutes { get; set; }

        public int Seconds { get; set; }
    }
}
