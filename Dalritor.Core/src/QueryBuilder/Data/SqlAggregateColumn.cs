/*
 * An aggregate call, such as COUNT or SUM, over one column expression, with an optional alias. The
 * static factories build it from either a bare column name or a ready statement. A bare name is
 * wrapped in an SqlAliasableObject. Write renders the node through the writer's dedicated
 * overload. Optimize simplifies the wrapped expression before the node itself.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlAggregateColumn : SqlStatement
	{
		public SqlAggregates AggregatesFunction { get; set; }
		public SqlStatement ColumnDefinition { get; set; }
		/// <summary>
		/// Every factory leaves Alias null, so callers set it afterwards when the result column
		/// needs a name.
		/// </summary>
		public string Alias { get; set; }

		public override string Write(ISqlWriter sqlWriter)
		{
			if (!SurroundWithBrackets)
			{
				return sqlWriter.Write(this);
			}
			return "(" + sqlWriter.Write(this) + ")";
		}

		/// <summary>
		/// Replaces ColumnDefinition with its optimized form before the inherited step runs, so
		/// ColumnDefinition must be set by then or the call throws.
		/// </summary>
		public override SqlStatement Optimize()
		{
			ColumnDefinition = ColumnDefinition.Optimize();
			return base.Optimize();
		}

		/// <summary>
		/// The name becomes a single SqlIdentifier through SqlAliasableObject(string). For a
		/// qualified column, pass a statement such as new SqlAliasableObject("t", "Price") to the
		/// other overload.
		/// </summary>
		public static SqlAggregateColumn Count(string columnName)
		{
			return new SqlAggregateColumn
				       {
					       AggregatesFunction = SqlAggregates.COUNT,
					       ColumnDefinition = new SqlAliasableObject(columnName)
				       };
		}

		/// <summary>
		/// Uses the given statement as is, so it can be any expression, such as a multipart column
		/// or a nested function.
		/// </summary>
		public static SqlAggregateColumn Count(SqlStatement columnDefinition)
		{
			return new SqlAggregateColumn
				       {
					       AggregatesFunction = SqlAggregates.COUNT,
					       ColumnDefinition = columnDefinition
				       };
		}

		public static SqlAggregateColumn Max(string columnName)
		{
			return new SqlAggregateColumn
				       {
					       AggregatesFunction = SqlAggregates.MAX,
					       ColumnDefinition = new SqlAliasableObject(columnName)
				       };
		}

		public static SqlAggregateColumn Max(SqlStatement columnDefinition)
		{
			return new SqlAggregateColumn
				       {
					       AggregatesFunction = SqlAggregates.MAX,
					       ColumnDefinition = columnDefinition
				       };
		}

		public static SqlAggregateColumn Min(string columnName)
		{
			return new SqlAggregateColumn
				       {
					       AggregatesFunction = SqlAggregates.MIN,
					       ColumnDefinition = new SqlAliasableObject(columnName)
				       };
		}

		public static SqlAggregateColumn Min(SqlStatement columnDefinition)
		{
			return new SqlAggregateColumn
				       {
					       AggregatesFunction = SqlAggregates.MIN,
					       ColumnDefinition = columnDefinition
				       };
		}

		public static SqlAggregateColumn Avg(string columnName)
		{
			return new SqlAggregateColumn
				       {
					       AggregatesFunction = SqlAggregates.AVG,
					       ColumnDefinition = new SqlAliasableObject(columnName)
				       };
		}

		public static SqlAggregateColumn Avg(SqlStatement columnDefinition)
		{
			return new SqlAggregateColumn
				       {
					       AggregatesFunction = SqlAggregates.AVG,
					       ColumnDefinition = columnDefinition
				       };
		}

		public static SqlAggregateColumn Sum(string columnName)
		{
			return new SqlAggregateColumn
				       {
					       AggregatesFunction = SqlAggregates.SUM,
					       ColumnDefinition = new SqlAliasableObject(columnName)
				       };
		}

		public static SqlAggregateColumn Sum(SqlStatement columnDefinition)
		{
			return new SqlAggregateColumn
			       {
				       AggregatesFunction = SqlAggregates.SUM,
				       ColumnDefinition = columnDefinition
			       };
		}

	}
}
