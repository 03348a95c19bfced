/*
 * Gives an object a string Key that identifies it.
 */
namespace Dalritor.Core.Common.Interfaces
{
    public interface IUniqueIdentifiableObject
    {
        string Key { get; }
    }
}
