/*
 * A named foreign key linking one source column to one target column.
 */
namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlForeignKey
	{
		public SqlColumn ColumnFrom { get; set; }
		public SqlColumn ColumnTo { get; set; }
		public string Name { get; set; }
	}
}
