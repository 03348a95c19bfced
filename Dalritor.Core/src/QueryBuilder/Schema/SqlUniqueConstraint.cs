/*
 * A named unique constraint on a table with key columns and included columns, both lists created
 * empty so callers can add to them at once.
 */
using System.Collections.Generic;

namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlUniqueConstraint
	{
		public string Name { get; set; }
		public string Scheme { get; set; }
		public SqlTable Table { get; set; }
		public List<SqlIndexItem> Columns { get; set; }
		public List<SqlIndexItem> IncludeColumns { get; set; }

		public SqlUniqueConstraint()
		{
			Columns = new List<SqlIndexItem>();
			IncludeColumns = new List<SqlIndexItem>();
		}
	}
}
