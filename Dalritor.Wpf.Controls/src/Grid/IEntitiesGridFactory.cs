/*
 * Declares how grids of entities and their view models are built: from an array held by a parent
 * entity, from a repository, or from a plain sequence with an entity type or list view settings.
 * Members returning FrameworkElement, UIElement or EntitiesGrid give a control; the others give
 * only a view model for a grid set up elsewhere.
 */
using System.Collections.Generic;
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Documents;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// Creates entity grids and their view models.
    /// </summary>
    public interface IEntitiesGridFactory
    {
        /// <summary>
        /// Takes the array with the entity that owns it, the property it sits in and the property
        /// to display, plus the entity command factory to use.
        /// </summary>
        FrameworkElement CreateGridForArray(IArrayType<IEntity> array, ListViewSettings listViewSettings,
            IEntity parentEntity, IRuntimePropertyInfo displayProperty, IRuntimePropertyInfo parentProperty, IRefreshableControl parentControl, IEntityCommandFactory entityCommandFactory);

        FrameworkElement CreateGridWithDataStore(IEntitiesRepository<IEntity> entities, IRefreshableControl parentControl);

        /// <summary>
        /// Unlike the other members, this one takes a view model that is already built and returns
        /// the concrete EntitiesGrid type.
        /// </summary>
        EntitiesGrid CreateStandardGrid(IEntitiesRepository<IEntity> entities, BaseEntitiesGridViewModel entitiesGridViewModel);

        /// <summary>
        /// Overload without isAsync and loadImmediately; the implementation chooses those values.
        /// </summary>
        UIElement CreateGridWithAsyncDataStore(IEntitiesRepository<IEntity> entities, IRefreshableControl parentControl);

        UIElement CreateGridWithAsyncDataStore(IEntitiesRepository<IEntity> entities, bool isAsync,
            bool loadImmediately, IRefreshableControl parentControl);

        /// <summary>
        /// Overload without loadImmediately; the implementation chooses that value.
        /// </summary>
        EntitiesGridViewModel CreateEntitiesGridViewModel(IEnumerable<IEntity> entities, EntityType entityType,
            IRefreshableControl parentControl);

        EntitiesGridViewModel CreateEntitiesGridViewModel(IEnumerable<IEntity> entities, EntityType entityType,
            bool loadImmediately, IRefreshableControl parentControl);

        EntitiesGridViewModel CreateEntitiesGridViewModel(IEnumerable<IEntity> entities, ListViewSettings listViewSettings,
            bool loadImmediately, bool isAsync);

        /// <summary>
        /// parentProperty and parentControl are optional and default to null.
        /// </summary>
        EntitiesGridViewModel CreateEntitiesGridViewModel(IEntitiesRepository<IEntity> entities, bool isAsync,
            bool loadImmediately, IRuntimePropertyInfo displayProperty, IRuntimePropertyInfo parentProperty = null, IRefreshableControl parentControl = null);

        SimpleEntitiesGridViewModel CreateSimpleEntitiesGridViewModel(IEntitiesRepository<IEntity> entities, bool isAsync,
            bool loadImmediately, IRuntimePropertyInfo displayProperty, IRuntimePropertyInfo parentProperty,
            IRefreshableControl parentControl);

        /// <summary>
        /// Builds a document list view model from a repository together with a sequence of related
        /// entities.
        /// </summary>
        DocumentListControlViewModel CreateDocumentListControlViewModel(
            IEntitiesRepository<IEntity> entities, IEnumerable<IEntity> relatedEntities);
    }
}
