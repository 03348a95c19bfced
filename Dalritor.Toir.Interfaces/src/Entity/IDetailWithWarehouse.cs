/*
 * Pairs a detail with the warehouse it is linked to.
 */
namespace Dalritor.Toir.Interfaces.Entity
{
    public interface IDetailWithWarehouse
    {
        IDetail Detail { get; }

        IWarehouse Warehouse { get; }
    }
}
