/*
 * A system-function node that the writer renders through its overload for this class, wrapped in
 * parentheses when SurroundWithBrackets is set.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlAbsFunction : SqlSystemFunction
	{
		public override string Write(ISqlWriter sqlWriter)
		{
			if (!SurroundWithBrackets)
			{
				return sqlWriter.Write(this);
			}
			return "(" + sqlWriter.Write(this) + ")";
		}
	}
}
