namespace Dalritor.Toir.Controls.ViewResourceHistory
{
    using System.Linq;
    using Entities.ToirObjectStructure;
    using Interfaces.Entity;

    /// <summary>
    /// One inheritance path of a part type together with the resources it gives the type.
    /// </summary>
    internal class PathViewModel
    {
        public PathViewModel(IResourcesForInheritancePath<BaseStandardToirObject> resourcesWithPath)
        {
            ResourcesWithPath = resourcesWithPath;
        }

        public IResourcesForInheritancePath<BaseStandardToirObject> ResourcesWithPath { get; }

        /// <summary>
        /// The path from the nearest part type to the farthest, joined with arrows.
        /// </summary>
        public override string ToString()
        {
            return string.Join(" → ", ResourcesWithPath.Path.Select(standardObject => standardObject.ToString()));
        }
    }
}
