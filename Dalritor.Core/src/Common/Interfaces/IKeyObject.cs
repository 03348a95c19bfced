/*
 * Lets any implementing object expose one read-only string Key.
 */
namespace Dalritor.Core.Common.Interfaces
{
    public interface IKeyObject
    {
        string Key { get; }
    }
}
