/*
 * String-part function node with no extra data; the writer renders it, wrapped in parentheses when
 * SurroundWithBrackets is set.
 */
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// Левая часть строки 
    /// </summary>
    public class SqlLeftFunction : SqlStringPartFunction
    {
        
        #region Override methods

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);
        
        #endregion
    }
}
