/*
 * Models a SELECT command as a mutable object: columns, a FROM source, an accumulated condition,
 * paging values, sorting, a FOR clause, an INTO target and named WITH entries. The fluent methods
 * replace From or And-combine into Condition, and they return the same instance so calls can be
 * chained. Rendering is left to the ISqlWriter overload for this type and execution to
 * IDbExecutor.Select. Condition starts as an empty condition, so the And calls have something to
 * extend.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.QueryBuilder.Data
{
    public class SqlSelectQuery : SqlQueryBase
    {
        private List<SqlStatement> _columns;

        private List<SqlSortColumn> _sortColumns;

        public SqlSelectQuery()
        {
            // Starting from an empty condition lets FromJoinedByFieldsTables call Condition.And
            // directly. That method has no null check, unlike Where.
            Condition = new SqlConditionEmpty();
            With = new OrderedDictionary<string, Tuple<SqlUnionQuery, ExtendableList<SqlAliasableObject>>>();
            // -1 is outside the documented range of 0 or more, so a new query carries no valid
            // offset until one is assigned.
            RecordOffset = -1;
        }

        /// <summary>
        /// Gets or sets List of columns
        /// </summary>
        public List<SqlStatement> Columns
        {
            // The list is created on first read, so the getter never returns null. Assigning null
            // makes the next read create a fresh empty list.
            get { return _columns ?? (_columns = new List<SqlStatement>()); }
            set { _columns = value; }
        }

        /// <summary>
        /// Whether only distinct rows are selected.
        /// </summary>
        public bool Distinct { get; set; }

        public SqlFromClause From { get; set; }

        public SqlConditionBase Condition { get; set; }

        /// <summary>
        /// Value should be specified greater than or equal to 0
        /// </summary>
        public int RecordOffset { get; set; }

        /// <summary>
        /// Value should be specified greater than 0
        /// </summary>
        public int RecordCount { get; set; }

        /// <summary>
        /// Expected number of acceptable selected records
        /// </summary>
        public int Top { get; set; }

        /// <summary>
        /// This is true only for a positive RecordCount. The default of 0 gives false, and 20 gives
        /// true.
        /// </summary>
        public bool IncludeTotalRows => RecordCount > 0;

        /// <summary>
        /// Which column will order selected data
        /// </summary>
        public List<SqlSortColumn> SortColumns
        {
            get { return _sortColumns ?? (_sortColumns = new List<SqlSortColumn>()); }
            set { _sortColumns = value; }
        }

        public bool IsWithGrouping { get; set; }

        public SqlStatement For { get; set; }

        public string Into { get; set; }
        public bool AutoSelectFromInto { get; set; }

        /// <summary>
        /// Execution goes to the executor's Select overload for this query type.
        /// </summary>
        public override SqlSelectResult Execute(IDbExecutor dbExecutor)
        {
            return dbExecutor.Select(this);
        }

        public override string Write(ISqlWriter sqlWriter)
        {
            return SurroundWithBrackets ? "(" + sqlWriter.Write(this) + ")" : sqlWriter.Write(this);
        }
        
        /// <summary>
        /// Points FROM at a single schema.table name with the given alias, replacing any earlier
        /// From, and returns this for chaining.
        /// </summary>
        public SqlSelectQuery FromAliased(string tableAlias, string tableName, string tableSchema = null)
        {
            // A null schema falls back to the DEFAULT_SCHEMA constant inherited from SqlQueryBase.
            string[] data = { tableSchema ?? DEFAULT_SCHEMA, tableName };
            From = new SqlFromClause(new SqlAliasableObject(data, tableAlias));
            
            return this;
        }
        
        /// <summary>
        /// Sets FROM to all the given tables, then joins them by And-appending one equality per
        /// later table and field, always against the first table.
        /// </summary>
        public SqlSelectQuery FromJoinedByFieldsTables(SqlFromTable[] tables, string[] fieldNames)
        {
            From = new SqlFromClause(tables);

            // With one table no conditions are added. With tables a, b, c and fields [id], the
            // result is a.id = b.id AND a.id = c.id.
            if (tables.MoreThanOne())
            {
                var firstTable = tables[0];

                foreach (var t in tables.Skip(1))
                {
                    foreach (var f in fieldNames)
                    {
                        Condition = Condition.And(new SqlCondition(
                            new SqlAliasableObject(firstTable.Table.Alias, f),
                            SqlRelationOperators.Equal,
                            new SqlAliasableObject(t.Table.Alias, f)
                        ));
                    }
                }
            }
            
            return this;
        }

        /// <summary>
        /// </summary>
        /// <param name="tableAlias">Alias for sql query</param>
        public SqlSelectQuery FromSchema(string tableSchema, string tableName, string tableAlias = "")
        {
            // Unlike FromAliased, the schema is used exactly as given with no default, and the
            // alias defaults to an empty string.
            From = new SqlFromClause(new SqlAliasableObject(new[] { tableSchema, tableName }, tableAlias));
            return this;
        }

        public SqlSelectQuery Where(SqlConditionBase condition)
        {
            // Repeated calls accumulate: Where(x).Where(y) gives the existing condition And x And
            // y. A null Condition is replaced by the argument outright.
            Condition = Condition != null
                ? Condition.And(condition)
                : condition;
            return this;
        }
        
        public SqlSelectQuery ForXml(string path = "", bool returnNullColumns = false)
        {
            // Builds an XML PATH clause with TYPE, and appends ELEMENTS XSINIL when
            // returnNullColumns is true. With path "row" and the default flag the text is " xml
            // path('row'), TYPE".
            For = new SqlCustomSql(
                " xml path('" + path + "'), TYPE" + (returnNullColumns ? ", ELEMENTS XSINIL" : "")
            );
            // Any earlier Postcondition is overwritten with a .value suffix that reads the typed
            // XML result back as NVARCHAR(MAX) text.
            Postcondition = new SqlCustomSql(".value('.', 'NVARCHAR(MAX)') ");

            return this;
        }

        /// <summary>
        /// Named WITH entries keyed by string, each pairing a union query with a list of aliasable
        /// objects. The constructor creates it empty.
        /// </summary>
        public OrderedDictionary<string, Tuple<SqlUnionQuery, ExtendableList<SqlAliasableObject>>> With { get; set; }

        public bool WriteOffsetZero { get; set; }
    }
}
