/*
 * Deletes document rows from model.Document in two passes. An SQL statement first removes
 * documents that point at an object no longer present and are not tied to an existing report
 * template, and returns the number of rows removed. The cleaner then reads every document and
 * deletes, in one statement, those whose type name is not among the model's entity types. Each
 * pass writes to the log only when it removes something.
 */
using NLog;

using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dalritor.Core.QueryBuilder;

namespace Dalritor.Wpf.Controls.MessageWindow
{
    internal class UnusedObjectsCleaner
    {
        private readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        private readonly ISqlAdapter _sqlAdapter;
        private readonly IDataStructService _dataStructService;

        internal UnusedObjectsCleaner(ISqlAdapter sqlAdapter, IDataStructService dataStructService)
        {
            this._sqlAdapter = sqlAdapter;
            this._dataStructService = dataStructService;
        }

        public void Clean()
        {
            this.ClearDocuments();
        }

        /// <summary>
        /// Удаляет документы, которые не ссылаются на объекты, не ссылаются на системные справочники и на типы, которых нет в модели.
        /// </summary>
        private void ClearDocuments()
        {
            // документы объектов, которых нет в БД (включая документы шаблонов отчетов)
            var deletedCount = (int)this._sqlAdapter.ExecuteQueryToDatatable(@"delete
from model.Document
where RelObject_ID is not null
  and RelObject_ID not in (select UID from model.vObject)
  and (ReportTemplate is null or ReportTemplate not in (select UID from model.vReportTemplate));
select @@ROWCOUNT").Rows[0][0];
            // The second pass runs whether or not the first one deleted anything.
            if (deletedCount > 0)
            {
                this._logger.Info("Удалены документы несуществующих объектов: " + deletedCount);
            }

            // документы несуществующих типов
            var modelEntityNames = this._dataStructService.GetModel().GetEntityTypes()
                .Select(entityType => entityType.Name).ToArray();
            var badDocumentUids = new List<string>();
            // Reads every document row. These are rows the first delete left in place.
            var documentDt = this._sqlAdapter.ExecuteQueryToDatatable("select * from model.Document");
            foreach (DataRow documentRow in documentDt.Rows)
            {
                // Compares the database value as an object with each model name. A null
                // RelTypeName is read as DBNull, which matches no name, so such rows are deleted
                // as well.
                if (!modelEntityNames.Contains<object>(documentRow["RelTypeName"]))
                {
                    badDocumentUids.Add(documentRow["UID"].ToString());
                }
            }

            if (badDocumentUids.Count > 0)
            {
                // Each UID is wrapped in quotes, with apostrophes doubled, and joined into one IN
                // list. For example, ab and c'd give 'ab','c''d'.
                var uidString = string.Join(",", badDocumentUids.Select(uid => $"'{uid.Replace("'", "''")}'"));
                this._sqlAdapter.ExecuteNonQuery($"delete from model.Document where UID in({uidString})");
                this._logger.Info("Удалены документы несуществующих типов: " + badDocumentUids.Count);
            }
        }
    }
}
