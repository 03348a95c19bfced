namespace Dalritor.Toir.Controls.ViewResourceHistory
{
    using System.Collections.Generic;
    using System.Linq;
    using Entities.FlexibleResource;
    using Interfaces.Entity;

    /// <summary>
    /// History of the resources of one counter class: its records in date order, and all resources
    /// of the part the records are compared with.
    /// </summary>
    internal class ResourceViewModel
    {
        public ResourceViewModel(IEnumerable<IResourceWithMethods> resources, IEnumerable<IResourceWithMethods> allResources)
        {
            Resources = resources.OrderBy(resource => resource.DateFrom).ToArray();
            AllResources = allResources.ToArray();
        }

        public IReadOnlyList<IResourceWithMethods> Resources { get; }

        public IReadOnlyList<IResourceWithMethods> AllResources { get; }

        public ICounterClass CounterClass => Resources.Select(resource => resource.CounterClass).FirstOrDefault();

        /// <summary>
        /// Sort key of the record, as for a counter row: a class without an order sorts last.
        /// </summary>
        public int CounterPoryadok => (CounterClass as SpravochnikVidovSchetchikov)?.Poryadok ?? int.MaxValue;
    }
}
