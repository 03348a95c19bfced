/*
 * A named WPF editor that says whether it handles an entity type and builds a UIElement for an
 * entity, a filter and a parent control.
 */
using System.Windows;
using System.Windows.Controls;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Core.DataStruct.Editors
{
    public interface IRuntimeEditor
    {
        bool CanEdit(EntityType context);
        UIElement GetEditor(IEntity entity, Expression filter, object parentControl);
        string Name { get; }
    }
}
