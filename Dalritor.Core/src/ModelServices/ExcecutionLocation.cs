/*
 * Lists three execution places with explicit values 0, 1 and 2, so stored numbers stay fixed if
 * members are reordered.
 */
namespace Dalritor.Core.ModelServices
{
    public enum ExcecutionLocation
    {
        Client = 0,
        Service = 1,
        Composite = 2
    }
}
