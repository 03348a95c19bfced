/*
 * Registers IRuntimeListViewer objects under a string name and returns them by that name.
 */
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls
{
    public interface ICustomCollectionViewersProvider
    {
        IRuntimeListViewer GetCustomListViewEntityTypes(string name);

        void RegisterCustomListView(string name, IRuntimeListViewer viewInfo);
    }
}
