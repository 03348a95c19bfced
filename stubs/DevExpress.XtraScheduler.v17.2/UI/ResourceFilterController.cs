// Stand-in for DevExpress.XtraScheduler.UI.ResourceFilterController (DevExpress 17.2, not served here):
// joins a resource filter editor to a scheduler: it offers the scheduler's resources to the editor
// and shows or hides them. Changes made between BeginUpdate and EndUpdate are reported once.
using System;
using DevExpress.XtraScheduler.Native;

namespace DevExpress.XtraScheduler.UI
{
    public class ResourceFilterController : IDisposable
    {
        private IResourceFilterControl _control;
        private IInnerSchedulerControlOwner _innerControlOwner;
        private int _updateCount;
        private bool _visibilityChanged;

        public ResourceFilterController(IResourceFilterControl control)
        {
            _control = control;
        }

        protected ResourceBaseCollection AvailableResources => _innerControlOwner?.Resources ?? new ResourceBaseCollection();

        protected IInnerSchedulerControlOwner InnerControlOwner
        {
            get => _innerControlOwner;
            set
            {
                _innerControlOwner = value;
                _control?.ResetResourcesItems(AvailableResources);
            }
        }

        protected bool GetResourceVisible(Resource resource)
        {
            return resource != null && resource.Visible;
        }

        public void SetAllResourcesVisible(bool visible)
        {
            foreach (Resource resource in AvailableResources)
                ChangeVisible(resource, visible);
            ReportChanges();
        }

        public void SetResourceVisible(Resource resource, bool visible)
        {
            if (resource == null)
                return;
            ChangeVisible(resource, visible);
            ReportChanges();
        }

        public void BeginUpdate()
        {
            _updateCount++;
        }

        public void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
            ReportChanges();
        }

        public void Dispose()
        {
            _control = null;
            _innerControlOwner = null;
        }

        private void ChangeVisible(Resource resource, bool visible)
        {
            if (resource.Visible == visible)
                return;
            resource.Visible = visible;
            _visibilityChanged = true;
        }

        private void ReportChanges()
        {
            if (_updateCount > 0 || !_visibilityChanged)
                return;
            _visibilityChanged = false;
            _control?.ResourceVisibleChanged(AvailableResources);
        }
    }
}
