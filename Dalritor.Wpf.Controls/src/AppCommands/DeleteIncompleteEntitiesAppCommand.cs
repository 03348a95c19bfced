/*
 * Builds a SQL cleanup script for entities whose rows exist in only some of the tables of their
 * inheritance chain. After a Yes confirmation, FindBrokenEntities runs a long operation over every
 * model entity type that has a physical table. For each type, ProcessType queries the table chain
 * and appends comments, GO separators and delete statements to a shared StringBuilder. The
 * finished script text goes to the log service as an update action and is not run here.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.ModelServices;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.AppCommands
{
    public class DeleteIncompleteEntitiesAppCommand : AppCommandBase
    {
        private readonly IDataStructService _dataStructService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly ILogService _logService;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly IUIApplicationService _uiApplicationService;
        /// <summary>
        /// Used as the long operation's title and inserted into the confirmation question.
        /// </summary>
        private const string OPERATION_TITLE = "Поиск неполных сущностей";


        public DeleteIncompleteEntitiesAppCommand(CommandDescription commandDescription, ISecurityService securityService, IDataStructService dataStructService, ISqlAdapter sqlAdapter, ILogService logService, ILongOperationExecutor longOperationExecutor, IUIApplicationService uiApplicationService)
            : base(WpfControlsModuleInfo.Name, commandDescription)
        {
            _dataStructService = dataStructService;
            _sqlAdapter = sqlAdapter;
            _logService = logService;
            _longOperationExecutor = longOperationExecutor;
            _uiApplicationService = uiApplicationService;
            // Enabled only for an authenticated user who holds the Create right on the
            // FindBrokenEntities security object.
            Command = new RelayCommand(FindBrokenEntities, () => securityService.IsAuthenticated() && securityService.IsSecurityAllowed(SecurityObject.FindBrokenEntitiesSO, SecurityRightTypes.Create));
        }

        public override RelayCommand Command { get; }

        public async void FindBrokenEntities()
        {
            // Any answer other than Yes cancels before any database work starts.
            if (_uiApplicationService.ShowMessageDialog(string.Format(Resources.Messages_LongOperationConfirmQuestion, OPERATION_TITLE), Resources.Messages_ConfirmCaption, ButtonsType.YesNo, IconType.Question) != DalritorDialogResult.Yes)
                return;

            string changes = await _longOperationExecutor.ExecuteTaskAsync(
                (status) =>
                {
                    status.Title = OPERATION_TITLE;
                    status.Indeterminate = true;
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine("-- Удаление сущностей, у которых в БД есть ссылки на несуществующие объекты");
                    sb.AppendLine();
                    // Each type is handled on its own, so a derived type repeats the check across
                    // its base tables for its own EntityTypeId.
                    foreach (var type in _dataStructService.GetModel().GetEntityTypes().Where(t => t.HasPhysicalTable()))
                    {
                        ProcessType(type, sb);
                    }
                    return sb.ToString();
                });

            _logService.AddLogAction(LogAction.Update, changes);
        }

        private void ProcessType(EntityType currentType, StringBuilder sqlScriptText)
        {
            // Each tuple holds a table type, its SQL alias (t0, t1, ...) and its index; the index
            // later marks which tables held a row.
            var fullList = currentType.GetBaseTypesAndSelf()
                .Where(t => t.HasPhysicalTable())
                .Select((t, num) => new Tuple<EntityType, string, int>(t, string.Format("t{0}", num), num)).ToArray();
            // With one table or none there is no chain that can break, so the type is skipped.
            if (fullList.Count() <= 1)
                return;
            int entityTypeId = currentType.Id;
            var selectRef = string.Join(", ", fullList.Select(cur => string.Format("{0}.[UID] as {1}_UID", cur.Item2, cur.Item2)));
            // Zipping with a copy shifted by one pairs each table with the table before it. The
            // first pair has a null predecessor and becomes the from clause; each later table is
            // full outer joined on UID to its predecessor. For tables A and B this gives: from
            // [model].[A] t0, then full outer join [model].[B] t1 on t1.[UID] = t0.[UID].
            var joinRef = string.Join("\n", fullList.Zip(new Tuple<EntityType, string, int>[1].Concat(fullList), 
                (cur, prev) => prev == null
                    ? string.Format("from [model].[{0}] {1}", cur.Item1.Name, cur.Item2)
                    : string.Format("full outer join [model].[{0}] {1} on {2}.[UID] = {3}.[UID]", cur.Item1.Name, cur.Item2, cur.Item2, prev.Item2)));
            // A row that is present must belong to exactly this entity type, which filters out
            // other derived types that share the base tables; a missing row passes.
            var typeCondition = string.Join(" and ", fullList.Select(cur => string.Format("({0}.[UID] is null or {1}.EntityTypeId = {2})", cur.Item2, cur.Item2, entityTypeId)));
            // A result row counts as broken when at least one table in the chain lacks the UID.
            string brokenCondition = string.Join(" or ", fullList.Select(cur => string.Format("{0}.[UID] is null", cur.Item2)));
            // Ordering by the first non-null UID keeps all rows for one entity next to each other,
            // and the grouping loop below depends on that.
            string orderKey = string.Join(", ", fullList.Select(cur => string.Format("{0}.[UID]", cur.Item2)));
            string sqlSelect = string.Format("select {0} {1} where ({2}) and ({3}) order by coalesce({4})", selectRef, joinRef, typeCondition, brokenCondition, orderKey);
            DataTable data = _sqlAdapter.ExecuteQueryToDatatable(sqlSelect);
            // uid is the entity being scripted now, and exTablesCache marks by tuple index which
            // tables had a row for it.
            Guid? uid = null;
            bool[] exTablesCache = null;
            foreach (DataRow row in data.Rows)
            {
                foreach (var tuple in fullList)
                {
                    object cellValue = row[string.Format("{0}_UID", tuple.Item2)];
                    // A null cell means this table lacks the entity; that table is reported when
                    // the group is flushed.
                    if (cellValue == DBNull.Value)
                        continue;
                    Guid currentUid = (Guid)cellValue;
                    // A new UID starts a new group. First the tables missing from the previous
                    // group are listed, then a fresh cache and a GO-separated header are written.
                    // The first row always enters here because uid starts as null.
                    if (uid != currentUid)
                    {
                        if (exTablesCache != null)
                        {
                            foreach (var t in fullList)
                            {
                                if (!exTablesCache[t.Item3])
                                {
                                    sqlScriptText.AppendLine(string.Format("-- В таблице [model].[{0}] не найдена запись с UID={{{1}}}", t.Item1.Name, uid));
                                }
                            }
                        }
                        exTablesCache = new bool[fullList.Length];
                        sqlScriptText.AppendLine("GO");
                        sqlScriptText.AppendLine();
                        sqlScriptText.AppendLine(string.Format("-- Удаление сущности типа {0} с UID={{{1}}}", currentType.DisplayName, currentUid));
                    }
                    exTablesCache[tuple.Item3] = true;
                    uid = currentUid;
                    // A delete is written only for tables that do hold the row; for an entity
                    // present only in B this is a single delete from [model].[B].
                    var line = string.Format("delete from [model].[{0}] where [UID] = '{1}';", tuple.Item1.Name, currentUid);
                    sqlScriptText.AppendLine(line);
                }
            }
            // The last group never sees a UID change inside the loop, so its missing tables are
            // listed here. With no rows the cache stays null and nothing is written.
            if (exTablesCache != null)
            {
                foreach (var t in fullList)
                {
                    if (!exTablesCache[t.Item3])
                    {
                        sqlScriptText.AppendLine(string.Format("-- В таблице [model].[{0}] не найдена запись с UID={{{1}}}", t.Item1.Name, uid));
                    }
                }
            }
        }
    }
}
