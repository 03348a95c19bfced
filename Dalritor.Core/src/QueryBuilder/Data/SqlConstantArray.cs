/*
 * List of constants that the writer renders as one node, with no optional brackets. CanReturnNull
 * is true when any constant holds null, and false for an empty list.
 */
using Dalritor.Core.QueryBuilder.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlConstantArray : SqlStatement
    {
        public List<SqlConstant> Constants { get; set; }

        public SqlConstantArray()
        {
            Constants = new List<SqlConstant>();
        }

        public override string Write(ISqlWriter sqlWriter)
        {
            return sqlWriter.Write(this);
        }

        public override bool CanReturnNull()
        {
            return Constants.Any(c => c.CanReturnNull());
        }
    }
}
