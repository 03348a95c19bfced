/*
 * A save trigger that emits SQL for inserts and updates. GenerateTriggerQuery selects the UIDs of
 * the saved entities into a temporary table and appends that query to result. Each SQL action then
 * appends statements that work from the table. The Insert and Update flags round-trip through the
 * stored parameters together with the base settings.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EF;
using System;
using System.Linq;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers
{
    public class SaveTrigger : Trigger, IOnSaveTrigger
    {
        #region Constructors (1)

        public SaveTrigger(EntityType entityType, IExpressionParsing expressionParsing)
            : base(entityType, expressionParsing)
        {
        }

        #endregion Constructors

		#region Public Static Fields (1)

		public static string TypeName = "Save";

        #endregion

        #region Public Methods (2)

        public void GenerateTriggerQuery(EntityType entityType, List<IEntity> entitiesForTrigger, List<SqlQueryBase> result,
            IQueryBuilder queryBuilder, ISqlAdapter sqlAdapter, SqlStatement uidsCondition, bool update)
        // При обновлении сохраняем все объекты во временную таблицу
        // Дополнительно результат выборки превратится временной таблицей с набором полей объекта.
        {
            // The update flag goes into the name, so insert and update runs of one trigger use
            // different tables. Example: trigger UID 1a2b-3c4d on type Order with update true
            // gives trigger_savetrigger_update_1a2b_3c4d_Order.
            var tableName = $"trigger_savetrigger_{(update ? "update" : "insert")}_{UID.ToString().Replace("-", "_")}_{entityType.Name}";

            // Cut to the adapter's maximum temp table name length, keeping only the leading
            // characters; the entity type name at the end is lost first.
            if (tableName.Length > sqlAdapter.GetTempTableNameMaxLength())
            {
                tableName = tableName.Substring(0, sqlAdapter.GetTempTableNameMaxLength());
            }

            // The UID filter is built from the entity list. A null list additionally gets the
            // uidsCondition subquery added below.
            var selectOptions = new RetrieveOptions(entityType)
            {
                Filter = ConditionExpression.And(Expression.In(Expression.EntityProperty("UID"), entitiesForTrigger)),
                LoadAllProperties = false,
                MainTableAlias = tableName,
            };

            selectOptions.PropertiesToLoad = new List<RetrieveProperty>() { new RetrieveProperty("UID", entityType, selectOptions) };

            queryBuilder.GetSelectStatement(selectOptions);
            var sqlQuery = selectOptions.Query;
            // Setting Into turns the generated select into one that writes its rows into the temp
            // table, as described in the method comment.
            sqlQuery.Into = tableName;

            if (entitiesForTrigger == null)
            {
                sqlQuery.Condition = sqlQuery.Condition.And(new SqlCondition(new SqlAliasableObject(tableName, "UID"), SqlRelationOperators.In, SqlWriterHelper.SurroundWithBracket(uidsCondition)));
            }

            // Finds the UID column by the alias the builder assigned to it and removes every other
            // column, so the table holds only UIDs.
            var uidColumn = sqlQuery.Columns.OfType<SqlAliasableObject>().First(a => a.Alias == selectOptions.QueryStructureElement.GetCurrentAlias("UID"));
            sqlQuery.Columns.RemoveWhere(c => c != uidColumn);
            result.Add(sqlQuery);

            // Actions come in name order, each receiving the temp table name so its SQL can use
            // the saved UIDs.
            foreach (ISqlAction action in Actions.OfType<ISqlAction>())
            {
                action.GenerateActionSql(entityType, result, queryBuilder, tableName);
            }
        }

        #endregion Public Methods

        #region Public Properties (2)

        public bool Insert { get; set; }

        public bool Update { get; set; }

        #endregion Public Properties

        #region Public Methods (1)

        public override string GetTypeName()
        {
            return TypeName;
        }

        #endregion Public Methods

        #region Public Overrides (3)

        public override void RestoreParameters(List<TriggerParameter> triggerParameters)
        {
            base.RestoreParameters(triggerParameters);

            // собственные настройки
            foreach (var setting in triggerParameters)
            {
                switch (setting.Type)
                {
                    case "Insert":
                        // Both spellings make a setting present with a null value true; an absent
                        // setting leaves the flag false, and a non-boolean string throws.
                        Insert = setting.Value == null ? true : bool.Parse(setting.Value);
                        break;
                    case "Update":
                        Update = setting.Value == null || bool.Parse(setting.Value);
                        break;
                    default:
                        break;
                }
            }
        }

        public override Dictionary<string, string> GetParameters()
        {
            var parameters = base.GetParameters();
            // Written as "True" or "False" so RestoreParameters can parse them back with
            // bool.Parse.
            parameters.Add("Insert", Insert.ToString());
            parameters.Add("Update", Update.ToString());
            return parameters;
        }

        #endregion Public Overrides
    }
}
