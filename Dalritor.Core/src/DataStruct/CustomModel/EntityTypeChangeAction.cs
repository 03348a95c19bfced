/*
 * Kinds of change to an entity type: add, modify or remove.
 */
namespace Dalritor.Core.DataStruct.CustomModel
{
    public enum EntityTypeChangeAction
    {
        Add,
        Modify,
        Remove
    }
}
