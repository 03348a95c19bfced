/*
 * Reads named settings from the SystemSettings table one value at a time and keeps each answer in
 * an in-memory dictionary, so a name reaches the database only until its first result is stored.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace Dalritor.Core.DataStruct
{
	public class SystemSettings : Common.Interfaces.ISystemSettings 
	{
		private readonly System.Object _sync = new System.Object();
		private readonly IDbConnectionManager _dbConnectionManager;
		private readonly Dictionary<string, string> _cache = new Dictionary<string, string>();
		private const string QUERY = "SELECT \"Value\" FROM dbo.\"SystemSettings\" WHERE \"Name\" = @Name";
		
		public SystemSettings(IDbConnectionManager dbConnectionManager)
		{
			this._dbConnectionManager = dbConnectionManager;
		}

		public string GetValue(string name)
		{
			lock (_sync)
			{
				if (_cache.TryGetValue(name, out var value))
				{
					return value;
				}
			}

			// The lock is not held during the query, so two callers missing the same name can both
			// query; the later store overwrites the earlier one.
			object result;
			using (var conn = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
			{
				conn.Open();
				var cmd = new SqlCommand
				{
					CommandType = CommandType.Text, 
					CommandText = QUERY, 
					Connection = conn, 
					CommandTimeout = _dbConnectionManager.SqlCommandTimeout
				};
				cmd.Parameters.AddWithValue("@Name", name);
				result = cmd.ExecuteScalar();
			}

			lock (_sync)
			{
				// A missing row or a NULL column is stored as null, so absent settings are cached
				// too and not read again.
				if (result is System.DBNull) result = null;
				_cache[name] = (string) result;
				return (string) result;
			}
		}
	}
}
