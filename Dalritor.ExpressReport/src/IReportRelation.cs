/*
 * Declares a single read-write relation name for report relation implementers.
 */
namespace Dalritor.ExpressReport {
    public interface IReportRelation {
        string RelationName { get; set; }
    }
}
