/*
 * Covariant link to a wrapped object: LinkedObject returns T, and out T allows widening.
 */
namespace Dalritor.Core.Common.Interfaces.GenericObjectLink
{
    public interface IObjectLink<out T>
    {
        T LinkedObject { get; }
    }
}
