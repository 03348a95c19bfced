/*
 * Shows the entities of an array as a grid of EntityViewModel rows. At construction the repository
 * reads the database for every entity type that is not an additional one. On Refresh it reads the
 * database only when refreshFromDb asks for it as well; otherwise it wraps the in-memory array
 * together with the parent entity. ItemsSource is created once and later only has its contents
 * replaced, so a view bound to it keeps the same list. GetCurrentDataObject hands the current
 * repository, the selection and the array to commands as an ArrayDataContext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// ArrayGridViewModel
    /// </summary>
    public class ArrayGridViewModel : BaseEntitiesGridViewModel
    {
        private readonly IRuntimePropertyInfo _displayProperty;

        private readonly IEntity _parentEntity;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly IRuntimePropertyInfo _parentProperty;


        /// <summary>
        /// ArrayGridViewModel
        /// </summary>
        /// <param name="array"></param>
        /// <param name="displayProperty"></param>
        /// <param name="listViewSettings"></param>
        /// <param name="parentProperty"></param>
        /// <param name="parentControl"></param>
        /// <param name="parentEntity"></param>
        /// <param name="contextMenuService"></param>
        /// <param name="securityService"></param>
        /// <param name="entityRepositoryFactory"></param>
        /// <param name="appCommandProvider"></param>
        /// <param name="uiApplicationService"></param>
        /// <param name="configurationService"></param>
        public ArrayGridViewModel(IArrayType<IEntity> array, IRuntimePropertyInfo displayProperty, ListViewSettings listViewSettings, IRuntimePropertyInfo parentProperty,
            IRefreshableControl parentControl, IEntity parentEntity, IWpfContextMenuService contextMenuService, ISecurityService securityService,
            IEntityRepositoryFactory entityRepositoryFactory, IAppCommandProvider appCommandProvider, IUIApplicationService uiApplicationService, IConfigurationService configurationService)
            : base(CreateNewRepository(!array.EntityType.IsAdditionalEntityType(), array, listViewSettings, parentEntity, entityRepositoryFactory), parentControl, securityService,
                appCommandProvider, contextMenuService, uiApplicationService, configurationService)
        {
            Array = array;
            _displayProperty = displayProperty;
            _parentEntity = parentEntity;
            _entityRepositoryFactory = entityRepositoryFactory;
            ListViewSettings = listViewSettings;
            // An explicit parentProperty wins. Otherwise the value comes from the list view's
            // parent property, and a null anywhere along that chain leaves it null.
            _parentProperty = parentProperty ?? listViewSettings?.View?.ParentPropertyInfo?.GetFinalPropertyInfo();            
            ItemsSource = new ObservableList<EntityViewModel>(EntityRepository.GetEntitiesWithExtendedData().Select(e => new EntityViewModel(e, displayProperty, _parentProperty)));
        }

        /// <inheritdoc />
        public override IList<EntityViewModel> ItemsSource { get; }

        /// <inheritdoc />
        public override bool IsLoading { get; set; }

        /// <inheritdoc />
        public override void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            // Deleted entities are dropped from the array before the repository is rebuilt. ToList
            // takes a snapshot first, because removing from Array while enumerating it directly
            // would change the sequence being iterated.
            foreach (var item in Array.Where(it => it.IsDeleted).ToList())
                Array.Remove(item);

            // For example, RefreshFormDb.No gives a list repository over the array. Any other
            // value gives a database repository, unless the entity type is additional, in which
            // case the instance overload turns fromDb off.
            EntityRepository = CreateNewRepository(refreshFromDb != RefreshFormDb.No);
            ((ObservableList<EntityViewModel>)ItemsSource).ReplaceContents(EntityRepository.GetEntitiesWithExtendedData().Select(e => new EntityViewModel(e, _displayProperty, _parentProperty)));
            // The parent is refreshed after this grid has rebuilt its rows, with the same flags.
            if (refreshParent)
                ParentRefreshAction?.Invoke(refreshParent, refreshFromDb);
        }

        /// <inheritdoc />
        public override ListViewSettings ListViewSettings { get; }

        /// <inheritdoc />
        public override EntityType EntityType => Array.OwnerProperty.GetDataType();

        /// <inheritdoc />
        public IArrayType<IEntity> Array { get; }

        /// <inheritdoc />
        public override CurrentDataObject GetCurrentDataObject()
        {
            var currentRepo = EntityRepository;
            // Null entries are skipped. If SelectedItems is null, the data context gets null
            // rather than an empty sequence. The query is deferred, so it runs when the context
            // enumerates it.
            var selectedItems = SelectedItems?.Where(i => i != null).Select(i => i.Entity);

            return new CurrentDataObject(new ArrayDataContext(currentRepo, selectedItems, Array) { IsReadOnly = IsReadOnly });
        }

        /// <summary>
        /// This instance overload serves Refresh. It reads fields that the constructor assigns, so
        /// it only works after construction, while the base constructor call has to use the static
        /// overload.
        /// </summary>
        private IEntitiesRepository<IEntity> CreateNewRepository(bool fromDb)
        {
            return CreateNewRepository(fromDb && !Array.EntityType.IsAdditionalEntityType(), Array, ListViewSettings, _parentEntity, _entityRepositoryFactory);
        }

        private static IEntitiesRepository<IEntity> CreateNewRepository(bool fromDb, IArrayType<IEntity> array, ListViewSettings listViewSettings, IEntity parentEntity, IEntityRepositoryFactory entityRepositoryFactory)
        {
            // A list repository is built over the array and the parent entity; a database
            // repository gets only the array and the list view settings.
            return !fromDb ? entityRepositoryFactory.GetListEntitiesRepository<IEntity>(array, listViewSettings, parentEntity) : entityRepositoryFactory.GetDbEntitiesRepository<IEntity>(array, listViewSettings);
        }



    }
}
