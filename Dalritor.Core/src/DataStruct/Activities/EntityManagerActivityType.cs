/*
 * Kinds of entity manager activity, passed to ISavableObject.OnAfterSave.
 */
namespace Dalritor.Core.DataStruct.Activities
{
    public enum EntityManagerActivityType
    {
        Add,
        Edit,
        Delete,
        Refresh,
        RefreshCalculated
    }
}
