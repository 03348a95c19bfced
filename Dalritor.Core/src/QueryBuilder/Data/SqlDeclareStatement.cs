/*
 * Declaration node pairing a stored procedure parameter with its SqlDataTypes type. The writer
 * renders it, and no parentheses are ever added.
 */
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlDeclareStatement : SqlStatement
    {
        public SqlStoredProcedureParameter Parameter { get; set; }

        public SqlDataTypes ParameterType { get; set; }

        public override string Write(ISqlWriter sqlWriter)
        {
            return sqlWriter.Write(this);
        }
    }
}
