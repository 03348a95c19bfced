/*
 * Fluent extensions for composing statements: arithmetic combinators, bracketing, and wrapping
 * values as aliasable objects or constants.
 */
using Dalritor.Core.QueryBuilder.Data;
using SqlStatement = Dalritor.Core.QueryBuilder.Interfaces.SqlStatement;

namespace Dalritor.Core.QueryBuilder.Interfaces
{
	public static class SqlWriterHelper
	{
		/// <summary>
		/// A null left side returns nextSql unchanged, so a running total can start from null in a
		/// loop. For example, null.Plus(a).Plus(b) yields a + b.
		/// </summary>
		public static SqlStatement Plus(this SqlStatement prevSql, SqlStatement nextSql)
		{
			return prevSql == null
				? nextSql
				: new SqlOperation
				{
					OperandA = prevSql,
					OperandB = nextSql,
					Operator = SqlOperator.Plus
				};
		}
		public static SqlStatement Multiply(this SqlStatement prevSql, SqlStatement nextSql)
		{
			return prevSql == null
				? nextSql
				: new SqlOperation
				{
					OperandA = prevSql,
					OperandB = nextSql,
					Operator = SqlOperator.Mutiply
				};
		}
		
		/// <summary>
		/// Sets the flag on the same instance and returns it, so every holder of that node sees the
		/// brackets.
		/// </summary>
		public static SqlStatement SurroundWithBracket(this SqlStatement sql)
		{
			sql.SurroundWithBrackets = true;
			return sql;
		}

		public static SqlAliasableObject ToSqlAliasableObject(this string identifier)
		{
			return new SqlAliasableObject(identifier);
		}

		/// <summary>
		/// The statement under the given alias (none when null).
		/// </summary>
		public static SqlAliasableObject ToSqlAliasableObject(this SqlStatement sql, string alias = null)
		{
			return new SqlAliasableObject(sql, alias);
		}

		public static SqlConstant ToSqlConstant(this object value)
		{
			return new SqlConstant(value);
		}
	}
}
