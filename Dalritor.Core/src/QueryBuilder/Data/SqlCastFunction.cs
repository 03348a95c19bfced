/*
 * A system function that carries its target type name as plain text in Type and is rendered by the
 * writer's overload for this class.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlCastFunction : SqlSystemFunction
	{
		public string Type { get; set; }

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
