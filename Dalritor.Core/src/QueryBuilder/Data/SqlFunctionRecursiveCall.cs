using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// A function call whose parameters can all be prefixed together.
    /// </summary>
    public class SqlFunctionRecursiveCall : SqlFunctionCall
    {
        #region Public properties

        /// <summary>
        /// Префикс который приписывается ко всем параметрам в случае если хотя бы один из них SqlAliasableObject 
        /// </summary>
        public SqlAliasableObject ParametersPrefix { get; set; }
        #endregion //Public properties
    }
}
