/*
 * A typed parameter, written as the writer's variable form of Name, a space, and the writer's text
 * for ParameterType, optionally parenthesised.
 */
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Schema
{
	public class SqlFunctionParameter : SqlStatement
	{
		public string Name { get; set; }
		public SqlDataTypes ParameterType { get; set; }

		public override string Write(ISqlWriter sqlWriter)
		{
			if (!SurroundWithBrackets)
			{
				return sqlWriter.CreateVariable(Name) + " " + sqlWriter.Write(ParameterType);
			}

			return "(" + sqlWriter.CreateVariable(Name) + " " + sqlWriter.Write(ParameterType) + ")";
		}
	}
}
