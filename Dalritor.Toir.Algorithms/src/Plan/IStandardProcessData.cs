/*
 * A standard process reduced to a single read-only Class string.
 */
namespace Dalritor.Toir.Algorithms.Plan
{
    public interface IStandardProcessData
    {
        string Class { get; }
    }
}
