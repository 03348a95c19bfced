using System.Collections.Generic;

namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// Represents a service that provides commands.
    /// </summary>
    public interface ICommandService : ICommandProvider
    {
        /// <summary>
        /// Adds the provider to the service.
        /// </summary>
        /// <param name="provider">The provider.</param>
        void AddProvider(ICommandProvider provider);

        /// <summary>
        /// Removes the provider from this service.
        /// </summary>
        /// <param name="provider">The provider.</param>
        void RemoveProvider(ICommandProvider provider);

        /// <summary>
        /// Clears this instance.
        /// </summary>
        void ClearProviders();

        /// <summary>
        /// Gets the providers.
        /// </summary>
        /// <returns></returns>
        IEnumerable<ICommandProvider> GetProviders();
    }

}
