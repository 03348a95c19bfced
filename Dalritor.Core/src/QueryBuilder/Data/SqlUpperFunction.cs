/*
 * UPPER function node whose SQL text comes from the writer, bracketed when SurroundWithBrackets is
 * set.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlUpperFunction : SqlSystemFunction
    {
        public override string Write(ISqlWriter sqlWriter)
        {
            return (SurroundWithBrackets) ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }
    }
}
