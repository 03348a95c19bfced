/*
 * A delete trigger that emits SQL instead of running in memory. It builds a select of the affected
 * entities' UIDs into a temporary table named after the trigger and entity type, and appends that
 * query to result. Each SQL action then appends its own statements, receiving the table name. The
 * select goes into result before the action queries, so the table exists when they reference it.
 */
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.QueryBuilder;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers
{
    public class DeleteTrigger : Trigger, IOnDeleteTrigger
    {
        #region Constructors (1)

        public DeleteTrigger(EntityType entityType, IExpressionParsing expressionParsing)
            : base(entityType, expressionParsing)
        {
        }

        #endregion Constructors

		#region Public Static Fields (1)

		public static string TypeName = "Delete";

        #endregion

        #region Public Methods (2)

        public override string GetTypeName()
        {
            return TypeName;
        }

        public void GenerateTriggerQuery(EntityType entityType, List<IEntity> entitiesForTrigger,
            List<SqlQueryBase> result,
            IQueryBuilder queryBuilder, ISqlAdapter sqlAdapter, SqlStatement uidsCondition)
        // В случае каскадного удаления сохраняем все объекты во временную таблицу
        // Дополнительно результат выборки превратится временной таблицей с набором полей объекта.
        {
            // Dashes are replaced because they are not allowed in an unquoted SQL identifier. The
            // trigger UID in the name keeps the tables of different triggers apart.
            var tableName = $"trigger_savetrigger_delete_{UID.ToString().Replace("-", "_")}_{entityType.Name}";
			
			// Cut to the adapter's maximum temp table name length, keeping only the leading
			// characters; the entity type name at the end is lost first.
			if (tableName.Length > sqlAdapter.GetTempTableNameMaxLength())
			{
				tableName = tableName.Substring(0, sqlAdapter.GetTempTableNameMaxLength());
			}

            var selectOptions = new RetrieveOptions(entityType)
            {
                Filter = ConditionExpression.And(Expression.In(Expression.EntityProperty("UID"), entitiesForTrigger)),
                LoadAllProperties = false,
                MainTableAlias = tableName,
            };

            selectOptions.PropertiesToLoad = new List<RetrieveProperty>() { new RetrieveProperty("UID", entityType, selectOptions) };

            queryBuilder.GetSelectStatement(selectOptions);
            var sqlQuery = selectOptions.Query;
            sqlQuery.Into = tableName;

            // With no entity list, the UID set is taken from the caller's uidsCondition subquery,
            // wrapped in brackets and matched against the UID column under the table alias.
            if (entitiesForTrigger == null)
            {
                sqlQuery.Condition = sqlQuery.Condition.And(new SqlCondition(new SqlAliasableObject(tableName, "UID"), SqlRelationOperators.In, SqlWriterHelper.SurroundWithBracket(uidsCondition)));
            }

            // Finds the UID column by the alias the builder assigned to it and removes every other
            // column, so the temp table holds only UIDs.
            var uidColumn = sqlQuery.Columns.OfType<SqlAliasableObject>().First(a => a.Alias == selectOptions.QueryStructureElement.GetCurrentAlias("UID"));
            sqlQuery.Columns.RemoveWhere(c => c != uidColumn);
            result.Add(sqlQuery);

            // Actions come in name order, as sorted by Actions; only those implementing ISqlAction
            // contribute SQL here.
            foreach (ISqlAction action in Actions.OfType<ISqlAction>())
            {
                action.GenerateActionSql(entityType, result, queryBuilder, tableName);
            }
        }

        #endregion Public Methods
    }
}
