/*
 * A user-defined table type whose column list has no owning table, so columns added to it get a
 * null Table.
 */
namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlUserType
	{
		public string Name { get; set; }
		public string Scheme { get; set; }
		public SqlColumnList Columns { get; set; }

		public SqlUserType()
		{
			Columns = new SqlColumnList();
		}
	}
}
