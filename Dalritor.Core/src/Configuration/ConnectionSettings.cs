/*
 * Collects the non-blank connection strings from a configuration collection and exposes them, in
 * their original order, through ConnectionStrings.
 */
using System.Collections.Generic;
using System.Configuration;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Configuration
{
  public class ConnectionSettings : IConnectionSettings
  {
    public ConnectionSettings(ConnectionStringSettingsCollection connectionSettings)
    {
      List<string> connectionStrings = new List<string>();
      // A null collection leaves the list empty, so ConnectionStrings is never null.
      if (connectionSettings != null)
      {
        foreach (ConnectionStringSettings connectionString in connectionSettings)
        {
          if (!connectionString.ConnectionString.IsNullOrWhiteSpace())
            connectionStrings.Add(connectionString.ConnectionString);
        }
      }

      ConnectionStrings = connectionStrings;
    }

    public IEnumerable<string> ConnectionStrings { get; }
  }
}
