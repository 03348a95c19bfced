/*
 * Builds a view of an entity type's persistent columns and holds the static lists of system
 * metadata names and full-text column weights. The view method drops any existing view with the
 * same name in the dalritor schema, then picks one of three query shapes. If the type has its own
 * table, it selects from that table. If a base type has a table, it selects from that base table
 * and adds the remaining properties from tabled child types or as NULL columns. If neither
 * applies, it uses a UNION ALL over tabled child types, or else a select of typed NULLs. The
 * counter i numbers the table aliases t1, t2 and so on, and is shared by ref with
 * GetColumnsForEntityTypePersistentView.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Antlr4.Runtime;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using static Dalritor.Core.QueryBuilder.Data.SqlRelationOperators;
using static Dalritor.Core.QueryBuilder.Interfaces.SqlWriterHelper;
using PropertyHelper = Dalritor.Core.DataStruct.Helpers.PropertyHelper;
using SqlRelationOperators = Dalritor.Core.QueryBuilder.Data.SqlRelationOperators;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    /// <summary>
    /// Class provides the definition of types and its properties (methods) into database management system.
    /// </summary>
    public abstract partial class BaseStructureProvider : IStructureProvider
    {
        #region Methods

        #region MetaData Properties
        /// <summary>
        /// The required system metadata properties
        /// </summary>
        public static readonly IEnumerable<string> SystemPropertiesNames = new[] { "UID", "EntityTypeName", "EntityTypeId", "CreatedBy", "CreatedAt", "ModifiedBy", "ModifiedAt" };
        #endregion


        #region Full Text Indexes
        /// <summary>
        /// The object options for SphinxSearch indexes <see cref="SqlFullTextIndex"/>
        /// </summary>
        public static Dictionary<string, SphinxColumnOptions> FullTextColumns =
            new SphinxColumnOptions[]
            {
                new SphinxColumnOptions() {Weight = 100, Name = "UID"},
                new SphinxColumnOptions() {Weight = 100, Name = "EntityTypeName"},
                new SphinxColumnOptions() {Name = "EntityTypeId"},
                new SphinxColumnOptions() {Weight = 100, Name = "Name"},
                new SphinxColumnOptions() {Weight = 70, Name = "DocumentsText"},
                new SphinxColumnOptions() {Weight = 70, Name = "FullText"},
                new SphinxColumnOptions() {Weight = 40, Name = "ReferenceNames"},

                new SphinxColumnOptions() {Weight = 0, Name = "ModifiedBy"},
                new SphinxColumnOptions() {Weight = 0, Name = "CreatedBy"},
                new SphinxColumnOptions() {Weight = 0, Name = "ModifiedAt"},
                new SphinxColumnOptions() {Weight = 0, Name = "CreatedAt"},
            }.ToDictionary(k => k.Name, k => k);

        /// <summary>
        /// SphinxSeach options
        /// </summary>
        public class SphinxColumnOptions
        {
            /// <summary>
            /// Full text name
            /// </summary>
            public String Name;
            /// <summary>
            /// Text weight
            /// </summary>
            public int Weight;
            /// <summary>
            /// Each read builds a new SqlAliasableObject from the current Name, so a later change
            /// to Name is reflected in the next read.
            /// </summary>
            public SqlAliasableObject Aliase => new SqlAliasableObject(Name);
        }
        #endregion

        #region MetaData Columns and Triggers

        #region Views
        /// <summary>
        /// provides the view for columns not in virtual type
        /// </summary>
        /// <param name="type">The type></param>
        public void ProvideViewForPersistentColumnsEntityType(EntityType type)
        {
            // The view name is built from the type name plus PERSISTENT_POSTFIX in the dalritor
            // schema; any existing view with this exact name is dropped first so it can be rebuilt
            // from the current definition.
            var viewname = "dalritor.v" + type.Name + PERSISTENT_POSTFIX;
            if (GetSqlAdapter().Views.ContainsKey(viewname))
                GetSqlAdapter().RemoveView(GetSqlAdapter().Views[viewname]);

            // If a view with the same suffix still exists under another schema, the method returns
            // without creating anything, so only the dalritor-schema view is ever replaced here.
            if (GetSqlAdapter().Views.Any(pair => pair.Key.EndsWith(".v" + type.Name + PERSISTENT_POSTFIX)))
                return;

            // The alias counter starts at 1 and is advanced by each call that receives it by ref,
            // so every table or subquery in the view gets a distinct tN alias.
            var i = 1;
            SqlQueryBase query;
            // Only a type without its own table needs its columns pieced together from related
            // types; otherwise the last branch selects directly from its table.
            if (!type.HasPhysicalTable())
            {
                // The first base type in the returned order that owns a physical table supplies
                // the rows, which are then filtered by EntityTypeId.
                var baseTableType = type.GetBaseTypes(true).FirstOrDefault(t => t.HasPhysicalTable());

                if (baseTableType != null)
                {
                    // First throws if the adapter has no table whose Name matches the base type's
                    // name.
                    var baseTable = GetSqlAdapter().Tables.First(pair => pair.Value.Name == baseTableType.Name);

                    query = new SqlSelectQuery();

                    // The whole property list of the type is passed so the base-table select can
                    // map whichever of those properties its table holds.
                    GetColumnsForEntityTypePersistentView(baseTableType, (SqlSelectQuery)query, ref i, type.GetProperties(true).ToList());

                    // Keeps the alias of the base table so a later join can match UID against it
                    // after i has moved on.
                    var lastTableI = i;

                    var tabledChildTypes = GetTabledChildTypes(type);

                    // Takes the type's non-array properties that the base type does not declare;
                    // these are the columns the base table cannot provide.
                    var additionalPropts = type.GetProperties(true).Where(p => !p.IsArrayTypeProperty() && baseTableType.GetProperty(p.Name) == null).ToList();

                    // Also drops properties already stored in the base table. Column names are
                    // compared with PERSISTENT_POSTFIX removed, so a persisted copy of a
                    // calculated property counts as present.
                    additionalPropts = additionalPropts.Where(p => baseTable.Value.Columns.All(col => col.Name.Replace(PERSISTENT_POSTFIX, "") != p.Name)).ToList();

                    if (additionalPropts.Any())
                    {
                        // With tabled child types, the missing columns come from their tables;
                        // without them, each missing column is filled with NULL.
                        if (tabledChildTypes.Count > 0)
                        {
                            var unionQuery = new SqlUnionQuery();

                            foreach (var et in tabledChildTypes)
                            {
                                // Advances the alias before each child select so aliases in
                                // different union members do not collide.
                                i++;
                                var  childQuery = new SqlSelectQuery();

                                // The trailing false is passed only here, for the child selects
                                // inside the union.
                                GetColumnsForEntityTypePersistentView(et, childQuery, ref i, additionalPropts, false);

                                unionQuery.Queries.Add(new Tuple<SqlUnionQuery.UnionKind, SqlSelectQuery>(SqlUnionQuery.UnionKind.All, childQuery));
                            }

                            // Gives the union subquery its own alias, which the outer columns and
                            // the join refer to.
                            i++;
                            // The first union member's columns are used as the column list.
                            // Sorting by alias makes the order of added columns independent of how
                            // that member listed them.
                            foreach (var col in unionQuery.Queries[0].Item2.Columns.Cast<SqlAliasableObject>().OrderBy(col => col.Alias))
                            {
                                // UID and EntityTypeId already come from the base table, so they
                                // are skipped. Aliases with the postfix are matched to the type's
                                // property by the name with the postfix removed.
                                if (col.Alias != "UID" && col.Alias != "EntityTypeId" && type.GetProperty(col.Alias.Replace(PERSISTENT_POSTFIX, ""), true) != null)
                                    ((SqlSelectQuery)query).Columns.Add(new SqlAliasableObject("t" + i, col.Alias));
                            }

                            // The union is joined onto the first table in the FROM clause, pairing
                            // rows by UID with the base table alias recorded in lastTableI.
                            var lastJoin = ((SqlSelectQuery)query).From.Tables[0];
                            {
                                var join = new SqlJoin()
                                {
                                    Table = new SqlAliasableObject(unionQuery.SurroundWithBracket(), "t" + i),
                                    Predicate = new SqlCondition(new SqlAliasableObject("t" + i, "UID"), Equal,
                                        new SqlAliasableObject("t" + lastTableI, "UID"), false)
                                };
                                lastJoin.JoinWith(join);
                            }
                        }
                        else
                        {
                            foreach (var prop in additionalPropts)
                            {
                                var propname = prop.Name;
                                // A property calculated in some class is skipped unless
                                // IsPropertyProbablyNotCalculatedInAnyClass allows it. If allowed,
                                // its column takes the postfixed name used for persisted
                                // calculated values.
                                if (prop.IsPropertyCalculatedInAnyClass())
                                {
                                    if (!IsPropertyProbablyNotCalculatedInAnyClass(prop))
                                        continue;
                                    propname += PERSISTENT_POSTFIX;
                                }

                                ((SqlSelectQuery)query).Columns.Add(new SqlAliasableObject(new SqlConstant(null), propname));
                            }
                        }

                    }

                    // Only non-abstract child types can own rows, so abstract ones are left out of
                    // the type filter.
                    var childTypes = type.GetChildTypes(true).Where(t => !t.IsAbstractType()).ToList();

                    // Rows are limited to this type and its concrete children. For example, a type
                    // with Id 5 and concrete children 7 and 9 yields EntityTypeId IN (5, 7, 9);
                    // with no concrete children it is EntityTypeId = 5.
                    if (childTypes.Any())
                    {
                        ((SqlSelectQuery)query).Where(new SqlCondition(new SqlAliasableObject("t" + i, "EntityTypeId"),
                            In, new SqlConstantArray() { SurroundWithBrackets = true, Constants = new List<SqlConstant> { new SqlConstant(type.Id) }.Union(childTypes.Select(ut => new SqlConstant(ut.Id))).ToList() }));
                    }
                    else
                    {
                        ((SqlSelectQuery)query).Where(new SqlCondition(new SqlAliasableObject("t" + i, "EntityTypeId"),
                            Equal, new SqlConstant(type.Id)));
                    }
                }
                else
                {
                    var tabledChildTypes = GetTabledChildTypes(type);
                    // With no table on the type or on any base type, the rows can only come from
                    // tabled child types, combined with UNION ALL.
                    if (tabledChildTypes.Count > 0)
                    {
                        query = new SqlUnionQuery();

                        foreach (var et in tabledChildTypes)
                        {
                            var childQuery = new SqlSelectQuery();

                            // Every union member is built with the parent type's full property
                            // list so the members expose the same columns.
                            GetColumnsForEntityTypePersistentView(et, childQuery, ref i, type.GetProperties(true).ToList());

                            ((SqlUnionQuery)query).Queries.Add(new Tuple<SqlUnionQuery.UnionKind, SqlSelectQuery>(SqlUnionQuery.UnionKind.All, childQuery));
                        }
                    }
                    else
                    {
                        // No related table exists, so the view is made from NULL constants only.
                        // The casts give EntityTypeName and each property column a SQL type, so
                        // the view still has typed columns.
                        query = new SqlSelectQuery();
                        ((SqlSelectQuery)query).Columns.Add(new SqlAliasableObject(new SqlConstant(null), "EntityTypeId"));
                        ((SqlSelectQuery)query).Columns.Add(new SqlAliasableObject(new SqlCastFunction() { SqlObject = new SqlConstant(null), Type = "NVARCHAR(100)" }, "EntityTypeName"));

                        foreach (var prop in type.GetProperties(true))
                        {
                            var propname = prop.Name;
                            // Follows the same calculated-property rule as the NULL-column branch
                            // above: skip, or rename with PERSISTENT_POSTFIX.
                            if (prop.IsPropertyCalculatedInAnyClass())
                            {
                                if (!IsPropertyProbablyNotCalculatedInAnyClass(prop))
                                    continue;
                                propname += PERSISTENT_POSTFIX;
                            }

                            ((SqlSelectQuery)query).Columns.Add(new SqlAliasableObject(new SqlCastFunction() { SqlObject = new SqlConstant(null), Type = GetSqlFieldType(prop) }, propname));
                        }
                    }


                }
            }
            else
            {
                // With its own table, the type's properties are selected straight from it, with no
                // type filter and no joins.
                query = new SqlSelectQuery();

                GetColumnsForEntityTypePersistentView(type, (SqlSelectQuery)query, ref i, type.GetProperties(true).ToList());
            }

            // The name is passed without the dalritor. prefix; the schema is given separately through
            // REGULAR_SCHEMA.
            GetSqlAdapter().CreateView(new SqlView()
            {
                Name = "v" + type.Name + PERSISTENT_POSTFIX,
                Scheme = REGULAR_SCHEMA
            }, query);
        }

        #endregion
        #endregion

        #endregion
    }
}
