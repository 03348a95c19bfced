/*
 * Plugs the structure-elements list into the runtime list-viewer framework. When the host asks for
 * a view over an entity repository, the controller turns the repository into models and each model
 * is wrapped as a row view model. The same models go back to the controller to get the counter
 * kinds offered for selection. The list view model and the control are then created, with the
 * control identified and titled after the repository's container. A design-time view over empty
 * data is provided as well.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Controllers.BaseElementOfRealToirObjectStructureList;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.CustomGrids;

namespace Dalritor.Toir.Controls.CustomGrids.BaseElementOfRealToirObjectStructureListViewer
{
    /// <summary>
    /// Вьюер списка элементов структуры с наработками и остатками ресурсов.
    /// </summary>
    [DisplayName("Наработки и остатки элементов структуры")]
    public class BaseElementOfRealToirObjectStructureListViewer : BaseRuntimeListViewer
    {
        private readonly IBaseElementOfRealToirObjectStructureListController _controller;

        public BaseElementOfRealToirObjectStructureListViewer(
            IUIApplicationService uiApplicationService,
            IEntityManager entityManager,
            IBaseElementOfRealToirObjectStructureListController controller,
            IWpfContextMenuService contextMenuService,
            IAppCommandService appCommandService,
            ISecurityService securityService,
            IConfigurationService configurationService) : base(entityManager)
        {
            _controller = controller;
        }

        /// <summary>
        /// Builds one row per element and counter kind of the repository's elements, and the list
        /// of the counter kinds found in them.
        /// </summary>
        protected override FrameworkElement CreateView(IEntitiesRepository<IEntity> entitiesRepository, bool isAsync, bool loadImmediately)
        {
            // The models are materialized once, so the same instances feed both the row view
            // models and GetCountersSource, and the controller's result is not enumerated twice.
            var models = _controller.GetModels(entitiesRepository).ToArray();
            // The container is appended by string concatenation, so its ToString text ends the
            // title; a null container leaves only the prefix.
            var title = "Наработки и остатки " + entitiesRepository.Settings.Container;
            var viewModel = new BaseElementOfRealToirObjectStructureListViewModel(
                models.Select(model => new BaseElementOfRealToirObjectStructureViewModel(model)),
                _controller.GetCountersSource(models),
                title);

            return new BaseElementOfRealToirObjectStructureListControl
            {
                DataContext = viewModel,
                ControlId = GetType() + (entitiesRepository.Settings.Container as IEntity)?.UID?.ToString(),
                ControlTitle = viewModel.Title
            };
        }

        protected override FrameworkElement CreateDesignTimeDummyView()
        {
            // The designer gets a view model with no rows, no counter kinds and an empty title;
            // ControlId and ControlTitle stay null.
            return new BaseElementOfRealToirObjectStructureListControl
            {
                DataContext = new BaseElementOfRealToirObjectStructureListViewModel(
                    Enumerable.Empty<BaseElementOfRealToirObjectStructureViewModel>(),
                    Enumerable.Empty<SpravochnikVidovSchetchikov>(),
                    string.Empty)
            };
        }
    }
}
