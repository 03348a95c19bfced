/*
 * Holds registered IDalritorDependencyProvider instances and returns them for querying.
 */
using System.Collections.Generic;

namespace Dalritor.Core.Dependency
{
    public interface IDalritorDependencyService
    {
        void RegisterDependencyProvider(IDalritorDependencyProvider provider);
        IEnumerable<IDalritorDependencyProvider> GetDependencyProviders();
    }
}
