using System;
using System.Data;
using System.Data.Common;
using Dalritor.Core.Helpers;

namespace Dalritor.Core.Sql
{
    public static class DbConnectionExtension
    {
        /// <summary>
        /// Откроет соединение если оно закрыто
        /// и вернет идентификатор разрешения,что автоматически 
        /// закроет данное соединение при вызове метода Dispose
        /// </summary>
        public static IDisposable OpenDisposable(this DbConnection connection)
        {
            // Only an exactly Closed connection is opened here. The returned object closes it only
            // in that case, so a connection the caller had open stays open.
            var oldIsClosed = connection.State == ConnectionState.Closed;

            if (oldIsClosed)
            {
                connection.Open();
            }

            return DisposableHelper.CreateDisposable(() =>
            {
                if (oldIsClosed)
                {
                    connection.Close();
                }
            });
        }
    }
}
