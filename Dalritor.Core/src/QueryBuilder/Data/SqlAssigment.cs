/*
 * Assigns a value expression to a stored-procedure parameter and is rendered by the writer's own
 * overload. Optimize simplifies only Value and leaves Parameter untouched.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlAssigment : SqlStatement
	{
		public SqlStoredProcedureParameter Parameter{ get; set; }
		public SqlStatement Value { get; set; }

		public override string Write(ISqlWriter sqlWriter)
		{
			if (!SurroundWithBrackets)
			{
				return sqlWriter.Write(this);
			}
			
			return "(" + sqlWriter.Write(this) + ")";
		}

		public override SqlStatement Optimize()
		{
			Value = Value.Optimize();
			return base.Optimize();
		}
	}
}
