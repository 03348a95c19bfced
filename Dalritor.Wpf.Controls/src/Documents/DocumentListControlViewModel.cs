/*
 * Grid view model for the document list that remembers the entities the documents were loaded for.
 * When asked for the current data object, it reports the selected documents together with those
 * related entities in a document context.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.Documents
{
    public class DocumentListControlViewModel : EntitiesGridViewModel
    {
        private readonly IEnumerable<IEntity> _relatedEntities;

        public DocumentListControlViewModel(IEntitiesRepository<IEntity> entityRepository,
            IEnumerable<IEntity> relatedEntities, ISqlAdapter sqlAdapter,
            IExpressionEvaluator expressionEvaluator, IWpfContextMenuService contextMenuService, 
            IConfigurationService configurationService, IUIApplicationService uiApplicationService, ISecurityService securityService,
            IAppCommandProvider appCommandProvider, IEntitiesGridFactory entitiesGridFactory, IEntityRepositoryFactory entityRepositoryFactory,
            IUIEntityManager uiEntityManager)
            : base(entityRepository, true, true, 
                  EntityTypeHelper.GetPresentationProperty(entityRepository.Settings.CollectionItemEntityType),
                  null, null, 
                  sqlAdapter, expressionEvaluator, contextMenuService, configurationService, uiApplicationService, securityService, appCommandProvider,
                  entitiesGridFactory, entityRepositoryFactory, uiEntityManager)
        {
            // These are the entities whose selection produced this list; they are used only by
            // GetCurrentDataObject.
            _relatedEntities = relatedEntities;
        }

        public override CurrentDataObject GetCurrentDataObject()
        {
            // Null rows are dropped and each row's entity is cast to DocumentEntity. The cast is
            // lazy, so a non-document entity fails only when the sequence is enumerated. If
            // SelectedItems is null, null is passed on.
            var standardEntities = SelectedItems?.Where(e => e != null).Select(e => e.Entity).Cast<DocumentEntity>();

            var documentContext = new DocumentDataContext(_relatedEntities, standardEntities);

            return new CurrentDataObject(documentContext);
        }
    }
}
