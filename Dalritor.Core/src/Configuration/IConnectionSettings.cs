/*
 * Exposes the configured connection strings as an enumerable sequence.
 */
using System.Collections.Generic;

namespace Dalritor.Core.Configuration
{
    public interface IConnectionSettings
    {
        IEnumerable<string> ConnectionStrings { get; }
    }
}
