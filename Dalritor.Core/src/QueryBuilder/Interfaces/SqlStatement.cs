/*
 * Root of the query tree: Write renders the node through the writer, Optimize returns the node
 * itself by default, and CanReturnNull defaults to true.
 */
namespace Dalritor.Core.QueryBuilder.Interfaces
{
	public abstract class SqlStatement
	{
		public bool SurroundWithBrackets { get; set; }

		public virtual string Write(ISqlWriter sqlWriter)
		{
			if (!SurroundWithBrackets)
			{
				return sqlWriter.Write(this);
			}

			return "(" + sqlWriter.Write(this) + ")";
		}

		public virtual SqlStatement Optimize()
		{
			return this;
		}

		public virtual bool CanReturnNull()
		{
			return true;
		}
	}
}
