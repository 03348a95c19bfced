/*
 * Renders a dotted identifier from its parts. When there are several parts, the first is resolved
 * through the writer as a table alias and the rest are quoted. Otherwise every part is only
 * quoted. Parentheses are added when SurroundWithBrackets is set.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlMultipartIdentificatorSql : SqlStatement
    {
        private readonly string[] _ids;

        public SqlMultipartIdentificatorSql(string[] ids)
        {
            _ids = ids;
        }

        public IEnumerable<string> Ids => _ids;

        public override string Write(ISqlWriter sqlWriter)
        {
            string asSql;

            // MoreThanOne decides whether the first part gets alias lookup or is quoted like the
            // others.
            if (_ids.MoreThanOne())
            {
                var tableAlias = sqlWriter.GetTableAliasInSqlRepresentation(_ids[0]);
                var otherIds = string.Join(".", _ids.Skip(1).Select(sqlWriter.GetQuotedObjectName));

                // If the writer returns no alias text for the first part, that part is dropped.
                // For ["t", "Name"] the result is the quoted Name alone, or alias.quotedName when
                // an alias comes back.
                asSql = tableAlias.IsNullOrEmpty()
                    ? otherIds
                    : tableAlias + "." + otherIds;
            }
            else
            {
                // Without alias lookup, each part goes through GetQuotedObjectName and the results
                // are joined with dots.
                asSql = string.Join(".", _ids.Select(sqlWriter.GetQuotedObjectName));
            }

            return SurroundWithBrackets ? "(" + asSql + ")" : asSql;
        }
    }
}
