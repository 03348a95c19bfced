using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.StandardEntities;

namespace Dalritor.Wpf.Controls.Controls
{
	/// <summary>
	/// Saves and deletes entities with user interface feedback.
	/// </summary>
	public interface IUIEntityManager
    {
		IEntityManager EntityManager { get; }
		/// <summary>
		/// Returns the identifier of the saved entity; refreshAfterSave reloads it after saving.
		/// </summary>
		IUniqueIdentifier SaveEntity(IEntity entity, bool refreshAfterSave = false);
		/// <summary>
		/// The user may cancel a long save unless enableUserCancelation is false.
		/// </summary>
		IEnumerable<IUniqueIdentifier> SaveEntities(IEnumerable<IEntity> entities, bool enableUserCancelation = true, bool refreshAfterSave = false, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null);
		/// <summary>
		/// Удаляет объект в базе
		/// </summary>
		/// <param name="entity">удаляемый объект</param>
		/// <param name="refreshSaveCalculatedPropertiesEntities">список объектов для сохранения вычисляемых свойств</param>
		/// <returns>Если объект удален, либо был удален ранее (или не существовал), то возврадает true</returns>
		bool DeleteEntity(IEntity entity, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true);

		/// <summary>
		/// Returns whether all entities were deleted; runBeforeDelete controls the pre-delete step.
		/// </summary>
		bool DeleteEntities(IEnumerable<IEntity> entities, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true);
		/// <summary>
		/// Удаляет все объекты заданного типа
		/// </summary>
		void DeleteEntities(EntityType entityType);

		/// <summary>
		/// Runs the deletion operation; handled tells whether it was dealt with by this manager.
		/// </summary>
		bool DeleteEntities(System.Func<bool> deleteOperation, out bool handled);
        /// <summary>
        /// Runs the read and returns fallbackResult if it fails, so callers get a value either way.
        /// </summary>
        TResult GetEntities<TResult>(System.Func<TResult> operation, TResult fallbackResult);
        /// <summary>
        /// As above, also returning the error text through errorMessage.
        /// </summary>
        TResult GetEntities<TResult>(System.Func<TResult> operation, TResult fallbackResult, out string errorMessage);
    }
}
