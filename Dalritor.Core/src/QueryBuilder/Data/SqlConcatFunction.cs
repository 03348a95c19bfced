/*
 * Concatenation of a list of expressions, rendered by the writer's own overload.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlConcatFunction : SqlStatement
	{
		public List<SqlStatement> ConcatingSqlStatements { get; set; }

		public SqlConcatFunction()
		{
			ConcatingSqlStatements = new List<SqlStatement>();

		}

		/// <summary>
		/// Reports that the result cannot be null, overriding the base default of true.
		/// </summary>
		public override bool CanReturnNull()
		{
			return false;
		}

		public override SqlStatement Optimize()
		{
			var optimized = new List<SqlStatement>();
			foreach (var stmt in ConcatingSqlStatements)
			{
				// An SqlIsNullFunction whose SecondObject is a constant with an empty string form
				// is replaced by its optimized SqlObject. Every other item is optimized as is, and
				// the rebuilt list keeps the original order.
				if (stmt is SqlIsNullFunction
					&& ((SqlIsNullFunction)stmt).SecondObject is SqlConstant
					&& ((SqlConstant)((SqlIsNullFunction)stmt).SecondObject).Value.ToString() == "")
				{
					optimized.Add(((SqlIsNullFunction)stmt).SqlObject.Optimize());
				}
				else
				{
					optimized.Add(stmt.Optimize());
				}
			}
			ConcatingSqlStatements = optimized;
			
			return base.Optimize();
		}

		public override string Write(ISqlWriter sqlWriter)
		{
			if (!SurroundWithBrackets)
			{
				return sqlWriter.Write(this);
			}
			else
			{
				return "(" + sqlWriter.Write(this) + ")";
			}
		}
	}
}
