/*
 * Allows the integer id of an entity member to be set.
 */
namespace Dalritor.Core.DataStruct
{
    public interface IEntityMemberExpando
    {
        void SetId(int id);
    }
}
