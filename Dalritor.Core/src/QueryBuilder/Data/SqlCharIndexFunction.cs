/*
 * A two-argument system function rendered through the writer's overload for this class,
 * parenthesised when SurroundWithBrackets is set.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlCharIndexFunction : SqlBinaryFunction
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
