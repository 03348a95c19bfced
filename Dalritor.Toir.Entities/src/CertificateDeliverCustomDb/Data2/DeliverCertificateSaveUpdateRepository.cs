/*
 * Writes calculated counter totals into two model tables, a per-flight history table and a table
 * of actual values, and runs set-based deletes and refreshes on them. Each save turns the input
 * values into a DataTable, sends it as a table-valued parameter, and runs one SQL batch that
 * deletes stored rows missing from the input, updates rows whose values changed and inserts new
 * ones. Audit columns are stamped with the current identity name and local time. Most methods take
 * a connection from the connection manager and dispose it when done, while deleting a report's
 * history goes through the SQL adapter. The history save raises an event with the values before it
 * writes them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Principal;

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

using System.Data.Common;
using System.Data.SqlClient;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    public class DeliverCertificateSaveUpdateRepository : IDeliverCertificateSaveRepository
    {
        /// <summary>
        /// Model metadata source; the saves look up entity type ids in it and store them on
        /// inserted rows.
        /// </summary>
        private readonly IDataStructService _dataStructService;
        /// <summary>
        /// Supplies the connections and the command timeout; each method wraps the connection it
        /// gets in a using block, so it is disposed when the method ends.
        /// </summary>
        private readonly IDbConnectionManager _dbConnectionManager;
        /// <summary>
        /// Its identity name goes into the CreatedBy and ModifiedBy audit columns.
        /// </summary>
        private readonly IAuthenticationService _authenticationService;
        /// <summary>
        /// Used only by DeleteHistoricalDataForCertificate, which passes its parameters as adapter
        /// parameter objects instead of building a SqlCommand.
        /// </summary>
        private readonly ISqlAdapter _sqlAdapter;

        #region SQL queries

        private const string UPDATE_HISTORICAL_DATA_QUERY = @"
delete target
from [model].[Dannie_istoricheskie] target
left outer join @HistoricalDataTvp source
on target.[Rejs] = source.[Flight]
	and target.[Realjnij_AiKI] = source.[Detail]
	and target.[Schetchik] = source.[Counter]
where source.[Counter] is null and target.[Rejs] = @FlightUid;

update [model].[Dannie_istoricheskie] set 
    [ModifiedAt] =                   @Now,
    [ModifiedBy] =                   @User,

    [Data] =                 source.[DateTime],
    [Narabotka_SNE] =        source.[TotalSne],
    [Narabotka_PPR] =        source.[TotalPpr],
    [Narabotka_Garantiya] =  source.[TotalGuarantee],
    [Ostatok_SNE] =          source.[RemainderSne],
    [Ostatok_PPR] =          source.[RemainderPpr],
    [Ostatok_Garantiya] =    source.[RemainderGuarantee],
    [Resurs_Garantiya] =     source.[Resurs_Garantiya],
    [Resurs_Do_1_remonta] =  source.[Resurs_Do_1_remonta],
    [Resurs_Mezhremontnij] = source.[Resurs_Mezhremontnij],
    [Resurs_Naznachennij] =  source.[Resurs_Naznachennij],
    [Narabotka] =            source.[Narabotka]
from [model].[Dannie_istoricheskie] target
inner join @HistoricalDataTvp as source
on target.[Rejs] = source.[Flight]
	and target.[Realjnij_AiKI] = source.[Detail]
	and target.[Schetchik] = source.[Counter]
where exists (
    select target.[Data], target.[Narabotka_SNE], target.[Narabotka_PPR], target.[Narabotka_Garantiya],
           target.[Ostatok_SNE], target.[Ostatok_PPR], target.[Ostatok_Garantiya],
           target.[Resurs_Garantiya], target.[Resurs_Do_1_remonta], target.[Resurs_Mezhremontnij],
           target.[Resurs_Naznachennij], target.[Narabotka]
    except
    select source.[DateTime], source.[TotalSne], source.[TotalPpr], source.[TotalGuarantee],
           source.[RemainderSne], source.[RemainderPpr], source.[RemainderGuarantee],
           source.[Resurs_Garantiya], source.[Resurs_Do_1_remonta], source.[Resurs_Mezhremontnij],
           source.[Resurs_Naznachennij], source.[Narabotka])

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
    [Narabotka]
)
select
    source.[Uid],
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
    source.[Flight],
    source.[Resurs_Garantiya],
    source.[Resurs_Do_1_remonta],
    source.[Resurs_Mezhremontnij],
    source.[Resurs_Naznachennij],
    source.[Narabotka]
from @HistoricalDataTvp source
left outer join [model].[Dannie_istoricheskie] target
on target.[Rejs] = source.[Flight]
	and target.[Realjnij_AiKI] = source.[Detail]
	and target.[Schetchik] = source.[Counter]
where target.[Schetchik] is null;
";
        /// <summary>
        /// Same three-step batch keyed by part and counter only. The delete has no filter, so every
        /// stored row whose part and counter pair is absent from the input is removed; passing an
        /// empty set empties the table.
        /// </summary>
        private const string UPDATE_ACTUAL_DATA_QUERY = @"
delete target
from [model].[Dannie_aktualjnie] target
left outer join @ActualDataTvp source
on target.[Realjnij_AiKI] = source.[Detail]
	and target.[Schetchik] = source.[Counter]
where source.[Counter] is null;

update [model].[Dannie_aktualjnie] set 
    [ModifiedAt] =                   @Now,
    [ModifiedBy] =                   @User,
    
    [Data] =                 source.[DateTime],
    [Narabotka_SNE] =        source.[TotalSne],
    [Narabotka_PPR] =        source.[TotalPpr],
    [Narabotka_Garantiya] =  source.[TotalGuarantee],
    [Ostatok_SNE] =          source.[RemainderSne],
    [Ostatok_PPR] =          source.[RemainderPpr],
    [Ostatok_Garantiya] =    source.[RemainderGuarantee],
    [Resurs_Garantiya] =     source.[Resurs_Garantiya],
    [Resurs_Do_1_remonta] =  source.[Resurs_Do_1_remonta],
    [Resurs_Mezhremontnij] = source.[Resurs_Mezhremontnij],
    [Resurs_Naznachennij] =  source.[Resurs_Naznachennij]
from [model].[Dannie_aktualjnie] target
inner join @ActualDataTvp as source
on target.[Realjnij_AiKI] = source.[Detail]
	and target.[Schetchik] = source.[Counter]
where exists (
    select target.[Data], target.[Narabotka_SNE], target.[Narabotka_PPR], target.[Narabotka_Garantiya],
           target.[Ostatok_SNE], target.[Ostatok_PPR], target.[Ostatok_Garantiya],
           target.[Resurs_Garantiya], target.[Resurs_Do_1_remonta], target.[Resurs_Mezhremontnij],
           target.[Resurs_Naznachennij]
    except
    select source.[DateTime], source.[TotalSne], source.[TotalPpr], source.[TotalGuarantee],
           source.[RemainderSne], source.[RemainderPpr], source.[RemainderGuarantee],
           source.[Resurs_Garantiya], source.[Resurs_Do_1_remonta], source.[Resurs_Mezhremontnij],
           source.[Resurs_Naznachennij])

insert into [model].[Dannie_aktualjnie]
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
    [Resurs_Naznachennij]
)
select
    source.[Uid],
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
from @ActualDataTvp source
left outer join [model].[Dannie_aktualjnie] target
on target.[Realjnij_AiKI] = source.[Detail]
	and target.[Schetchik] = source.[Counter]
where target.[Schetchik] is null;
";

        /// <summary>
        /// The where clause on s.[Spravka_raznesena] turns the left joins into inner ones in
        /// effect: a row with no flight or no report yields NULL there, fails the comparison and is
        /// kept.
        /// </summary>
        private const string CLEAR_HISTORICAL_DISCHARGES_FROM_DATE_QUERY = @"
delete from [model].[Dannie_istoricheskie]
from [model].[Dannie_istoricheskie] d
left outer join model.[Rejs] r on d.[Rejs] = r.[UID]
left outer join model.[Spravka] s on r.[Spravka_o_nalete] = s.[UID]
where d.[Data] >= @dateFrom AND s.[Spravka_raznesena] = 0;
";

        /// <summary>
        /// Same as the dated variant but with no date bound: every history row tied to a report
        /// with Spravka_raznesena = 0 is removed.
        /// </summary>
        private const string CLEAR_HISTORICAL_DISCHARGES_QUERY = @"
delete from [model].[Dannie_istoricheskie]
from [model].[Dannie_istoricheskie] d
left outer join model.[Rejs] r on d.[Rejs] = r.[UID]
left outer join model.[Spravka] s on r.[Spravka_o_nalete] = s.[UID]
where s.[Spravka_raznesena] = 0;
";

        /// <summary>
        /// Inner joins, so only history rows whose flight links to this report are removed,
        /// whatever its posted flag.
        /// </summary>
        private const string DELETE_HISTORICAL_DATA_FOR_CERTIFICATE_QUERY = @"
delete data
from model.Dannie_istoricheskie data
inner join model.Rejs flight on flight.UID = data.Rejs
inner join model.Spravka spravka on spravka.UID = flight.Spravka_o_nalete
where spravka.UID = @SpravkaUid;
";

        /// <summary>
        /// Copies Name from the full-calculation view onto each actual row with a matching UID;
        /// rows missing from the view keep their old Name.
        /// </summary>
        private const string UPDATE_ACTUAL_TOTAL_VALUES_QUERY = @"
update [model].[Dannie_aktualjnie]
set [Name] = fc.[Name]
from [model].[Dannie_aktualjnie] d
inner join [model].[vDannie_aktualjnie_FullCalc] fc 
on d.[UID] = fc.[UID]";
        #endregion

        /// <summary>
        /// Only stores the four services; nothing is queried until a method runs.
        /// </summary>
        public DeliverCertificateSaveUpdateRepository(IDataStructService dataStructService, IDbConnectionManager dbConnectionManager, IAuthenticationService authenticationService, ISqlAdapter sqlAdapter)
        {
            _dataStructService = dataStructService;
            _dbConnectionManager = dbConnectionManager;
            _authenticationService = authenticationService;
            _sqlAdapter = sqlAdapter;
        }

        /// <summary>
        /// Removes every history row whose flight points to the given report, in one statement
        /// through the SQL adapter.
        /// </summary>
        public void DeleteHistoricalDataForCertificate(IWorkCertificate certificate)
        {
            var certificateGuid = certificate.Uid.GetGuid();
            // The name-to-value map is turned into adapter parameters below, each value wrapped in
            // a SqlConstant.
            var parameters = new Dictionary<string, object>
            {
                {"@SpravkaUid", certificateGuid}
            };
            _sqlAdapter.ExecuteQuery(DELETE_HISTORICAL_DATA_FOR_CERTIFICATE_QUERY,
                parameters.Select(p => new SqlStoredProcedureParameter
                {
                    Name = p.Key,
                    Value = new SqlConstant(p.Value)
                }));
        }

        /// <summary>
        /// Replaces the whole actual-values table with the given set in one batch; an empty set
        /// still runs and clears the table.
        /// </summary>
        public void SaveActualDischarges(IEnumerable<ICalculatedCounterTotalValue> actualValues)
        {
            // The model entity type id is stored on inserted rows so they are recognised as
            // Dannie_aktualjnie records.
            var entityTypeId = _dataStructService.GetModel().GetEntityType("Dannie_aktualjnie").Id;
            // Built empty with the column layout of the server type; every input value adds
            // exactly one row.
            var actualValuesTable = CreateActualValuesDataTable();

            foreach (var actualValue in actualValues)
            {
                DataRow newRow = actualValuesTable.NewRow();
                FillActualDataRow(actualValue, newRow);
                actualValuesTable.Rows.Add(newRow);
            }

            // The cast is needed because structured parameters are SqlClient types; a connection
            // of another kind fails here with an InvalidCastException.
            using (SqlConnection sqlConnection = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
            {
                // The connection may come back already open, and opening an open SqlConnection
                // throws, so it is opened only when needed.
                if (sqlConnection.State != ConnectionState.Open)
                {
                    sqlConnection.Open();
                }

                SqlCommand command = new SqlCommand
                {
                    CommandType = CommandType.Text,
                    CommandText = UPDATE_ACTUAL_DATA_QUERY,
                    Connection = sqlConnection,
                    CommandTimeout = _dbConnectionManager.SqlCommandTimeout
                };
                // @User and @Now fill both the created and modified audit columns on insert, and
                // only the modified ones on update.
                command.Parameters.AddWithValue("@EntityTypeId", entityTypeId);
                // Must be the same model name that was used for the entity type id lookup above.
                command.Parameters.AddWithValue("@EntityTypeName", "Dannie_aktualjnie");
                command.Parameters.AddWithValue("@User", _authenticationService.Identity.Name);
                // Taken once, so every row touched by this batch gets the same local timestamp.
                command.Parameters.AddWithValue("@Now", DateTime.Now);
                // TypeName must name the server table type, and the DataTable columns must match
                // that type's column order and types.
                SqlParameter parameter = new SqlParameter("@ActualDataTvp", SqlDbType.Structured)
                {
                    TypeName = "dbo.ActualDataInsert",
                    Value = actualValuesTable
                };
                command.Parameters.Add(parameter);
                // The delete, update and insert statements go to the server together in a single
                // round trip.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Raised by SaveHistoricalDischarges with the same sequence it then reads again, so a
        /// lazily built sequence is evaluated several times: by Any, possibly by subscribers, and
        /// by the loop.
        /// </summary>
        public event Action<IEnumerable<ICalculatedCounterTotalValue>> SavedHistoricalValues;

        /// <summary>
        /// Syncs the stored history of one flight with the given values through the same delete,
        /// update and insert pattern as the actual save, with the delete step limited to that
        /// flight.
        /// </summary>
        public void SaveHistoricalDischarges(IFlight flight, IEnumerable<ICalculatedCounterTotalValue> historicalValues)
        {
            // Returning early keeps an empty input from running the batch, whose delete step would
            // erase all history of this flight.
            if (!historicalValues.Any())
            {
                return;
            }

            // Subscribers get the values before they are written, so they are notified even if the
            // save then fails.
            SavedHistoricalValues?.Invoke(historicalValues);

            // Looked up on every call, and it throws through the model if the entity type is
            // missing, before any connection is opened.
            var entityTypeId = _dataStructService.GetModel().GetEntityType("Dannie_istoricheskie").Id;
            var historicalValuesTable = CreateHistoricalValuesDataTable();

            // Each value becomes one row; history rows also carry the flight and the per-flight
            // increment.
            foreach (var historicalValue in historicalValues)
            {
                DataRow newRow = historicalValuesTable.NewRow();
                FillHistoricalDataRow(historicalValue, newRow);
                historicalValuesTable.Rows.Add(newRow);
            }

            // Same connection handling as the actual save: cast to SqlConnection, opened only if
            // closed, disposed at the end.
            using (SqlConnection sqlConnection = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
            {
                if (sqlConnection.State != ConnectionState.Open)
                {
                    sqlConnection.Open();
                }

                SqlCommand command = new SqlCommand
                {
                    CommandType = CommandType.Text,
                    CommandText = UPDATE_HISTORICAL_DATA_QUERY,
                    Connection = sqlConnection,
                    CommandTimeout = _dbConnectionManager.SqlCommandTimeout
                };
                command.Parameters.AddWithValue("@EntityTypeId", entityTypeId);
                command.Parameters.AddWithValue("@EntityTypeName", "Dannie_istoricheskie");
                // The identity name is read at save time, so the audit columns show whoever is
                // signed in when the call runs.
                command.Parameters.AddWithValue("@User", _authenticationService.Identity.Name);
                command.Parameters.AddWithValue("@Now", DateTime.Now);
                // Limits the delete step to this flight; input rows are expected to belong to the
                // same flight.
                command.Parameters.AddWithValue("@FlightUid", flight.Uid.GetGuid());
                // The server type name differs from the actual save's, and so does its layout,
                // with a Flight and a Narabotka column added.
                SqlParameter parameter = new SqlParameter("@HistoricalDataTvp", SqlDbType.Structured)
                {
                    TypeName = "dbo.HistoricalDataInsert",
                    Value = historicalValuesTable
                };
                command.Parameters.Add(parameter);
                // Runs the three statements; rows of other flights in the table are not deleted,
                // but input rows carrying another flight can still be updated or inserted.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Column order and types must match the server type dbo.HistoricalDataInsert, which the
        /// batch reads by name.
        /// </summary>
        private static DataTable CreateHistoricalValuesDataTable()
        {
            // Flight sits between the remainder columns and the resource columns and Narabotka
            // comes last, so the order differs from the actual table and not only by appended
            // columns.
            return new DataTable
            {
                Columns =
                {
                    {"Uid", typeof (Guid)},
                    {"Counter", typeof (Guid)},
                    {"Detail", typeof (Guid)},
                    {"DateTime", typeof (DateTime)},
                    {"TotalSne", typeof (decimal)},
                    {"TotalPpr", typeof (decimal)},
                    {"TotalGuarantee", typeof (decimal)},
                    {"RemainderSne", typeof (decimal)},
                    {"RemainderPpr", typeof (decimal)},
                    {"RemainderGuarantee", typeof (decimal)},
                    {"Flight", typeof (Guid)},
                    {"Resurs_Garantiya", typeof (Guid)},
                    {"Resurs_Do_1_remonta", typeof (Guid)},
                    {"Resurs_Mezhremontnij", typeof (Guid)},
                    {"Resurs_Naznachennij", typeof (Guid)},
                    {"Narabotka", typeof (decimal)}
                }
            };
        }

        /// <summary>
        /// Column order and types must match the server type dbo.ActualDataInsert.
        /// </summary>
        private static DataTable CreateActualValuesDataTable()
        {
            // The first column is spelled UID here and Uid in the history table; table-valued
            // parameter values reach the server type by position, and the batch uses the server
            // type's own column names.
            return new DataTable
            {
                Columns =
                {
                    {"UID", typeof (Guid)},
                    {"Counter", typeof (Guid)},
                    {"Detail", typeof (Guid)},
                    {"DateTime", typeof (DateTime)},
                    {"TotalSne", typeof (decimal)},
                    {"TotalPpr", typeof (decimal)},
                    {"TotalGuarantee", typeof (decimal)},
                    {"RemainderSne", typeof (decimal)},
                    {"RemainderPpr", typeof (decimal)},
                    {"RemainderGuarantee", typeof (decimal)},
                    {"Resurs_Garantiya", typeof (Guid)},
                    {"Resurs_Do_1_remonta", typeof (Guid)},
                    {"Resurs_Mezhremontnij", typeof (Guid)},
                    {"Resurs_Naznachennij", typeof (Guid)}
                }
            };
        }

        /// <summary>
        /// Shared by both saves: it fills the fourteen common columns, and FillHistoricalDataRow
        /// adds the rest. Missing references and missing values become DBNull.
        /// </summary>
        private static void FillActualDataRow(ICalculatedCounterTotalValue totalValue, DataRow row)
        {
            // A new id is made for every row, but only inserted rows use it; updated rows keep
            // their stored UID.
            row["UID"] = SequentialGuidGenerator.NewSequentialGuid(SequentialGuidType.SequentialAtEnd);
            // A NULL counter or part never equals anything in the batch joins, so such a row is
            // inserted as new, and on a later save it is removed by the delete step, because no
            // input row can match it.
            row["Counter"] = (object)totalValue.Counter?.Uid.MaybeGetGuid() ?? DBNull.Value;
            row["Detail"] = (object)totalValue.Detail?.Uid.MaybeGetGuid() ?? DBNull.Value;
            // Copied as is; the update step compares it with the stored Data value, so any change
            // in time triggers an update.
            row["DateTime"] = totalValue.DateTime;
            // Counter values are turned back to decimals by the counter class converter; with no
            // converter, every figure is stored as NULL.
            IConverter<IValue, decimal?> converter = totalValue.Counter?.CounterClass?.ValueType?.Converter;
            // Example: if ConvertBack returns null for TotalSne, the column gets DBNull; if it
            // returns 12.5, the decimal 12.5 is stored.
            if (converter != null)
            {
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
            // The four resource references are stored as ids, or as DBNull when the reference or
            // its id is absent.
            row["Resurs_Garantiya"] = (object)totalValue.ResourceGuarantee?.Uid.MaybeGetGuid() ?? DBNull.Value;
            row["Resurs_Do_1_remonta"] = (object)totalValue.ResourceBeforeFirstRepair?.Uid.MaybeGetGuid() ?? DBNull.Value;
            row["Resurs_Mezhremontnij"] = (object)totalValue.ResourceBetweenRepair?.Uid.MaybeGetGuid() ?? DBNull.Value;
            row["Resurs_Naznachennij"] = (object)totalValue.ResourceAssigned?.Uid.MaybeGetGuid() ?? DBNull.Value;
        }

        /// <summary>
        /// Fills the shared columns first, then adds the flight and the per-flight increment, which
        /// only history rows carry.
        /// </summary>
        private static void FillHistoricalDataRow(ICalculatedCounterTotalValue totalValue, DataRow row)
        {
            // DataTable column lookup falls back to a case-insensitive match, so the UID written
            // here lands in the history table's Uid column.
            FillActualDataRow(totalValue, row);
            row["Flight"] = (object)totalValue.Flight?.Uid.MaybeGetGuid() ?? DBNull.Value;
            // Looked up again from the same counter, so it is null exactly when the shared columns
            // were filled with DBNull.
            IConverter<IValue, decimal?> converter = totalValue.Counter?.CounterClass?.ValueType?.Converter;
            if (converter != null)
            {
                // The increment for this flight goes to Narabotka, and it is converted the same
                // way as the totals.
                row["Narabotka"] = (object)converter.ConvertBack(totalValue.Increment) ?? DBNull.Value;
                return;
            }

            row["Narabotka"] = DBNull.Value;
        }

        /// <summary>
        /// Deletes history rows tied to reports whose Spravka_raznesena flag is 0, either from a
        /// date on or with no date limit.
        /// </summary>
        public void ClearHistoricalDischarges(DateTime? dateFrom)
        {
            using (SqlConnection sqlConnection = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
            {
                // The command is built before the connection is opened; nothing runs on it until
                // ExecuteNonQuery, so the order is harmless.
                var command = new SqlCommand
                {
                    CommandType = CommandType.Text,
                    Connection = sqlConnection,
                    CommandTimeout = _dbConnectionManager.SqlCommandTimeout
                };
                if (sqlConnection.State != ConnectionState.Open)
                {
                    sqlConnection.Open();
                }

                // A null date clears the history of every unposted report, not just part of it.
                if (dateFrom.HasValue)
                {
                    command.CommandText = CLEAR_HISTORICAL_DISCHARGES_FROM_DATE_QUERY;
                    // The nullable itself is passed; it is only reached when it has a value.
                    command.Parameters.AddWithValue("@dateFrom", dateFrom);
                }
                else
                {
                    command.CommandText = CLEAR_HISTORICAL_DISCHARGES_QUERY;
                }

                // Returns nothing to the caller; the number of deleted rows is dropped.
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Intentionally a no-op here; the actual table is replaced as a whole by
        /// SaveActualDischarges.
        /// </summary>
        public void ClearActualDischarges()
        {
        }

        /// <summary>
        /// Refreshes Name on actual rows from the full-calculation view. The save batch never sets
        /// Name, so newly inserted actual rows get theirs only from this statement.
        /// </summary>
        public void UpdateActualDischarges()
        {
            // Same connection pattern as the other methods: cast, open only when closed, dispose
            // at the end of the block.
            using (SqlConnection sqlConnection = (SqlConnection)_dbConnectionManager.GetConnectionForUsings())
            {
                var command = new SqlCommand
                {
                    CommandType = CommandType.Text,
                    Connection = sqlConnection,
                    CommandTimeout = _dbConnectionManager.SqlCommandTimeout
                };
                if (sqlConnection.State != ConnectionState.Open)
                {
                    sqlConnection.Open();
                }

                command.CommandText = UPDATE_ACTUAL_TOTAL_VALUES_QUERY;

                // The statement takes no parameters, and the command timeout from the connection
                // manager applies to it as well.
                command.ExecuteNonQuery();
            }
        }
    }
}
