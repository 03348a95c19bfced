/*
 * Combines select queries, each tagged with a union kind, into one command. The constructor
 * creates the Queries list and only this class can replace it, so callers add entries to it.
 * Rendering and execution go to the writer and executor overloads for this type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlUnionQuery : SqlQueryBase
    {
        public SqlUnionQuery()
        {
            Queries = new List<Tuple<UnionKind, SqlSelectQuery>>();
        }


        public List<Tuple<UnionKind, SqlSelectQuery>> Queries { get; private set; }

        public override SqlSelectResult Execute(IDbExecutor dbExecutor)
        {
            return dbExecutor.Select(this);
        }

        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }

        public enum UnionKind
        {
            Simple,
            All
        }
    }
}
