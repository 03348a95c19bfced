namespace Dalritor.Wpf.Controls.Controls
{
    using System;
    using System.Collections.Generic;
    using Dalritor.Common.Resource.Properties;
    using Dalritor.Core.Common;
    using Dalritor.Core.Components;
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.Exceptions;
    using Dalritor.Core.DataStruct.ModelEntityManager;
    using Dalritor.Core.QueryBuilder;
    using Dalritor.Core.Security;

    /// <summary>
    /// UI class to work with <see cref="IEntityManager"/>.
    /// </summary>
    public class UIEntityManager : IUIEntityManager
    {
        /// <summary>
        /// UI service.
        /// </summary>
        private readonly IUIApplicationService _uiService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UIEntityManager"/> class.
        /// </summary>
        /// <param name="entityManager">The instance of <see cref="IEntityManager"/>.</param>
        /// <param name="uiService">The instance of API to interact with UI.</param>
        public UIEntityManager(IEntityManager entityManager, IUIApplicationService uiService)
        {
            EntityManager = entityManager;
            _uiService = uiService;
        }

        /// <inheritdoc/>
        public IEntityManager EntityManager { get; }

        /// <summary>
        /// Save the specified entity.
        /// </summary>
        /// <param name="entity">The entity to save.</param>
        /// <param name="refreshAfterSave">Inform need refresh in later read transaction.</param>
        /// <returns>Return saved entity.</returns>
        public IUniqueIdentifier SaveEntity(IEntity entity, bool refreshAfterSave = false)
        {
            // Returns null instead of throwing when the save fails for a reason the user was
            // already shown.
            return InternalSave(() => EntityManager.SaveEntity(entity, refreshAfterSave));
        }

        /// <summary>
        /// Save the specified entities.
        /// </summary>
        /// <param name="entities">The entities to save.</param>
        /// <param name="enableUserCancelation">If value set to true - provider can leave save during anyone event waiting user action.</param>
        /// <param name="refreshAfterSave">Inform need refresh in later read transaction.</param>
        /// <param name="refreshSaveCalculatedPropertiesEntities">Entities to calculate properties on save.</param>
        /// <returns>Return identifiers for saved entities.</returns>
        public IEnumerable<IUniqueIdentifier> SaveEntities(IEnumerable<IEntity> entities, bool enableUserCancelation = true, bool refreshAfterSave = false, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null)
        {
            return InternalSave(() => EntityManager.SaveEntities(entities, enableUserCancelation, refreshAfterSave, refreshSaveCalculatedPropertiesEntities));
        }

        /// <summary>
        /// Delete entity by identifier.
        /// </summary>
        /// <param name="entity">The entity to delete.</param>
        /// <param name="refreshSaveCalculatedPropertiesEntities">Entities to recalculate properties on save.</param>
        /// <param name="runBeforeDelete">Should call BeforeDelete for entity inside current transaction.</param>
        public bool DeleteEntity(IEntity entity, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true)
        {
            // The handled flag is discarded; callers that need to tell a shown error apart from a
            // plain false result use the Func overload.
            return InternalDelete(() => EntityManager.DeleteEntity(entity, refreshSaveCalculatedPropertiesEntities, runBeforeDelete), out bool handled);
        }

        /// <summary>
        /// Delete entities.
        /// </summary>
        /// <param name="entities">The entities to delete.</param>
        /// <param name="refreshSaveCalculatedPropertiesEntities">Entities to recalculate properties on save.</param>
        /// <param name="runBeforeDelete">Should call BeforeDelete for entity inside current transaction.</param>
        public bool DeleteEntities(IEnumerable<IEntity> entities, IEnumerable<IEntity> refreshSaveCalculatedPropertiesEntities = null, bool runBeforeDelete = true)
        {
            return InternalDelete(() => EntityManager.DeleteEntities(entities, refreshSaveCalculatedPropertiesEntities, runBeforeDelete), out bool handled);
        }

        ///<inheritdoc />
        public void DeleteEntities(EntityType entityType)
        {
            // The lambda returns true so that this void operation fits InternalDelete; any error
            // it handles is shown and then ignored.
            InternalDelete(() =>
            {
                EntityManager.DeleteEntities(entityType);
                return true;
            }, out bool handled);
        }

        /// <summary>
        /// Deletes entities with the specified operation.
        /// </summary>
        /// <param name="deleteOperation">The delete operation.</param>
        /// <param name="handled">Error handled inside function.</param>
        /// <returns>True, if operation succeeded. False if an exception occurs while perform delete operation with a message on UI.</returns>
        public bool DeleteEntities(Func<bool> deleteOperation, out bool handled)
        {
            return InternalDelete(deleteOperation, out handled);
        }

        /// <summary>
        /// Internal save operation with handling errors.
        /// </summary>
        /// <typeparam name="TResult">Operation result.</typeparam>
        /// <param name="saveOperation">The save operation.</param>
        /// <returns>The operation result.</returns>
        private TResult InternalSave<TResult>(Func<TResult> saveOperation)
            where TResult : class
        {
            // Only duplicate-key, cancelled-save and security errors become a message and a null
            // result; any other exception propagates to the caller.
            try
            {
                return saveOperation();
            }
            catch (EntityManagerDuplicateKeyException exception)
            {
                _uiService.ShowMessage(exception.Message, Resources.Messages_UnableToSave);
            }
            catch (CancelSaveEntityException exception)
            {
                _uiService.ShowMessage(exception.Message, Resources.Messages_UnableToSave);
            }
            catch (SecurityException exception)
            {
                _uiService.ShowMessage(exception.Message, Resources.Messages_UnableToSave);
            }

            // Reached only after a handled exception, so a null result means the user has already
            // seen why the save failed.
            return null;
        }

        /// <summary>
        /// Internal delete operation with handling errors.
        /// </summary>
        /// <param name="deleteOperation">The delete operation.</param>
        /// <param name="handled">Error handled inside function.</param>
        /// <returns>True, if operation succeeded. False if an exception occurs while perform delete operation with a message on UI.</returns>
        private bool InternalDelete(Func<bool> deleteOperation, out bool handled)
        {
            // Stays false when the operation itself returns false or completes, so true means a
            // message was shown.
            handled = false;
            try
            {
                // Other exception types are not caught here and reach the caller with handled
                // still false.
                return deleteOperation();
            }
            catch (CancelDeleteEntityException exception)
            {
                _uiService.ShowMessage(exception.Message, Resources.Messages_UnableToDelete);
                handled = true;

                return false;
            }
            catch (RestrictionDeletePolicyViolation exception)
            {
                _uiService.ShowMessage(exception.Message, Resources.Messages_UnableToDelete);
                handled = true;

                return false;
            }
            catch (SecurityException exception)
            {
                _uiService.ShowMessage(exception.Message, Resources.Messages_UnableToDelete);
                handled = true;

                return false;
            }
        }

        /// <inheritdoc />
        public TResult GetEntities<TResult>(Func<TResult> operation, TResult fallbackResult)
        {
            return GetEntities(operation, fallbackResult, out string errorMessage);
        }

        /// <inheritdoc />
        public TResult GetEntities<TResult>(Func<TResult> operation, TResult fallbackResult, out string errorMessage)
        {
            // errorMessage stays null on success, and also when the operation returns normally
            // with the fallback value.
            errorMessage = null;
            try
            {
                return operation();
            }
            catch (ModelStorageException e)
            {
                errorMessage = e.Message;
                _uiService.ShowError(errorMessage);
                return fallbackResult;
            }
            catch (ArgumentException e)
            {
                errorMessage = e.Message;
                _uiService.ShowError(errorMessage);
                return fallbackResult;
            }
        }
    }
}
