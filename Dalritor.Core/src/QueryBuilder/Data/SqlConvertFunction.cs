/*
 * System function node carrying a target SqlDataTypes value. The writer renders it, with
 * parentheses added when SurroundWithBrackets is set.
 */
using System;

namespace Dalritor.Core.QueryBuilder.Data
{
    using Interfaces;
    using Schema;

    public class SqlConvertFunction : SqlSystemFunction
    {

        public SqlDataTypes Type { get; set; }

        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        #endregion
        
    }
}
