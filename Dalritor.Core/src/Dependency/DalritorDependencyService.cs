/*
 * Keeps dependency providers in an in-memory list. Registration appends them in call order, and
 * the getter returns that same live list, so providers registered later still show up through it.
 */
using System.Collections.Generic;

namespace Dalritor.Core.Dependency
{
    public class DalritorDependencyService : IDalritorDependencyService
    {
        public void RegisterDependencyProvider(IDalritorDependencyProvider provider) => _providers.Add(provider);
        public IEnumerable<IDalritorDependencyProvider> GetDependencyProviders() => _providers;
        #region Members

        private readonly List<IDalritorDependencyProvider> _providers = new List<IDalritorDependencyProvider>(); 

        #endregion
    }
}
