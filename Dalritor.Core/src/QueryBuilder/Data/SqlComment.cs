/*
 * Holds comment text for the writer, and Write ignores SurroundWithBrackets, so no parentheses are
 * ever added.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
	public class SqlComment: SqlStatement
	{

		public SqlComment(string comment)
		{
			Comment = comment;
		}

		public string Comment { get; set; }


		public override string Write(ISqlWriter sqlWriter)
		{
			return sqlWriter.Write(this);
		}
	}
}
