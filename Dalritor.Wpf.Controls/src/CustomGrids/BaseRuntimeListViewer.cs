/*
 * Lets a list viewer build either its live view or a placeholder for the designer. The public
 * CreateView picks one of two abstract factories by the design-mode flag, and subclasses reach the
 * entity manager given at construction.
 */
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;

namespace Dalritor.Wpf.Controls.CustomGrids
{
    public abstract class BaseRuntimeListViewer : IRuntimeListViewer
    {
        public FrameworkElement CreateView(IEntitiesRepository<IEntity> context, bool isDesignMode, bool isAsync = false, bool loadImmediately = true)
        {
            // In design mode the repository and both loading flags are ignored.
            if (!isDesignMode)
            {
                return CreateView(context, isAsync, loadImmediately);
            }

            return CreateDesignTimeDummyView();
        }

        protected abstract FrameworkElement CreateView(IEntitiesRepository<IEntity> entitiesRepository, bool isAsync, bool loadImmediately);

        protected abstract FrameworkElement CreateDesignTimeDummyView();

        protected BaseRuntimeListViewer(IEntityManager entityManager)
        {
            EntityManager = entityManager;
        }

        protected IEntityManager EntityManager { get; }
    }
}
