/*
 * Holds an object name as raw text and passes the base output to the writer's GetQuotedObjectName
 * for quoting.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlIdentifier : SqlCustomSql
    {
        public SqlIdentifier(string identifierName)
            : base(identifierName)
        { }

        public override string Write(ISqlWriter sqlWriter)
        {
            return sqlWriter.GetQuotedObjectName(base.Write(sqlWriter));
        }
    }
}
