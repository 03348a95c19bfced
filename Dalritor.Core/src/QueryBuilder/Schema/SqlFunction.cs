/*
 * A stored procedure with a return type and an inline flag, sharing Name, Scheme, Parameters and
 * Body with its base.
 */
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlFunction : SqlStoredProcedure
	{
		public SqlDataTypes ReturnType { get; set; }
		public bool InlineFunction { get; set; }

		public SqlFunction()
		{
			this.Parameters = new ExtendableList<SqlFunctionParameter>();
		}

		public SqlFunction(string name)
			: this()
		{
			Name = name;
		}
	}
}
