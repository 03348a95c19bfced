/*
 * Tree node contract: display name, own id, and parent id linking nodes together.
 */
namespace Dalritor.ExpressReport.Gui.Wpf
{
    public interface IReportTreeNode
    {
        string TreeName { get; }

        string TreeId { get; }

        /// <summary>
        /// Идентификатор родительского узла
        /// </summary>
        string ParentTreeId { get; }
    }
}
