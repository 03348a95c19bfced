/*
 * A named, schema-qualified routine with a statement body and a parameter list that the
 * constructor creates empty.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlStoredProcedure
	{
		public string Name { get; set; }
		public string Scheme { get; set; }
		public ExtendableList<SqlFunctionParameter> Parameters { get; set; }
		public SqlStatement Body { get; set; }

		public SqlStoredProcedure()
		{
			Parameters = new ExtendableList<SqlFunctionParameter>();
		}
	}
}
