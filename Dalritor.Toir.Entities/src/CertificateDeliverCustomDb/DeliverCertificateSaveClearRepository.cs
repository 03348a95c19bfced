/*
 * Stores per-counter totals calculated for flights in a historical table and an actual table, and
 * clears those tables. Save methods copy each calculated total into an in-memory DataTable shaped
 * like a table-valued parameter type and send it with one SQL command. Historical rows are plain
 * inserts tied to a flight, while actual rows are merged against existing rows on detail and
 * counter. Each public method opens its own connection, and nothing here wraps several calls in a
 * transaction. Callers therefore choose the order of clearing, saving and refreshing names in the
 * actual table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Dalritor.Core;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Interfaces.Algorithm;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Manager;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb
{
    /// <summary>
    /// Holds only the injected services and the event; no data is cached between calls.
    /// </summary>
    public class DeliverCertificateSaveClearRepository : IDeliverCertificateSaveRepository
    {
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly IDataStructService _dataStructService;
        private readonly IAuthenticationService _authenticationService;
        private readonly ISqlAdapter _sqlAdapter;
        /// <summary>
        /// Reaches historical rows only through their flight, whose Spravka_o_nalete must equal the
        /// certificate UID; rows without a matching flight are left in place.
        /// </summary>
        private const string DELETE_HISTORICAL_DATA_FOR_CERTIFICATE_QUERY = @"
delete data
from model.Dannie_istoricheskie data
inner join model.Rejs flight on flight.UID = data.Rejs
inner join model.Spravka spravka on spravka.UID = flight.Spravka_o_nalete
where spravka.UID = @SpravkaUid;
";
        private const string ENTITY_TYPE_ID_PARAM_NAME = "@EntityTypeId";
        private const string ENTITY_TYPE_NAME_PARAM_NAME = "@EntityTypeName";
        private const string USER_PARAM_NAME = "@User";
        private const string NOW_PARAM_NAME = "@Now";
        private const string HISTORICAL_DATA_TVP_PARAM_NAME = "@HistoricalDataTvp";
        private const string ACTUAL_DATA_TVP_PARAM_NAME = "@ActualDataTvp";
        private const string START_DATE_PARAM_NAME = "@StartDate";
        private const string INSERT_HISTORICAL_DATA_QUERY = @"
insert into [model].[Dannie_istoricheskie]
(
	[UID],
	[EntityTypeId],
	[EntityTypeName],
	[CreatedBy],
    [CreatedAt],
	[ModifiedAt],
	[ModifiedBy],

	[Schetchik],
	[Realjnij_AiKI],
	[Data],
	[Narabotka_SNE],
	[Narabotka_PPR],
	[Narabotka_Garantiya],
	[Ostatok_SNE],
	[Ostatok_PPR],
	[Ostatok_Garantiya],
	[Rejs],
    [Resurs_Garantiya],
    [Resurs_Do_1_remonta],
    [Resurs_Mezhremontnij],
    [Resurs_Naznachennij],
    [Narabotka])
select
    [UID],
    @EntityTypeId,
    @EntityTypeName,
    @User,
    @Now,
    @Now,
    @User,

    [Counter],
    [Detail],
    [DateTime],
    [TotalSne],
    [TotalPpr],
    [TotalGuarantee],
    [RemainderSne],
    [RemainderPpr],
    [RemainderGuarantee],
    [Flight],
    [Resurs_Garantiya],
    [Resurs_Do_1_remonta],
    [Resurs_Mezhremontnij],
    [Resurs_Naznachennij],
    [Narabotka]
from @HistoricalDataTvp;";

        /// <summary>
        /// Rows pair up on detail and counter; a matched row keeps its UID, entity type and
        /// creation audit fields, and only values and modification fields change. Source rows must
        /// be unique per detail and counter pair, since SQL Server rejects a MERGE that updates one
        /// target row twice. A null Detail or Counter never equals anything in SQL, so such a row
        /// is always inserted as new.
        /// </summary>
        private const string INSERT_OR_UPDATE_ACTUAL_DATA_QUERY = @"
merge [model].[Dannie_aktualjnie] as target
using (select * from @ActualDataTvp) as source
on target.[Realjnij_AiKI] = source.[Detail] 
and target.[Schetchik] = source.[Counter]
when matched then
    update set
        [ModifiedAt] = @Now,
	    [ModifiedBy] = @User,
	    [Data] = source.[DateTime],
	    [Narabotka_SNE] = source.[TotalSne],
	    [Narabotka_PPR] = source.[TotalPpr],
	    [Narabotka_Garantiya] = source.[TotalGuarantee],
	    [Ostatok_SNE] = source.[RemainderSne],
	    [Ostatok_PPR] = source.[RemainderPpr],
	    [Ostatok_Garantiya] = source.[RemainderGuarantee],
        [Resurs_Garantiya] = source.[Resurs_Garantiya],
        [Resurs_Do_1_remonta] = source.[Resurs_Do_1_remonta],
        [Resurs_Mezhremontnij] = source.[Resurs_Mezhremontnij],
        [Resurs_Naznachennij] = source.[Resurs_Naznachennij]
when not matched then
    insert
    (
	    [UID],
	    [EntityTypeId],
	    [EntityTypeName],
	    [CreatedBy],
        [CreatedAt],
	    [ModifiedAt],
	    [ModifiedBy],

	    [Schetchik],
	    [Realjnij_AiKI],
	    [Data],
	    [Narabotka_SNE],
	    [Narabotka_PPR],
	    [Narabotka_Garantiya],
	    [Ostatok_SNE],
	    [Ostatok_PPR],
	    [Ostatok_Garantiya],
        [Resurs_Garantiya],
        [Resurs_Do_1_remonta],
        [Resurs_Mezhremontnij],
        [Resurs_Naznachennij])
    values (
        source.[UID],
        @EntityTypeId,
        @EntityTypeName,
        @User,
        @Now,
        @Now,
        @User,

        source.[Counter],
        source.[Detail],
        source.[DateTime],
        source.[TotalSne],
        source.[TotalPpr],
        source.[TotalGuarantee],
        source.[RemainderSne],
        source.[RemainderPpr],
        source.[RemainderGuarantee],
        source.[Resurs_Garantiya],
        source.[Resurs_Do_1_remonta],
        source.[Resurs_Mezhremontnij],
        source.[Resurs_Naznachennij]
    );";

        /// <summary>
        /// Copies Name from the full-calculation view onto every row of the actual table with the
        /// same UID, not only onto rows saved in the last call.
        /// </summary>
        private const string UPDATE_ACTUAL_TOTAL_VALUES_QUERY = @"
update [model].[Dannie_aktualjnie]
set [Name] = fc.[Name]
from [model].[Dannie_aktualjnie] d
inner join [model].[vDannie_aktualjnie_FullCalc] fc 
on d.[UID] = fc.[UID]";

        /// <summary>
        /// Removes every row of the actual table, with no filter.
        /// </summary>
        private const string CLEAR_ACTUAL_DISCHARGES_QUERY = @"
truncate table [model].[Dannie_aktualjnie];";

        private const string CLEAR_HISTORICAL_DISCHARGES_FROM_DATE_QUERY = @"
delete from [model].[Dannie_istoricheskie] 
where [Data] >= @StartDate;";

        private const string CLEAR_HISTORICAL_DISCHARGES_QUERY = @"
truncate table [model].[Dannie_istoricheskie];";

        public DeliverCertificateSaveClearRepository(IDbConnectionManager dbConnectionManager, IDataStructService dataStructService,
            IAuthenticationService authenticationService, ISqlAdapter sqlAdapter)
        {
            _dbConnectionManager = dbConnectionManager;
            _dataStructService = dataStructService;
            _authenticationService = authenticationService;
            _sqlAdapter = sqlAdapter;
        }

        public void DeleteHistoricalDataForCertificate(IWorkCertificate certificate)
        {
            // The certificate's identifier is turned into a Guid so that it can be compared with
            // the UID column.
            var sheetUid = UniqueIdentifierHelper.GetGuid(certificate.Uid);

            var parameters = new[]
            {
                new KeyValuePair<string, object>("@SpravkaUid", sheetUid)
            };

            // Unlike the save methods, this call goes through the SQL adapter, with each pair
            // wrapped as a named parameter holding a constant.
            _sqlAdapter.ExecuteQuery(DELETE_HISTORICAL_DATA_FOR_CERTIFICATE_QUERY, parameters.Select(p => new SqlStoredProcedureParameter
            {
                Name = p.Key,
                Value = new SqlConstant(p.Value)
            }));
        }

        /// <summary>
        /// ADO.NET binds a DataTable to a table-valued parameter by column position, so this order
        /// and these types must match the dbo.HistoricalDataInsert type on the server.
        /// </summary>
        private static DataTable CreateHistoricalValuesDataTable()
        {
            return new DataTable
            {
                Columns =
                {
                    {"UID", typeof(Guid)},
                    {"Counter", typeof(Guid)},
                    {"Detail", typeof(Guid)},
                    {"DateTime", typeof(DateTime)},
                    {"TotalSne", typeof(decimal)},
                    {"TotalPpr", typeof(decimal)},
                    {"TotalGuarantee", typeof(decimal)},
                    {"RemainderSne", typeof(decimal)},
                    {"RemainderPpr", typeof(decimal)},
                    {"RemainderGuarantee", typeof(decimal)},
                    {"Flight", typeof(Guid)},
                    {"Resurs_Garantiya", typeof(Guid)},
                    {"Resurs_Do_1_remonta", typeof(Guid)},
                    {"Resurs_Mezhremontnij", typeof(Guid)},
                    {"Resurs_Naznachennij", typeof(Guid)},
                    {"Narabotka", typeof(decimal)}
                }
            };
        }

        /// <summary>
        /// Same layout as the historical table minus Flight and Narabotka; it must match
        /// dbo.ActualDataInsert column by column.
        /// </summary>
        private static DataTable CreateActualValuesDataTable()
        {
            return new DataTable
            {
                Columns =
                {
                    {"UID", typeof(Guid)},
                    {"Counter", typeof(Guid)},
                    {"Detail", typeof(Guid)},
                    {"DateTime", typeof(DateTime)},
                    {"TotalSne", typeof(decimal)},
                    {"TotalPpr", typeof(decimal)},
                    {"TotalGuarantee", typeof(decimal)},
                    {"RemainderSne", typeof(decimal)},
                    {"RemainderPpr", typeof(decimal)},
                    {"RemainderGuarantee", typeof(decimal)},
                    {"Resurs_Garantiya", typeof(Guid)},
                    {"Resurs_Do_1_remonta", typeof(Guid)},
                    {"Resurs_Mezhremontnij", typeof(Guid)},
                    {"Resurs_Naznachennij", typeof(Guid)}
                }
            };
        }

        /// <summary>
        /// Fills the columns shared by both tables. Any reference that is null, or whose Uid gives
        /// no Guid, becomes a database null rather than throwing.
        /// </summary>
        private static void FillActualDataRow(ICalculatedCounterTotalValue totalValue, DataRow row)
        {
            // A new sequential Guid is made for every row; the merge uses it only when it inserts,
            // so matched rows keep their stored UID.
            row["UID"] = SequentialGuidGenerator.NewSequentialGuid(SequentialGuidType.SequentialAsBinary);

            // The converter is null if the counter, its class or its value type is missing; in
            // that case all six numeric columns are written as nulls.
            var converter = totalValue.Counter?.CounterClass?.ValueType?.Converter;
            row["Counter"] = totalValue.Counter == null ? (object)DBNull.Value : UniqueIdentifierHelper.MaybeGetGuid(totalValue.Counter.Uid) ?? (object)DBNull.Value;
            row["Detail"] = totalValue.Detail == null ?  (object)DBNull.Value : UniqueIdentifierHelper.MaybeGetGuid(totalValue.Detail.Uid) ?? (object)DBNull.Value;
            // DateTime is copied as given, without conversion.
            row["DateTime"] = totalValue.DateTime;
            if (converter != null)
            {
                // ConvertBack turns each calculated value back into its stored form; a null result
                // becomes a database null. For example, a null TotalSne leaves only that column
                // empty while the other five still get values.
                row["TotalSne"] = (object)converter.ConvertBack(totalValue.TotalSne) ?? DBNull.Value;
                row["TotalPpr"] = (object)converter.ConvertBack(totalValue.TotalPpr) ?? DBNull.Value;
                row["TotalGuarantee"] = (object)converter.ConvertBack(totalValue.TotalGuarantee) ?? DBNull.Value;
                row["RemainderSne"] = (object)converter.ConvertBack(totalValue.RemainderSne) ?? DBNull.Value;
                row["RemainderPpr"] = (object)converter.ConvertBack(totalValue.RemainderPpr) ?? DBNull.Value;
                row["RemainderGuarantee"] = (object)converter.ConvertBack(totalValue.RemainderGuarantee) ?? DBNull.Value;
            }
            else
            {
                row["TotalSne"] = DBNull.Value;
                row["TotalPpr"] = DBNull.Value;
                row["TotalGuarantee"] = DBNull.Value;
                row["RemainderSne"] = DBNull.Value;
                row["RemainderPpr"] = DBNull.Value;
                row["RemainderGuarantee"] = DBNull.Value;
            }
            row["Resurs_Garantiya"] = totalValue.ResourceGuarantee == null ? (object)DBNull.Value : UniqueIdentifierHelper.MaybeGetGuid(totalValue.ResourceGuarantee.Uid) ?? (object)DBNull.Value;
            row["Resurs_Do_1_remonta"] = totalValue.ResourceBeforeFirstRepair == null ? (object)DBNull.Value : UniqueIdentifierHelper.MaybeGetGuid(totalValue.ResourceBeforeFirstRepair.Uid) ?? (object)DBNull.Value;
            row["Resurs_Mezhremontnij"] = totalValue.ResourceBetweenRepair == null ? (object)DBNull.Value : UniqueIdentifierHelper.MaybeGetGuid(totalValue.ResourceBetweenRepair.Uid) ?? (object)DBNull.Value;
            row["Resurs_Naznachennij"] =  totalValue.ResourceAssigned == null ?  (object)DBNull.Value : UniqueIdentifierHelper.MaybeGetGuid(totalValue.ResourceAssigned.Uid) ?? (object)DBNull.Value;
        }

        /// <summary>
        /// Fills every actual column first and then adds Flight and Narabotka, so the row must come
        /// from the historical table; the DataRow indexer throws ArgumentException for a column the
        /// table lacks.
        /// </summary>
        private static void FillHistoricalDataRow(ICalculatedCounterTotalValue totalValue, DataRow row)
        {
            FillActualDataRow(totalValue, row);

            row["Flight"] = totalValue.Flight == null ? (object) DBNull.Value : UniqueIdentifierHelper.MaybeGetGuid(totalValue.Flight.Uid) ?? (object)DBNull.Value;
            var converter = totalValue.Counter?.CounterClass?.ValueType?.Converter;
            if (converter != null)
            {
                // The increment goes through the same converter as the totals and becomes
                // Narabotka.
                row["Narabotka"] = (object)converter.ConvertBack(totalValue.Increment) ?? DBNull.Value;
            }
            else
            {
                row["Narabotka"] = DBNull.Value;
            }
        }

        /// <summary>
        /// Raised with the values passed to SaveHistoricalDischarges before they are written; not
        /// raised when that sequence is empty.
        /// </summary>
        public event Action<IEnumerable<ICalculatedCounterTotalValue>> SavedHistoricalValues;

        public void SaveHistoricalDischarges(IFlight flight, IEnumerable<ICalculatedCounterTotalValue> historicalValues)
        {
            // An empty sequence returns before the event, the model lookup or any connection. The
            // sequence is enumerated here, by handlers and again in the loop, so a lazily built
            // sequence is evaluated each time.
            if (!historicalValues.Any()) return;
            // Handlers run synchronously, so an exception in a handler stops the save before
            // anything is written.
            SavedHistoricalValues?.Invoke(historicalValues);

            // The entity type id is looked up by name in the data model on every call.
            var entityTypeId = _dataStructService.GetModel().GetEntityType("Dannie_istoricheskie").Id;

            var table = CreateHistoricalValuesDataTable();
            foreach (var v in historicalValues)
            {
                var row = table.NewRow();
                FillHistoricalDataRow(v, row);
                table.Rows.Add(row);
            }

            // The connection manager's connection must be a SqlConnection, or the cast throws; the
            // using block disposes it when the insert ends.
            using (var conn = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
            {
                // Opens only when not already open, so an already open connection is used as it
                // is.
                if (conn.State != ConnectionState.Open) conn.Open();

                var command = new SqlCommand()
                {
                    CommandType = CommandType.Text,
                    CommandText = INSERT_HISTORICAL_DATA_QUERY,
                    Connection = conn,
                    CommandTimeout = _dbConnectionManager.SqlCommandTimeout
                };
                command.Parameters.AddWithValue(ENTITY_TYPE_ID_PARAM_NAME, entityTypeId);
                command.Parameters.AddWithValue(ENTITY_TYPE_NAME_PARAM_NAME, "Dannie_istoricheskie");
                // The current identity's name becomes both CreatedBy and ModifiedBy.
                command.Parameters.AddWithValue(USER_PARAM_NAME, _authenticationService.Identity.Name);
                // Local time is read once, so every row in the batch gets the same timestamp.
                command.Parameters.AddWithValue(NOW_PARAM_NAME, DateTime.Now);
                // TypeName must name a table type that exists in the database, or the command
                // fails.
                var tvpParam = new SqlParameter(HISTORICAL_DATA_TVP_PARAM_NAME, SqlDbType.Structured)
                {
                    TypeName = "dbo.HistoricalDataInsert",
                    Value = table
                };
                command.Parameters.Add(tvpParam);
                command.ExecuteNonQuery();
            }

        }

        /// <summary>
        /// There is no empty check here: an empty sequence still sends the merge with an empty TVP,
        /// which changes nothing. No event is raised for actual values.
        /// </summary>
        public void SaveActualDischarges(IEnumerable<ICalculatedCounterTotalValue> actualValues)
        {
            var entityTypeId = _dataStructService.GetModel().GetEntityType("Dannie_aktualjnie").Id;

            var table = CreateActualValuesDataTable();
            foreach (var v in actualValues)
            {
                var row = table.NewRow();
                FillActualDataRow(v, row);
                table.Rows.Add(row);
            }

            using (var conn = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
            {
                if (conn.State != ConnectionState.Open) conn.Open();

                var command = new SqlCommand()
                {
                    CommandType = CommandType.Text,
                    CommandText = INSERT_OR_UPDATE_ACTUAL_DATA_QUERY,
                    Connection = conn,
                    CommandTimeout = _dbConnectionManager.SqlCommandTimeout
                };
                command.Parameters.AddWithValue(ENTITY_TYPE_ID_PARAM_NAME, entityTypeId);
                command.Parameters.AddWithValue(ENTITY_TYPE_NAME_PARAM_NAME, "Dannie_aktualjnie");
                command.Parameters.AddWithValue(USER_PARAM_NAME, _authenticationService.Identity.Name);
                command.Parameters.AddWithValue(NOW_PARAM_NAME, DateTime.Now);
                var tvpParam = new SqlParameter(ACTUAL_DATA_TVP_PARAM_NAME, SqlDbType.Structured)
                {
                    TypeName = "dbo.ActualDataInsert",
                    Value = table
                };
                command.Parameters.Add(tvpParam);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Refreshes Name on all actual rows from the view; it is meant to be called after actual
        /// values are saved, because rows inserted by the merge get no Name from it.
        /// </summary>
        public void UpdateActualDischarges()
        {
            using (var conn = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
            {
                var command = new SqlCommand
                {
                    CommandType = CommandType.Text,
                    Connection = conn,
                    CommandTimeout = _dbConnectionManager.SqlCommandTimeout
                };
                // The connection is opened after the command is built, which works because the
                // command only needs it when it runs.
                if (conn.State != ConnectionState.Open) conn.Open();

                command.CommandText = UPDATE_ACTUAL_TOTAL_VALUES_QUERY;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Empties the actual table completely; no argument limits what is removed.
        /// </summary>
        public void ClearActualDischarges()
        {
            using (var conn = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
            {
                var command = new SqlCommand
                {
                    CommandType = CommandType.Text,
                    Connection = conn,
                    CommandTimeout = _dbConnectionManager.SqlCommandTimeout
                };
                if (conn.State != ConnectionState.Open) conn.Open();

                command.CommandText = CLEAR_ACTUAL_DISCHARGES_QUERY;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// With a date, deletes historical rows dated on or after it; with null, truncates the
        /// whole table. For example, a value at midnight of a day keeps earlier rows and removes
        /// that day's rows and everything later.
        /// </summary>
        public void ClearHistoricalDischarges(DateTime? dateFrom)
        {
            using (var conn = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
            {
                var command = new SqlCommand
                {
                    CommandType = CommandType.Text,
                    Connection = conn,
                    CommandTimeout = _dbConnectionManager.SqlCommandTimeout
                };
                if (conn.State != ConnectionState.Open) conn.Open();

                if (dateFrom.HasValue)
                {
                    command.CommandText = CLEAR_HISTORICAL_DISCHARGES_FROM_DATE_QUERY;
                    // The nullable argument already has a value here, so the parameter gets that
                    // date and not a database null.
                    command.Parameters.AddWithValue(START_DATE_PARAM_NAME, dateFrom);
                }
                else
                {
                    command.CommandText = CLEAR_HISTORICAL_DISCHARGES_QUERY;
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
