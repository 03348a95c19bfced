/*
 * Base for case expressions used as conditions. Write casts to SqlConditionBase so that the
 * writer's condition overload renders it, bracketed when requested.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public abstract class SqlCaseFunction : SqlConditionBase
	{
		public bool FormatForCondition { get; set; }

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
