/*
 * A standard detail paired with its standard placement, as GetAllSubDetails returns them.
 */
namespace Dalritor.Toir.Interfaces.Entity
{    
    public interface IStandardDetailWithPlacement
    {
        IStandardDetailWithMethods StandardDetail { get; }

        IStandardPlacement StandardPlacement { get; }
    }
}
