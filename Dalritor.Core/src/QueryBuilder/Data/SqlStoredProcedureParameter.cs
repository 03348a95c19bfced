/*
 * Describes a named stored procedure argument whose value is itself any SqlStatement, and hands
 * its rendering to an ISqlWriter.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlStoredProcedureParameter : SqlStatement
    {
        public SqlStoredProcedureParameter()
        {
        }

        public SqlStoredProcedureParameter(string name)
            : this()
        {
            Name = name;
        }

        public SqlStoredProcedureParameter(string name, SqlStatement value)
            : this()
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public SqlStatement Value { get; set; }

        public override string Write(ISqlWriter sqlWriter)
        {
            // The writer's text for this parameter is wrapped in parentheses only when the
            // inherited SurroundWithBrackets flag is set.
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }
    }
}
