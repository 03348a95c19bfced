/*
 * A condition node holding two expressions, ParentOktmo and ChildOktmo, rendered through the
 * writer's condition overload. It does not optimize its own operands.
 */
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlOktmoIncludesFunction : SqlConditionBase
	{
		public SqlStatement ParentOktmo { get; set; }
		public SqlStatement ChildOktmo { get; set; }
		public override string Write(ISqlWriter sqlWriter)
		{
			if (!SurroundWithBrackets)
			{
				return sqlWriter.Write((SqlConditionBase)this);
			}
			return "(" + sqlWriter.Write((SqlConditionBase)this) + ")";
		}
	}
}
