/*
 * A condition with a third operand: Optimize simplifies OperandC, then runs the inherited
 * condition folding.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlBetweenOperation : SqlCondition
	{
		public SqlStatement OperandC { get; set; }

		public override SqlStatement Optimize()
		{
			OperandC = OperandC.Optimize();
			return base.Optimize();
		}
	}
}
