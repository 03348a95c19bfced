/*
 * Keeps the SQL Server function text for the current UTC time in shared static state: GETUTCDATE()
 * by default, switched to SYSUTCDATETIME() when given a version string beginning with "10".
 */
using System;

namespace Dalritor.Core.QueryBuilder.SQLServer
{
    public static class SqlConstants
    {
        private static string _getUtcDateTimeFunctionName = "GETUTCDATE()";

        public static string UtcDateTimeFunctionName => _getUtcDateTimeFunctionName;

        public static void ChangeDependsOnSqlServerConstants(string version)
        {
            if (version == null)
            {
                return;
            }

            // Other versions leave the current value as it is, and nothing switches it back, so
            // the change holds for all later callers.
            if (version.StartsWith("10"))
            {
                _getUtcDateTimeFunctionName = "SYSUTCDATETIME()";
            }
        }
    }
}
