/*
 * A system function with an extra SymbolToTrim expression. Optimize simplifies that expression
 * before the inherited step, and Write uses the writer's overload for this class.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlTrimRightFunction : SqlSystemFunction
	{
		public SqlStatement SymbolToTrim { get; set; }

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
			SymbolToTrim = SymbolToTrim.Optimize();
			return base.Optimize();
		}

	}
}
