/*
 * Builds SQL Server views over the per-entity-type tables and views through the adapter returned
 * by GetSqlAdapter. CreateFullTextView unions one row per concrete entity type into a single view
 * whose FullText column joins text and date values and whose ReferenceNames column gathers the
 * Name of each referenced object. CreateAllObjectToEntityTypeView writes a UNION ALL of the common
 * columns as a raw script. ProvideViewForEntityType wraps the persistent-column view of a type in
 * a v-prefixed view that adds calculated columns, found as database functions. The full-text and
 * all-object creators return early when their view exists unless forced, and otherwise drop the
 * old view before creating the new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Helpers;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using NLog;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    public abstract partial class BaseStructureProvider : IStructureProvider
    {
        #region Full text support (SPHINX)
        /// <summary>
        /// Each concrete entity type adds one SELECT from its v-prefixed view to a UNION ALL. The
        /// outer view selects the common columns plus ReferenceNames and FullText from that union
        /// by name, so the inner column order does not have to match the outer one.
        /// </summary>
        public void CreateFullTextView(Boolean forceCreate = false)
        {
            // dive into sphinx converted columns
            var sqlAdapter = GetSqlAdapter();

            if (sqlAdapter.Views.ContainsKey(REGULAR_SCHEMA + "." + FULL_TEXT_VIEW_NAME))
            {
                if (!forceCreate) return;
                sqlAdapter.RemoveView(sqlAdapter.Views[REGULAR_SCHEMA + "." + FULL_TEXT_VIEW_NAME]);
            }

            var entityTypes = GetAllEntityTypes();
            // Object and dictionary types are left out of the union, as are abstract and
            // system-only types in the loop below.
            string[] exceptEntityTypeNames = new[] { OBJECT_TYPE, DICTIONARY_TYPE };

            var query = new SqlUnionQuery() { SurroundWithBrackets = true };
            var nameColumn = FullTextColumns["Name"].Aliase;
            var selectedCommonColumns = new List<SqlStatement> { FullTextColumns["UID"].Aliase,  FullTextColumns["EntityTypeName"].Aliase, FullTextColumns["EntityTypeId"].Aliase,
                              FullTextColumns["CreatedBy"].Aliase, FullTextColumns["CreatedAt"].Aliase, FullTextColumns["ModifiedBy"].Aliase,
                              FullTextColumns["ModifiedAt"].Aliase, nameColumn };

            // Keeps only properties whose CLR type code is Empty, Object, DBNull, DateTime or
            // String, so numeric and boolean values never reach the full-text column. UID, name,
            // icon, system, array and file properties are dropped too; name is already a common
            // column.
            Func<IRuntimePropertyInfo, bool> filter =
                i =>
                    !i.IsUID() && !i.IsIconProperty() && !i.IsSystem() && !i.IsArrayTypeProperty() && !i.IsName() &&
                    !i.IsFileProperty() && !i.IsIconProperty() &&
                    Type.GetTypeCode(i.PropertyType.SystemType).In(TypeCode.Empty, TypeCode.Object, TypeCode.DBNull, TypeCode.DateTime,
                                TypeCode.String);

            // Builds the dotted column path from an optional parent path. Top-level properties are
            // paired with a null prefix, and the child City of an embedded Address gets the path
            // Address.City.
            Func<Tuple<string, IRuntimePropertyInfo>, string> getPropertyFullPath = p => p.Item1.Return(i => i + ".", null) + p.Item2.Name;

            // Declared first with a placeholder so that the lambda assigned next can call itself
            // through this variable.
            Func<Tuple<string, IRuntimePropertyInfo>, IEnumerable<Tuple<string, IRuntimePropertyInfo>>> getPropertiesRecursion = p => null;
            getPropertiesRecursion =
                p =>
                {
                    // Ordinary properties are returned as they are. An embedded property is
                    // replaced by its own filtered properties, each carrying the embedded
                    // property's path, and the recursion continues through nested embedded types
                    // so that only leaf columns come out.
                    if (!p.Item2.IsEmbeddedProperty())
                        return new[] { new Tuple<string, IRuntimePropertyInfo>(p.Item1, p.Item2) };

                    return p.Item2.PropertyType.GetProperties(true, filter)
                            .Select(r => new Tuple<string, IRuntimePropertyInfo>(getPropertyFullPath(p), r))
                            .SelectMany(getPropertiesRecursion);
                };

            foreach (var entityType in entityTypes.Where(entityType => !entityType.IsAbstractType() && !entityType.IsSystemOnly() && !exceptEntityTypeNames.Contains(entityType.Name)))
            {

                // The type's own view name passes through CreateOrGetMappingIfNameIsLong and is
                // used both in FROM and in the reference join conditions.
                var tableName = CreateOrGetMappingIfNameIsLong(("v" + entityType.Name));

                var referenceProperties = entityType.GetProperties(true, filter)
                    .Select(p => new Tuple<string, IRuntimePropertyInfo>(null, p))
                    .SelectMany(getPropertiesRecursion)
                    .Where(p => !p.Item2.IsEmbeddedProperty())
                    .ToList();

                // For each reference property, selects Name from the referenced type's v-prefixed
                // view where this view's column equals the referenced UID. The selects are joined
                // with UNION ALL, and the result selector turns an empty union into null, so types
                // without references get an empty string.
                var refPropQuery = referenceProperties
                     .Where(p => p.Item2.PropertyType.IsReferenceType)
                     .Select(p =>
                        {
                            var referencedView = "v" + p.Item2.PropertyType.Name;
                            var select = new SqlSelectQuery();
                            select.Columns = new List<SqlStatement> { nameColumn };
                            select.From = new SqlFromClause(new[] { new SqlFromTable(referencedView, REGULAR_SCHEMA) });
                            select.Condition = new SqlCondition(sqlAdapter.GetFullPath(REGULAR_SCHEMA, tableName, getPropertyFullPath(p)), SqlRelationOperators.Equal, sqlAdapter.GetFullPath(REGULAR_SCHEMA, referencedView, "UID"));
                            return select;
                        })
                     .Aggregate(new SqlUnionQuery { SurroundWithBrackets = true }, (union, select) =>
                        {
                            union.Queries.Add(new Tuple<SqlUnionQuery.UnionKind, SqlSelectQuery>(SqlUnionQuery.UnionKind.All, select));
                            return union;
                        }, union =>
                        {
                            if (!union.Queries.Any())
                                return null;
                            return union;
                        });

                var stringProperties = referenceProperties
                   .Where(p => !p.Item2.PropertyType.IsReferenceType)
                   .Select(p =>
                   {
                       var fieldReference = getPropertyFullPath(p);
                       // DateTime values are rendered as text with a fixed yyyy.MM.dd HH:mm:ss
                       // pattern and the ru-RU culture so they can be concatenated; other leaf
                       // columns are used directly.
                       if (Type.GetTypeCode(p.Item2.PropertyType.SystemType) == TypeCode.DateTime)
                           return string.Format("FORMAT( {0}, 'yyyy.MM.dd HH:mm:ss', 'ru-RU' )",
                                                fieldReference.ToSqlIdentifier().Write(sqlAdapter));
                       else
                           return new SqlIdentifier(fieldReference).Write(sqlAdapter);
                   });

                // Each value is wrapped in ISNULL so that one NULL column does not make the whole
                // concatenation NULL. With columns A and B the expression is ISNULL(A, '') + ' ' +
                // ISNULL(B, ''), and with no columns it is the literal ''.
                var fullTextStringExpression = new SqlCustomSql(stringProperties.Any() ? string.Join(" + ' ' + ", stringProperties.Select(s => "ISNULL(" + s + ", '')")) : "''");
                // FOR XML PATH('') together with the [text()] alias concatenates every referenced
                // Name row into one string, with no separator between names.
                var joinedReferences = refPropQuery != null
                                                   ? new SqlCustomSql("(select " + "Name".ToSqlIdentifier().Write(sqlAdapter) + " as [text()] from " + refPropQuery.Write(sqlAdapter) + " " + "Names".ToSqlIdentifier().Write(sqlAdapter) + "  For XML PATH (''))")
                                                   : new SqlCustomSql("''");

                var aliasedColumns = new List<SqlStatement>(selectedCommonColumns) { new SqlAliasableObject(fullTextStringExpression, "FullText"), new SqlAliasableObject(joinedReferences, "ReferenceNames") };
                var entitySelect = new SqlSelectQuery();
                entitySelect.Columns = aliasedColumns;
                entitySelect.From = new SqlFromClause(new[] { new SqlFromTable(tableName, REGULAR_SCHEMA) });

                // Every entity select shares the same column list, which UNION ALL requires.
                query.Queries.Add(new Tuple<SqlUnionQuery.UnionKind, SqlSelectQuery>(SqlUnionQuery.UnionKind.All, entitySelect));
            }

            var selectAllEntitiesCommonColumns = new SqlSelectQuery();
            selectAllEntitiesCommonColumns.Columns = new List<SqlStatement>(selectedCommonColumns) { new SqlIdentifier("ReferenceNames"), new SqlIdentifier("FullText") };
            // The union is wrapped as the derived table Unions, with NOLOCK switched off for it.
            selectAllEntitiesCommonColumns.From = new SqlFromClause(new[] { new SqlFromTable(new SqlAliasableObject(query, "Unions")) { WithNoLock = false } });

            var commonSelect = selectAllEntitiesCommonColumns;
            // Created as a non-persistent view under the regular schema with the fixed full-text
            // view name.
            sqlAdapter.CreateView(new SqlView() { IsPersistentView = false, Name = FULL_TEXT_VIEW_NAME, Scheme = REGULAR_SCHEMA }, commonSelect);  
        }

        #endregion

        #region Entity Type Views

        /// <summary>
        /// Walks the child type tree depth first, creating the persistent-column view of each child
        /// before descending into that child's own children. The type passed in is not itself
        /// processed here.
        /// </summary>
        private void ProvideViewForPersistentColumnsChildEntityType(EntityType type)
        {
            var childEntityTypes = type.GetChildTypes(false);
            foreach (var entityType in childEntityTypes)
            {
                ProvideViewForPersistentColumnsEntityType(entityType);
                ProvideViewForPersistentColumnsChildEntityType(entityType);
            }
        }

        protected virtual void DropAllViews()
        {
            // Covers views in both the regular and the Dalritor schema. The list is materialized
            // before the loop so that removals do not change the sequence being enumerated.
            foreach (var view in GetSqlAdapter().Views.Where(v => v.Value.Scheme == REGULAR_SCHEMA || v.Value.Scheme == DALRITOR_SCHEMA).Select(v => v.Value).ToList())
            {
                GetSqlAdapter().RemoveView(view);
            }
        }

        /// <summary>
        /// Returns early when the view exists and forceCreate is false; otherwise it drops any
        /// existing view and rebuilds it from all entity types.
        /// </summary>
        private void CreateAllObjectToEntityTypeView(Boolean forceCreate = false)
        {
            if (AllObjectToEntityTypeViewExists())
            {
                if (!forceCreate) return;
                DropAllObjectToEntityTypeView();
            }

            var entityTypes = GetAllEntityTypes();
            CreateAllObjectToEntityTypeView(entityTypes);
        }

        private void DropAllObjectToEntityTypeView()
        {
            var sqlAdapter = GetSqlAdapter();
            SqlView view;
            // Views are keyed by schema and name joined with a dot, and a missing view is simply
            // ignored.
            if (sqlAdapter.Views.TryGetValue(REGULAR_SCHEMA + "." + ALL_OBJECT_TO_ENTITY_TYPE_VIEW_NAME, out view))
                sqlAdapter.RemoveView(view);
        }

        private void CreateAllObjectToEntityTypeView(IEnumerable<EntityType> entityTypes)
        {
            // The template is formatted in two stages: the schema is filled in now, and the second
            // {0} is left for the view or table name. For schema s and types A and B, the script
            // becomes CREATE VIEW "s"."<view>" AS SELECT cols FROM "s"."A" UNION ALL SELECT cols
            // FROM "s"."B".
            var viewNameTemplate = "\"{0}\"".FormatStr(REGULAR_SCHEMA) + ".\"{0}\"";
            var createViewTemplate = "CREATE VIEW {0} AS".FormatStr(viewNameTemplate);
            var commonColumnsStr = "\"" + String.Join("\",\"", new[] { "UID", "EntityTypeName", "EntityTypeId", "CreatedBy", "CreatedAt", "ModifiedBy", "ModifiedAt" }) + "\"";
            var selectViewTemplate =
                "SELECT {1}\r\n                FROM {0}\r\n                UNION ALL ".FormatStr(viewNameTemplate, commonColumnsStr);

            string[] exceptEntityTypeNames = new[] { OBJECT_TYPE, DICTIONARY_TYPE };

            var sql = new StringBuilder();
            sql.AppendFormat(createViewTemplate, ALL_OBJECT_TO_ENTITY_TYPE_VIEW_NAME).AppendLine();

            // Unlike the full-text view, abstract and system-only types are included here and only
            // object and dictionary types are skipped. Tables are read directly rather than
            // through v-prefixed views.
            foreach (var entityType in entityTypes.Where(entityType => !exceptEntityTypeNames.Contains(entityType.Name)))
            {
                var tableName = CreateOrGetMappingIfNameIsLong(entityType.Name);
                sql.AppendFormat(selectViewTemplate, tableName);
            }

            // Each loop pass appends a trailing UNION ALL, so the last one is stripped before the
            // script runs.
            var fixedSql = sql.ToString().TrimEnd()
                .TrimEnd("UNION ALL").TrimEnd();

            ExecuteScript(fixedSql);
        }

        /// <summary>
        /// Builds the view v&lt;Type&gt; over the persistent-column view aliased t, adding a column
        /// for every database function named with the Dalritor prefix, the type name and an
        /// underscore. A same-named view found in another schema is left untouched and nothing is
        /// built. A currentDepth above 4 is logged as a warning and selects a direct function call
        /// per column instead of expanding calculated properties.
        /// </summary>
        public void ProvideViewForEntityType(EntityType type, int currentDepth = 0)
        {
            #region remove and create views
            if (currentDepth > 4)
                Logger.Warn(Resources.ProvideStructureMessage_IneffectiveViewCreating, type.GetCaption());

            //удаляем все вью с одним и тем же именем
            var viewToDelete = GetSqlAdapter().Views.Select(pair => pair.Value).FirstOrDefault(v => v.Name == ("v" + type.Name));

            //если вью уже существует и оно создано с использованием другие схемы (не REGULAR) - то оно создано специально данным функционалом нелостью
            if (viewToDelete != null && viewToDelete.Scheme != REGULAR_SCHEMA) return;

            // Starts from every column of the persistent view; calculated columns are appended
            // below.
            var selectQuery = new SqlSelectQuery();
            selectQuery.Columns.Add(new SqlAliasableObject(new[] { "t", "*" }));

            selectQuery.From = new SqlFromClause(new[] { 
                new SqlFromTable(new SqlAliasableObject(new[] { REGULAR_SCHEMA, "v" + type.Name + PERSISTENT_POSTFIX }, "t")) 
            });

            // The part of each matching function's name after the prefix, type name and underscore
            // is the property it computes, and it may be a dotted path.
            var functionsToApply = GetSqlAdapter().Functions.Select(pair => pair.Value).Where(func => func.Name.StartsWith(DALRITOR_PREFIX + type.Name + "_"));

            var sourceInfo = new RootQueryStructureElement(type) { Alias = "t" };

            foreach (var function in functionsToApply)
            {
                var propertyName = function.Name.Substring((DALRITOR_PREFIX + type.Name + "_").Length);

                // Functions without a matching property, or for array properties, add no column.
                if (type.GetProperty(propertyName) != null && (!type.GetProperty(propertyName).IsArrayTypeProperty()))
                {
                    // Direct path: each function parameter is bound to the t column of the same
                    // name with # replaced by a dot, EntityTypeId is bound to t.EntityTypeId, and
                    // the call is aliased by the property name.
                    if (currentDepth > 4)
                    {
                        //на очень глубоком уровне в это не заходим
                        selectQuery.Columns.Add(new SqlAliasableObject(new SqlFunctionCall()
                        {
                            Scheme = function.Scheme,
                            Name = function.Name,
                            Parameters = new ExtendableList<SqlStatement>(function.Parameters.Select(p =>
                                p.Name == "EntityTypeId" ? new SqlAliasableObject(new[] { "t", "EntityTypeId" }) : new SqlAliasableObject(new[] { "t", p.Name.Replace("#", ".") }))
                            )
                        }, function.Name.Substring((DALRITOR_PREFIX + type.Name + "_").Length)));
                    }
                    else
                    {
                        // The prefix is every path segment but the last, followed by a trailing
                        // dot: Address.City gives Address., and a plain City gives an empty
                        // prefix.
                        var prefix = string.Join(".", propertyName.Split(".", StringSplitOptions.RemoveEmptyEntries).Take(propertyName.Split(".", StringSplitOptions.RemoveEmptyEntries).Length - 1));
                        if (!string.IsNullOrEmpty(prefix))
                            prefix += ".";

                        var property = type.GetProperty(propertyName);

                        ProvideCalculatedPropertyForView(property, type.Name, prefix, selectQuery, "t", sourceInfo, new List<IRuntimePropertyInfo>{ property }, true, true);
                    }
                }
            }

            // The old view is removed only after the new query is fully built, just before
            // creation.
            if (viewToDelete != null)
                GetSqlAdapter().RemoveView(viewToDelete);

            try
            {
                GetSqlAdapter().CreateView(new SqlView() { Name = "v" + type.Name, Scheme = REGULAR_SCHEMA }, selectQuery);

                // After the view exists, each array property whose element type is an additional
                // entity type gets its own view, including arrays inside embedded properties. The
                // prefix is the path minus the property name, so Address.Phones yields Address.
                foreach (var propName in type.GetProperties().SelectMany(GetAllPropertiesNamesIncludingEmbedded).Distinct().Where(propName => type.GetProperty(propName).IsArrayTypeProperty() && type.GetProperty(propName).GetArrayElementType().IsAdditionalEntityType()))
                {
                    var arrayProperty = type.GetProperty(propName);
                    var arrayPropertyPrefix = propName.Substring(0, propName.Length - arrayProperty.Name.Length);
                    ProvideViewForAdditionalArray(arrayProperty, arrayPropertyPrefix);
                }
            }
            catch (SqlException)
            {
                Logger.Error(Resources.ProvideStructureMessage_UnableToCreateViewForTypeWithRecursionDepth, type.GetCaption(), currentDepth);
                // A failed create retries at depth + 4, so the second attempt always takes the
                // simpler path that calls each function directly instead of expanding calculated
                // properties; a failure on that simpler path is rethrown.
                if (currentDepth > 4)
                    throw;
                // Each retry adds 4 to the depth. Starting from 0, the retry runs at 4, which
                // still expands calculated properties; a second failure retries at 8, which calls
                // functions directly and rethrows if it fails.
                ProvideViewForEntityType(type, currentDepth + 4);
            }

            #endregion
        }
        #endregion
    }
}
