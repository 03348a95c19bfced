/*
 * Returns the EntityType describing the implementing object.
 */
namespace Dalritor.Core.DataStruct
{
    public interface IEntityTypeProvider
    {
        EntityType GetEntityType();
    }
}
