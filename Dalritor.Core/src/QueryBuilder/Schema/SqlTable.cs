/*
 * A table whose column list is created lazily and tied back to this table, and assigning a list
 * re-points that list and its columns here.
 */
using System.Linq;

namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlTable
	{
		private SqlColumnList _columns;

		public string Name { get; set; }

		public string Scheme { get; set; }

		public SqlColumnList Columns
		{
			get
			{
				if (_columns == null)
				{
					_columns = new SqlColumnList(this);
				}

				return _columns;
			}
			set
			{
				_columns = value;
				if (_columns.Table != this)
				{
					_columns.Table = this;
				}
			}
		}

		public SqlColumn GetColumnByName(string name)
		{
			// Matches case-insensitively through ToLower and returns null when no column matches.
			return Columns.FirstOrDefault(col => col.Name.ToLower() == name.ToLower());
		}
	}
}
