/*
 * Gives access to the object's associated SelectableEntity instance.
 */
namespace Dalritor.Core.DataStruct
{
    public interface ISelectableEntity
    {        
        SelectableEntity SelectableEntity { get; }
    }
}
