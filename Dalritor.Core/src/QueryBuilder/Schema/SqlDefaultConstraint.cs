/*
 * Describes a named default constraint, with its definition text, on one column of a table.
 */
namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlDefaultConstraint
	{
		public string Name { get; set; }
		public string Scheme { get; set; }
		public string Defifnition { get; set; }

		public SqlTable Table { get; set; }
		public SqlColumn Column { get; set; }
	}
}
