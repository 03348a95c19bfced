/*
 * Hands out a resource context for a given planning object.
 */
namespace Dalritor.Toir.Algorithms.Plan
{
    public interface IResourceManager
    {
        IResourceManagerContext GetContext(IPlanningObject planningObject);
    }
}
