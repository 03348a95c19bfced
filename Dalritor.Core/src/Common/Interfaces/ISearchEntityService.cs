/*
 * Shows the entity search control, optionally with a context, and reports whether searching is
 * allowed.
 */
namespace Dalritor.Core.Common.Interfaces
{
    public interface ISearchEntityService
    {
        void ShowSearchEntityControl();
        void ShowSearchEntityControl(SearchEntityContext context);
        bool SearchIsAllowed();
    }
}
