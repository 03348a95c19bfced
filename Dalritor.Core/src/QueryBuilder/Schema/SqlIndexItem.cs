/*
 * One indexed column together with its sort order.
 */
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlIndexItem
	{
		public SqlColumn Column { get; set; }
		public IndexOrders Order { get; set; }
	}
}
