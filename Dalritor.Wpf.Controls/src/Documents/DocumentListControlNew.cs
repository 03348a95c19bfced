/*
 * Dockable grid that lists the documents linked to the entities currently selected elsewhere. The
 * constructor binds the grid to the model's "Document" entity type and its default list view, then
 * subscribes to the current-data service. Each accepted notification builds a filtered repository
 * and a new view model, which becomes the DataContext. The subscription is released by OnCompleted
 * or Dispose.
 */
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Module;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Module;
using System;
using Dalritor.Core.Common.Interfaces;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.Documents
{
    [DataPresenterControl(10, "DocumentControl_Wpf", "DocumentListControl")]
    // ReSharper disable once RedundantExtendsListEntry
    public class DocumentListControlNew : EntitiesGrid, ISingletonView, IObserver<CurrentDataObject>, IDisposable
    {
        public EntityType DocumentEntityType { get; }
        public ListViewSettings DocumentListViewSettings { get; }
        private readonly IEntityManager _entityManager;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private IDisposable _unsubscriber;
        private readonly IListViewSettingsService _listViewSettingsService;


        public DocumentListControlNew(IDataStructService dataStructService,
            ICurrentDataService currentDataService, IEntityManager entityManager, IEntitiesGridFactory entitiesGridFactory,
            IListViewSettingsService listViewSettingsService)
        {
            _entityManager = entityManager;
            _entitiesGridFactory = entitiesGridFactory;
            _listViewSettingsService = listViewSettingsService;

            InitializeComponent();
            
            MainEntitiesGridControl.GridCaption = PresenterCaption;
            // The same "Document" entity type also drives the default list view settings loaded
            // below.
            MainEntitiesGridControl.EntityType = DocumentEntityType = dataStructService.GetModel().GetEntityType("Document");

            DocumentListViewSettings = _listViewSettingsService.GetDefaultSettings(DocumentEntityType, true, false);
            MainEntitiesGridControl.CurrentListView = DocumentListViewSettings.View;
            _unsubscriber = currentDataService.Subscribe(this);
        }


        public string PresenterCaption => GetType().GetCustomAttribute<DataPresenterControlAttribute>(false).Caption;
        
        public void OnNext(CurrentDataObject value)
        {
            // While hidden the control ignores updates and keeps its previous list until a
            // notification arrives while it is visible.
            if (!IsVisible)
                return;

            // Selections that carry a document context are skipped, so picking documents does not
            // reload this list.
            if (value == null || value.DocumentContext != null)
                return;
            
            if (value.GetLoadedEntities() != null)
            {
                // One equality is ORed in per loaded entity; for entities A and B the filter
                // becomes Empty OR RelObject_ID = A OR RelObject_ID = B, matching documents
                // attached to either.
                Expression filter = Expression.Empty;
                foreach (var entity in value.GetLoadedEntities())
                {
                    filter = filter.Or(Expression.Equal(Expression.EntityProperty("RelObject_ID"), entity));
                }
                // With no loaded entities nothing changes and the previous DataContext stays in
                // place.
                if (value.GetLoadedEntities().Any())
                {
                    // The settings callback puts the built filter on the repository, so only the
                    // related documents are loaded.
                    var entityRepository = new DbEntitiesRepository<IEntity>(DocumentEntityType, DocumentListViewSettings, _entityManager,
                        s =>
                        {
                            s.Filter = filter;
                        });
                    // The loaded entities are passed on as related entities, which the view model
                    // pairs with the selected documents.
                    var viewModel = _entitiesGridFactory.CreateDocumentListControlViewModel(entityRepository, value.GetLoadedEntities());
                    DataContext = viewModel;
                }
            }
        }

        public void OnError(Exception error)
        {
            
        }

        public void OnCompleted()
        {
            // The subscription is nulled as well, so a later Dispose has nothing left to release.
            _unsubscriber.Dispose();
            _unsubscriber = null;
        }

        #region Dispose Support

        public void Dispose()
        {
            _unsubscriber?.Dispose();
        }

        #endregion
    }         
}
