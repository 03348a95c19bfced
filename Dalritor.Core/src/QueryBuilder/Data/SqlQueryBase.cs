using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// Base class for any Sql COMMAND    
    /// </summary>
    public abstract class SqlQueryBase : SqlStatement
    {
        /// <summary>
        /// Schema used by FromAliased when no schema is given.
        /// </summary>
        protected const string DEFAULT_SCHEMA = "model";
        private List<SqlStoredProcedureParameter> _parameters;

        public List<SqlStoredProcedureParameter> Parameters
        {
            // Created on first read, so readers never get null unless null is assigned through the
            // setter.
            get { return _parameters ?? (_parameters = new List<SqlStoredProcedureParameter>()); }
            set { _parameters = value; }
        }

        /// <summary>
        /// Custom query to execute before the fetch to check preconditions
        /// </summary>
        public SqlStatement Precondition { get; set; }
        /// <summary>
        /// Custom query to execute after the fetch
        /// </summary>
        public SqlStatement Postcondition { get; set; }

        


        /// <summary>
        /// Each query type sends itself to the matching executor overload.
        /// </summary>
        public abstract SqlSelectResult Execute(IDbExecutor dbExecutor);
    }
}
