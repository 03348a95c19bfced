/*
 * Declares the operations that run query objects against a database: raw text with parameters,
 * selects and unions returning SqlSelectResult, existence checks, inserts, updates and deletes.
 */
using System.Collections.Generic;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.QueryBuilder.Interfaces
{
	public interface IDbExecutor
	{
		void ExecuteQuery(string query, IEnumerable<SqlStoredProcedureParameter> parameters);
		SqlSelectResult Select(SqlSelectQuery query);
		/// <summary>
		/// Takes several select queries in one call and still yields a single SqlSelectResult.
		/// </summary>
		SqlSelectResult Select(IEnumerable<SqlSelectQuery> queries);
		bool Exists(SqlExistsQuery query);
		SqlSelectResult Insert(SqlInsertQuery query);
		/// <summary>
		/// Unlike the SqlInsertQuery overload, this insert returns nothing.
		/// </summary>
		void Insert(SqlInsertFromQuery query);
		void Update(SqlUpdateQuery query);
		void Delete(SqlDeleteQuery query);
		void Delete(SqlDeleteStoredProcedure query);
		SqlSelectResult Select(SqlUnionQuery query);
	} // interface IDbExecutor
} // namespace Dalritor.Core.QueryBuilder.Interfaces
