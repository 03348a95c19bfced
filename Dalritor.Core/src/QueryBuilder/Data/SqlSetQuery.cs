/*
 * Abstract base for commands that assign values to a target Table through SetPairs. The list is
 * created on first read, so reading it never returns null, and only subclasses can replace it.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public abstract class SqlSetQuery : SqlQueryBase
    {
        private List<SqlSetQueryPair> _setPairs;

        public List<SqlSetQueryPair> SetPairs
        {
            get { return _setPairs ?? (_setPairs = new List<SqlSetQueryPair>()); }
            protected set { _setPairs = value; }
        }

        public SqlAliasableObject Table { get; set; }
    }
}
