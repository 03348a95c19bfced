/*
 * Enumerates four activities: add or remove a reference, save or delete a view.
 */
namespace Dalritor.Core.DataStruct.Activities
{
    public enum ModelViewManagerActivityType
    {
        AddReference,
        RemoveReference,
        SaveView,
        DeleteView
    }

}
