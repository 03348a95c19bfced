/*
 * A named WPF viewer that checks an entity type and builds a UIElement.
 */
using System.Windows;

namespace Dalritor.Core.DataStruct.Editors
{
    public interface IRuntimeViewer
    {
        bool CanView(EntityType context);
        UIElement GetViewer(IEntity entity);
        string Name { get; }
    }
}
