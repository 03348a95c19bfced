/*
 * Provides a runtime list viewer for the historical working-time data of the object held as the
 * repository's container. CreateView takes the counters and historical working time from that
 * object, wraps them in a ShowHistoricalWorkingTimeViewModel together with the stored services and
 * hosts it in a ShowHistoricalWorkingTimeControl. The design-time view uses a view model built
 * from the services alone.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.CustomGrids;

namespace Dalritor.Toir.Controls.CustomGrids.ShowHistoricalWorkingTimeRuntimeViewer
{
    [DisplayName("Просмотр исторических данных")]
    public class ShowHistoricalWorkingTimeRuntimeViewer : BaseRuntimeListViewer
	{
        private readonly IWpfContextMenuService _contextMenuService;
        private readonly IDataStructService _dataStructService;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly ISecurityService _securityService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IConfigurationService _configurationService;

        /// <summary>
        /// The services are only stored here, to be passed on to the view models built later.
        /// </summary>
        public ShowHistoricalWorkingTimeRuntimeViewer(IEntityManager entityManager, IWpfContextMenuService contextMenuService, IDataStructService dataStructService, IEntityRepositoryFactory entityRepositoryFactory, ISecurityService securityService, IUIApplicationService uiApplicationService, IConfigurationService configurationService) : base(entityManager)
		{
            _contextMenuService = contextMenuService;
            _dataStructService = dataStructService;
			_entityRepositoryFactory = entityRepositoryFactory;
            _securityService = securityService;
            _uiApplicationService = uiApplicationService;
            _configurationService = configurationService;
        }

		protected override FrameworkElement CreateView(IEntitiesRepository<IEntity> entitiesRepository, bool isAsync, bool loadImmediately)
		{
			// The control id starts as the type name, and the object's UID is appended below, so
			// each object gets its own id; without a matching container all views share the bare
			// type name.
			var controlId = GetType().ToString();
            // Any other container type, or no container, leaves the sequences empty and the title
            // ending in "Unknown".
            var realToirObject = entitiesRepository.Settings.Container as BaseRealToirObject;
            IEnumerable<ICounter> counters = Enumerable.Empty<ICounter>();
            IEnumerable<ICalculatedCounterTotalValue> historicalWorkingTime = Enumerable.Empty<ICalculatedCounterTotalValue>();
            var titleSecondPart = "Unknown";
            if (realToirObject != null)
            {
                counters = realToirObject.GetCounters(false);
                historicalWorkingTime = realToirObject.GetHistoricalWorkingTime();
                titleSecondPart = realToirObject.ToString();
                controlId += realToirObject.UID;
            }
            var viewModel = new ShowHistoricalWorkingTimeViewModel(counters, historicalWorkingTime, _contextMenuService, _dataStructService, _entityRepositoryFactory, _securityService, _uiApplicationService, _configurationService)
            {
                Title = string.Format("Исторические данные о наработках {0}", titleSecondPart),
            };
			return new ShowHistoricalWorkingTimeControl
			{
				DataContext = viewModel,
				ControlId = controlId,
				ControlTitle = viewModel.Title
			};
        }

        protected override FrameworkElement CreateDesignTimeDummyView()
		{
            // No counters or historical data are passed here, so the design-time control shows
            // only an empty view model.
            var viewModel = new ShowHistoricalWorkingTimeViewModel(_contextMenuService, _dataStructService, _entityRepositoryFactory, _securityService, _uiApplicationService, _configurationService);
            return new ShowHistoricalWorkingTimeControl
			{
				DataContext = viewModel
			};
		}

	}
}
