/*
 * A table-like view with a flag for persistent views.
 */
namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlView : SqlTable
	{
		public bool IsPersistentView { get; set; }
	}
}
