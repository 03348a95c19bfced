// Stand-in for DevExpress.XtraScheduler.ResourceBaseCollection (DevExpress 17.2, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.XtraScheduler
{
    public class ResourceBaseCollection : Collection<Resource>
    {
    }
}
