/*
 * Write access for entities: assigning the UID and copying values from another entity.
 */
namespace Dalritor.Core.DataStruct
{
	public interface IEntityExpando
	{
        /// <summary>
        /// Устанавливает идентификатор сущности
        /// </summary>
        void SetUID(Common.IUniqueIdentifier uid);

        void CopyFrom(IEntity source, bool copyEmptyValues = true);
    }
}
