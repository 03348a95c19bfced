/*
 * A provider returns the strings it finds for a given IDalritorDependency.
 */
using System.Collections.Generic;

namespace Dalritor.Core.Dependency
{
    public interface IDalritorDependencyProvider
    {
        IEnumerable<string> SearchDependencies(IDalritorDependency dependency);
    }

}
