/*
 * Read-only duration split into six int parts, from Years down to Seconds; no total is exposed.
 */
namespace Dalritor.Core.DataStruct.StandardEntities {
    public interface IDuration {
        int Years { get; }
        int Months { get; }
        int Days { get; }
        int Hours { get; }
        int Minutes { get; }
        int Seconds { get; }
    }
}
