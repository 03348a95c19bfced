/*
 * A system function with a separate format expression. Optimize simplifies Format before the
 * inherited arguments, and Write uses the writer's overload for this class.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlFormatFunction : SqlSystemFunction
	{
		public SqlStatement Format { get; set; }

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
			Format = Format.Optimize();
			return base.Optimize();
		}
	}
}
