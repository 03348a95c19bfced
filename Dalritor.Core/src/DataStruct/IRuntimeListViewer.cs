/*
 * Creates a WPF element showing a repository's entities; isAsync defaults to false and
 * loadImmediately to true.
 */
using System.Windows;

namespace Dalritor.Core.DataStruct
{
    public interface IRuntimeListViewer
    {
        FrameworkElement CreateView(EntityCollections.IEntitiesRepository<IEntity> context, bool isDesignMode, bool isAsync = false, bool loadImmediately = true);
    }
}
