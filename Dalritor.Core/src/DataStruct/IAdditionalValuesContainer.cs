/*
 * Looks up a named extra value for the object with the given unique id.
 */
namespace Dalritor.Core.DataStruct
{
    public interface IAdditionalValuesContainer
    {
        object GetAdditionalValue(Common.IUniqueIdentifier objectId, string valueName);
    }
}
