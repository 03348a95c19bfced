/*
 * A column list that keeps each column's Table pointing at the list's table. Add and Insert assign
 * it, Remove and Clear reset it to null, and setting Table reassigns every column already held.
 */
using System.Collections.Generic;

namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlColumnList : ExtendableList<SqlColumn>
	{
		private SqlTable _table;

		public SqlColumnList()
		{
		}

		public SqlColumnList(SqlTable table)
			: this()
		{
			Table = table;
		}

		public SqlTable Table
		{
			get { return _table; }
			// The setter is internal, and SqlTable.Columns uses it to attach a list to its table.
			internal set
			{
				_table = value;
				EnsureTable();
			}
		}

		public override void AddRange(IEnumerable<SqlColumn> items)
		{
			foreach (var column in items)
				column.Table = Table;
			base.AddRange(items);
		}

		private void EnsureTable()
		{
			foreach (var column in this)
				column.Table = Table;
		}

		public override void Insert(int index, SqlColumn item)
		{
			item.Table = Table;
			base.Insert(index, item);
		}

		public override void RemoveAt(int index)
		{
			// The column is read before base.RemoveAt, because after removal that index no longer
			// refers to it.
			List[index].Table = null;
			base.RemoveAt(index);
		}

		public override void Add(SqlColumn item)
		{
			item.Table = Table;
			base.Add(item);
		}

		public override void Clear()
		{
			foreach (var column in this)
				column.Table = null;
			base.Clear();
		}

		public override bool Remove(SqlColumn item)
		{
			item.Table = null;
			return base.Remove(item);
		}
	}
}
