/*
 * Insert query whose ReturnId flag asks the executor to return the new record's ID. Execute closes
 * the insert result and discards it. ExecuteReturnId sets ReturnId for one call and reads the
 * first value returned.
 */
using Dalritor.Core.QueryBuilder.Interfaces;
using System;

namespace Dalritor.Core.QueryBuilder.Data
{
    /// <summary>
    /// запрос для добавления данных в таблицу
    /// Example:
    ///   INSERT INTO tablename(name, code)
    ///   VALUES('myName',543)
    /// </summary>
    public class SqlInsertQuery : SqlSetQuery
    {
        /// <summary>
        /// Возвращает ID добавленной записи.
        /// </summary>
        public bool ReturnId { get; set; }

        public override string Write(ISqlWriter sqlWriter) => SurroundWithBrackets
            ? ("(" + sqlWriter.Write(this) + ")")
            : sqlWriter.Write(this);

        public override SqlSelectResult Execute(IDbExecutor dbExecutor)
        {
            dbExecutor.Insert(this).Close();
            return null;
        }

        public T ExecuteReturnId<T>(IDbExecutor adp)
        {
            var res = ExecuteReturnId(adp);
            if (res != null)
            {
                // A value of another type is converted, e.g. a long 42 read for T = int gives 42.
                // A DBNull value is not null, so it also reaches ChangeType.
                if (res is T)
            return (T) res;
            else
                return (T)Convert.ChangeType(res, typeof(T));
            }
            return default(T);
        }

        public object ExecuteReturnId(IDbExecutor adp)
        {
            var oldReturnId = ReturnId;
            ReturnId = true;
            SqlSelectResult reader = null;
            try
            {
                reader = adp.Insert(this);
                if (reader.Reader.Read())
                    return reader.Reader.GetValue(0);
            }
            finally
            {
                // The previous ReturnId is restored and the reader closed even when Insert or Read
                // throws; with no row the result is null.
                ReturnId = oldReturnId;
                if (reader != null)
                    reader.Close();
            }
            return null;
        }
    }
}
