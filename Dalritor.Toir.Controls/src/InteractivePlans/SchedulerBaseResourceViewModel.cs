using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.InteractivePlans
{
    /// <summary>
    /// Resource (row or column) of the plan's scheduler. Work items without a resource are put
    /// under the shared empty resource, whose id and caption are given here.
    /// </summary>
    public abstract class SchedulerBaseResourceViewModel : ViewModelBase
    {
        /// <summary>
        /// Id of the resource that collects the work items without a resource.
        /// </summary>
        public const string EmptyId = "EmptyResource";

        /// <summary>
        /// Caption of the resource that collects the work items without a resource.
        /// </summary>
        public const string EmptyCaption = "<Не задано>";

        public abstract string Id { get; }

        public abstract string Caption { get; }
    }
}
