using System.Collections.Generic;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls
{
    /// <summary>
    /// The custom list viewers that the modules register by name (e.g. "Toir/CertificateListViewer").
    /// Registering a name again replaces its viewer; an unknown name gives null.
    /// </summary>
    public class CustomCollectionViewersProvider : ICustomCollectionViewersProvider
    {
        private readonly Dictionary<string, IRuntimeListViewer> _viewers = new Dictionary<string, IRuntimeListViewer>();

        public IRuntimeListViewer GetCustomListViewEntityTypes(string name)
        {
            lock (_viewers)
            {
                IRuntimeListViewer viewer;
                return name != null && _viewers.TryGetValue(name, out viewer) ? viewer : null;
            }
        }

        public void RegisterCustomListView(string name, IRuntimeListViewer viewInfo)
        {
            lock (_viewers)
            {
                _viewers[name] = viewInfo;
            }
        }
    }
}
