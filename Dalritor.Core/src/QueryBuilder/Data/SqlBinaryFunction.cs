/*
 * Base for system functions with a second argument: Optimize simplifies SecondObject before the
 * inherited optimization.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public abstract class SqlBinaryFunction : SqlSystemFunction
	{
		public SqlStatement SecondObject { get; set; }

		public override SqlStatement Optimize()
		{
			SecondObject = SecondObject.Optimize();
			return base.Optimize();
		}
	}
}
