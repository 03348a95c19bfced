/*
 * Returns the owning object, typed only as object.
 */
namespace Dalritor.Core.DataStruct
{
    public interface IOwnerProvider
    {
        object GetOwner();
    }
}
